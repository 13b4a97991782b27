/*
 * Main view of the diffraction scene. Init subscribes to controller events so the view can resize
 * the second beam on distance changes, animate both beams when the experiment turns on, and enable
 * the on/off button only while a laser is chosen. Init also initializes the screen item and spawns
 * one laser item per LengthList entry after the first. The experiment image and its gray copy are
 * always set or cleared together. A black tint with no sprite is the "no image" state.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using BRIRIVEL.Diffraction.Controller;
using BRIRIVEL.Diffraction.UI;

using Z.UI.Extension;

namespace BRIRIVEL.Diffraction.View
{
    public class DiffractionView : MonoBehaviour, IDiffractionView
    {
        public GameObject ImageObj;

        public Image ExperimentImage;
        public Image ExperimentGaryImage;
        [Space]
        public Image LightImage1;

        public Image LightImage2;

        [Header("laser")]
        //laser
        public Transform LaserPointTrans;

        public Transform LaserParent;
        public GameObject LaserPrefab;

        //sample and screen

        [Space]
        public Transform SampleTrans;

        public Transform ScreenTrans;

        [Space]
        public DiffractionScreenItem ScreenItem;

        //On off btn
        public Button IsOnBtn;

        /// <summary>
        /// CreateLasers starts at index 1, so entry 0 never becomes an item. The seven remaining
        /// entries are passed with indices 1 to 7.
        /// </summary>
        public float[] LengthList = new float[] { 0, 351, 488, 514, 632.8f, 914, 1152, 1444 };

        //private var
        private IDiffractionController m_DController;
        private Sequence m_LightSequence;

        //public method
        public void Init(IDiffractionController c)
        {
            m_DController = c;
            m_DController.OnScreenDistanceChange += HandleDistanceChange;
            m_DController.OnExperimentIsOn += HandleExperimentIsOn;
            m_DController.OnLaserTypeChange += HandleLaserTypeChange;
            ScreenItem.Init(c);
            InitLightPosAndWidth();
            CreateLasers();
        }

        private void InitLightPosAndWidth()
        {
            // For example, with the laser point at x 100 and the sample at x 500, the first beam
            // gets width 370.
            LightImage1.rectTransform.SetWidth(SampleTrans.position.x - LaserPointTrans.position.x - 30);
            // The second beam starts 60 units right of the sample. With the sample at 500 and the
            // screen at 900, its width is 340.
            LightImage2.transform.position = SampleTrans.position + 60 * Vector3.right;
            LightImage2.rectTransform.SetWidth(ScreenTrans.position.x - SampleTrans.position.x - 60);
        }

        public void ResetExperimentImage()
        {
            // Skips the writes when the images are already cleared and black.
            if (ExperimentImage.sprite != null || ExperimentImage.color != Color.black)
            {
                ExperimentImage.sprite = null;
                ExperimentImage.color = Color.black;
                ExperimentGaryImage.sprite = null;
                ExperimentGaryImage.color = Color.black;
            }
        }

        public void UpdateExperimentImage(Sprite sp, Sprite sp2)
        {
            // A null main sprite means clear. The gray sprite is not checked and may be assigned
            // null.
            if (sp == null)
            {
                ResetExperimentImage();
                return;
            }

            // Restores the white tint after a reset so the sprites show their own colors.
            if (ExperimentImage.color == Color.black)
            {
                ExperimentImage.color = Color.white;
                ExperimentGaryImage.color = Color.white;
            }

            ExperimentImage.sprite = sp;
            ExperimentGaryImage.sprite = sp2;
        }

        public void HandleToggleExperimentIsOn()
        {
            m_DController.ToggleCurrentExperimentIsOn();
        }

        //private method
        private void HandleDistanceChange(float d)
        {
            // Recomputes the width from the current ScreenTrans and SampleTrans positions at the
            // moment the event fires.
            LightImage2.rectTransform.SetWidth(ScreenTrans.position.x - SampleTrans.position.x - 60);
        }

        private void HandleExperimentIsOn(bool isOn)
        {
            if (isOn)
            {
                // The two beams fill one after the other, 0.3 s each, 0.6 s in total. The sequence
                // is kept so it can be stopped when the experiment turns off.
                m_LightSequence = DOTween.Sequence()
                    .Append(LightImage1.DOFillAmount(1, 0.3f))
                    .Append(LightImage2.DOFillAmount(1, 0.3f));
            }
            else
            {
                // The tween is killed before the fills are zeroed so a running sequence cannot
                // fill them back up.
                m_LightSequence?.Kill();
                LightImage1.fillAmount = 0;
                LightImage2.fillAmount = 0;
            }
        }

        private void HandleLaserTypeChange(DiffractionLaserType t)
        {
            IsOnBtn.interactable
                = t != DiffractionLaserType.None;
        }

        private void CreateLasers()
        {
            for (int i = 1; i < LengthList.Length; i++)
            {
                var obj = Instantiate(LaserPrefab, LaserParent);
                var item = obj.GetComponent<DiffractionLaserItem>();
                item.Init(LengthList[i], i);
            }
        }

        public void HandelToggleImage()
        {
            ImageObj.SetActive(!ImageObj.activeInHierarchy);
        }
    }
}
