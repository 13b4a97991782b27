/*
 * Coordinates the Diffraction0 experiment. The view reports sample position edits through
 * IDiffraction0ViewDelegate, the model stores and clamps them, and the controller chooses the
 * matching image pair from the prepare controller and pushes it to the view. Position edits, laser
 * selection and on/off changes all end in UpdateExperimentImage, which raises
 * OnExperimentImgChange so the color picker re-samples. The constructor wires the view, the color
 * picker and the prepare controller, so those scene objects must already exist.
 * Diffraction0Application builds it from its Init.
 */
using UnityEngine;
using BRIRIVEL.Diffraction0.View;
using BRIRIVEL.Diffraction0.Model;
using BRIRIVEL.Diffraction.Controller;
using BRIRIVEL.Diffraction.View;
using BRIRIVEL.Event;
using BRIRIVEL.Diffraction.UI;

namespace BRIRIVEL.Diffraction0.Controller
{
    public class Diffraction0Controller : IDiffractionController, IDiffraction0ViewDelegate
    {
        //event
        public event SimpleEvent OnExperimentImgChange;

        public event BoolEvent OnExperimentIsOn;
        public event LaserTypeEvent OnLaserTypeChange;

        //you don't need this in screen
        public event FloatEvent OnScreenDistanceChange;

        private IDiffraction0Model m_Model;
        private Diffraction0View m_View;

        private IDiffractionPrepareController m_PrepareController;

        //public static method
        public static Diffraction0Controller Create(Diffraction0View view,
            DiffractionPrepareView prepareView,
            DiffractionTextureColorPicker colorPicker
        )
        {
            return new Diffraction0Controller(view, prepareView, colorPicker);
        }

        //constructor
        private Diffraction0Controller(Diffraction0View view,
            DiffractionPrepareView prepareView,
            DiffractionTextureColorPicker colorPicker
        )
        {
            m_Model = Diffraction0Model.Create();
            m_View = view;
            // The controller passes itself twice: once as the view delegate and once as the event
            // source.
            m_View.Init(this, this);
            colorPicker.Init(this);

            // Created last, with this controller passed in. UpdateExperimentImage depends on it
            // being set.
            m_PrepareController
                = DiffractionPrepareController.Create(prepareView, this);

            BRIRIVELDebug.Log("Finish init");
        }

        void IDiffraction0ViewDelegate.OnPosXChange(float x)
        {
            // X and Y clicks are relative offsets added to the stored position, which the model
            // then clamps to ±50.
            m_Model.UpdateDistance(new Vector2(x, 0));
            NotifyPosDidChange();
            BRIRIVELDebug.Log($"Modify sample pos X, now pos is {m_Model.Distance}");
        }

        void IDiffraction0ViewDelegate.OnPosYChange(float y)
        {
            m_Model.UpdateDistance(new Vector2(0, y));
            NotifyPosDidChange();
            BRIRIVELDebug.Log($"Modify sample pos Y, now pos is {m_Model.Distance}");
        }

        void IDiffraction0ViewDelegate.OnPosChange(Vector2 pos)
        {
            // An absolute position, typed into the view, replaces the stored one before clamping.
            m_Model.ForceUpdateDistance(pos);
            NotifyPosDidChange();
        }

        //public method
        public void UpdateCurrentLaser(DiffractionLaserType t)
        {
            m_Model.LaserType = t;
            NotifyLaserTypeChange();

            UpdateExperimentImage();
            BRIRIVELDebug.Log($"Set laser {m_Model.LaserType}");
        }

        public void UpdateCurrentDistance(float d)
        {
        }

        public void ToggleCurrentExperimentIsOn()
        {
            // Toggling is ignored until a laser other than None is chosen.
            if (!m_Model.IsExperimentAvaliable())
            {
                return;
            }

            m_Model.ToggleIsOn();
            UpdateExperimentImage();
            NotifyExperimentIsOn();
            BRIRIVELDebug.Log($"Click On/Off btn, now experiment state is {m_Model.IsOn}");
        }

        public void UpdateCurrentExperimentIsOn(bool isOn)
        {
            // Unlike the toggle, this sets IsOn without a laser check. UpdateExperimentImage still
            // clears the image when the laser is None.
            m_Model.IsOn = isOn;
            UpdateExperimentImage();
            NotifyExperimentIsOn();
        }

        private void UpdateExperimentImage()
        {
            if (!m_Model.IsOn || m_Model.LaserType == DiffractionLaserType.None)
            {
                m_View.ResetExperimentImage();
            }
            else
            {
                // While images are still being prepared, this returns before both the view update
                // and OnExperimentImgChange.
                if (m_PrepareController.IsPrepare)
                {
                    return;
                }

                // The cast truncates before multiplying. Distance (45,-20) minus offset (37,-29)
                // gives (8,9), so the key is "632.8nm-50cm-800um-900um". A value of -3.5 becomes
                // -300.
                var realDistance = (int)(m_Model.RealDistance.x) * 100;
                var realDistance2 = (int)(m_Model.RealDistance.y) * 100;

                var id = $"632.8nm-50cm-{realDistance}um-{realDistance2}um";
                var id2 = $"632.8nm-50cm-{realDistance}um-{realDistance2}um-tiff";

                var sp = m_PrepareController.GetResult(id);
                var sp2 = m_PrepareController.GetResult(id2);

                // A missing key falls back to the 900um-900um image. The gray image falls back
                // separately below.
                if (sp == null)
                {
                    sp = m_PrepareController.GetResult("632.8nm-50cm-900um-900um");
                }

                if (sp2 == null)
                {
                    sp2 = m_PrepareController.GetResult("632.8nm-50cm-900um-900um-tiff");
                }

                m_View.UpdateExperimentImage(sp, sp2);
            }

            // Raised after every view change, including the reset.
            OnExperimentImgChange?.Invoke();
        }

        private void NotifyPosDidChange()
        {
            UpdateExperimentImage();
            // The view is given Distance, not RealDistance.
            m_View.HandlePosDidChange(m_Model.Distance);
        }

        private void NotifyLaserTypeChange()
        {
            OnLaserTypeChange?.Invoke(m_Model.LaserType);
        }

        private void NotifyExperimentIsOn()
        {
            OnExperimentIsOn?.Invoke(m_Model.IsOn);
        }
    }
}
