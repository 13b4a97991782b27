/*
 * Sample position panel and image display for Diffraction0. Buttons send X/Y offsets, or an
 * absolute position typed into the debug fields, to the delegate. The controller then calls back
 * HandlePosDidChange and the image methods to refresh the display. Controller events enable the
 * on/off button and animate the two beam images. Init must run first, because the handlers use the
 * delegate and controller it stores.
 */
using UnityEngine;
using UnityEngine.UI;
using BRIRIVEL.Diffraction0.Controller;
using BRIRIVEL.Diffraction.Controller;
using DG.Tweening;
using BRIRIVEL.Diffraction.UI;

namespace BRIRIVEL.Diffraction0.View
{
    public class Diffraction0View : MonoBehaviour
    {
        public GameObject ImageObj;

        //set x and y
        public Text PosX;

        public Text PosY;

        public Image ExperimentImage;
        public Image ExperimentGaryImage;

        [Space]
        public Image LightImage1;

        public Image LightImage2;

        //On off btn
        public Button IsOnBtn;

        [Header("debug")]
        public Text PosXText;

        public Text PosYText;

        private IDiffraction0ViewDelegate m_Delegate;
        private IDiffractionController m_DController;
        private Sequence m_LightSequence;

        //public method
        public void Init(IDiffraction0ViewDelegate d, IDiffractionController controller)
        {
            m_Delegate = d;
            m_DController = controller;
            m_DController.OnLaserTypeChange += HandleLaserTypeChange;
            m_DController.OnExperimentIsOn += HandleExperimentIsOn;
        }

        public void HandleXBtnClick(float x)
        {
            // The null-conditional means an X or Y click before Init is ignored.
            m_Delegate?.OnPosXChange(x);
        }

        public void HandleYBtnClick(float y)
        {
            m_Delegate?.OnPosYChange(y);
        }

        public void HandlePosDidChange(Vector2 p)
        {
            // Truncates, then scales by 100. For example, (8.9,-3.2) shows as "800" and "-300".
            var posX = ((int)(p.x)) * 100;
            var posY = ((int)(p.y)) * 100;

            PosX.text = posX.ToString();
            PosY.text = posY.ToString();
        }

        public void ResetExperimentImage()
        {
            // Skips the writes when both images are already cleared and black.
            if (ExperimentImage.sprite != null || ExperimentImage.color != Color.black)
            {
                ExperimentImage.sprite = null;
                ExperimentImage.color = Color.black;
                ExperimentGaryImage.sprite = null;
                ExperimentGaryImage.color = Color.black;
            }
        }

        public void HandleToggleExperimentIsOn()
        {
            m_DController.ToggleCurrentExperimentIsOn();
        }

        public void UpdateExperimentImage(Sprite sp, Sprite sp2)
        {
            if (sp == null)
            {
                ResetExperimentImage();
                return;
            }

            // Restores the white tint after a reset so the sprites keep their own colors.
            if (ExperimentImage.color == Color.black)
            {
                ExperimentImage.color = Color.white;
                ExperimentGaryImage.color = Color.white;
            }

            ExperimentImage.sprite = sp;
            ExperimentGaryImage.sprite = sp2;
        }

        //private method
        private void HandleLaserTypeChange(DiffractionLaserType t)
        {
            IsOnBtn.interactable
                = t != DiffractionLaserType.None;
        }

        private void HandleExperimentIsOn(bool isOn)
        {
            if (isOn)
            {
                // Fills the first beam and then the second, 0.3 s each. The sequence is kept so it
                // can be killed when the experiment turns off.
                m_LightSequence = DOTween.Sequence()
                    .Append(LightImage1.DOFillAmount(1, 0.3f))
                    .Append(LightImage2.DOFillAmount(1, 0.3f));
            }
            else
            {
                // Killed before the fills are zeroed so a running sequence cannot refill them.
                m_LightSequence?.Kill();
                LightImage1.fillAmount = 0;
                LightImage2.fillAmount = 0;
            }
        }

        public void HandelToggleImage()
        {
            ImageObj.SetActive(!ImageObj.activeInHierarchy);
        }

        public void HandleSetBtnClick()
        {
            // int.Parse throws FormatException on non-integer text. Integer division truncates:
            // "850" gives 8 and "-150" gives -1. Typing 6000 gives 60, which the model clamps to
            // 50.
            var posX = int.Parse(PosXText.text) / 100;
            var posY = int.Parse(PosYText.text) / 100;

            m_Delegate.OnPosChange(new Vector2(posX, posY));
        }
    }
}
