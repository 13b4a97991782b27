/*
 * DiffractionController connects the view, colour picker, model and a prepare controller, and
 * handles laser, distance and on/off changes by updating the model, raising events and refreshing
 * the experiment image. DiffractionPrepareController subscribes to OnLaserTypeChange in its
 * constructor, so each laser change starts an Addressables load of the sprites labelled for that
 * laser. While a load runs, IsPrepare is true and image refreshes are skipped. Result sprites are
 * looked up by names built from the laser's wavelength and the screen distance.
 */
using System;
using TMPro;
using UnityEngine;

using UnityEngine.UI;

using UnityEngine.AddressableAssets;

using UnityEngine.ResourceManagement.AsyncOperations;

using BRIRIVEL.Diffraction.Model;
using BRIRIVEL.Diffraction.UI;
using BRIRIVEL.Diffraction.View;
using BRIRIVEL.Event;
using System.Collections.Generic;

namespace BRIRIVEL.Diffraction.Controller
{
    public class DiffractionController : IDiffractionController
    {
        private DiffractionView m_View;
        private DiffractionModel m_Model;

        private IDiffractionPrepareController m_PrepareController;


        public event SimpleEvent OnExperimentImgChange;
        public event BoolEvent OnExperimentIsOn;
        public event LaserTypeEvent OnLaserTypeChange;
        public event FloatEvent OnScreenDistanceChange;

        public static DiffractionController Create(DiffractionViewFinder viewFinder)
        {
            return new DiffractionController(viewFinder);
        }

        private DiffractionController(DiffractionViewFinder viewFinder)
        {
            m_View = viewFinder.DiffractionView;
            m_View.Init(this);

            viewFinder.ColorPicker.Init(this);

            m_Model = DiffractionModel.Create();
            m_PrepareController = DiffractionPrepareController.Create(viewFinder.PrepareView, this);
            // Hands over the view's wavelength array, which GetResult and GetGrayResult index by
            // laser type to build sprite names.
            m_PrepareController.UpdateLengthList(m_View.LengthList);

            BRIRIVELDebug.Log("Finish init", true);
        }

        public void UpdateCurrentLaser(DiffractionLaserType t)
        {
            m_Model.LaserType = t;

            // Raising the laser event first runs the prepare controller's Prepare; when the view
            // has a label for the type, IsPrepare becomes true, so the following refresh usually
            // returns without drawing. That Prepare gets no completion callback, so the image
            // stays as it is until a later update.
            NotifyLaserTypeChange();
            UpdateExperimentImage();

            BRIRIVELDebug.Log(String.Format("Set laser {0}", m_Model.LaserType),true);
        }

        public void UpdateCurrentDistance(float d)
        {
            m_Model.Distance = d;
            NotifyDistanceChange();

            UpdateExperimentImage();

            BRIRIVELDebug.Log(String.Format("Modify screen distance, now distance is {0}", m_Model.Distance),true);
        }

        public void ToggleCurrentExperimentIsOn() {

            // When the model reports the experiment as unavailable, IsOn stays the same and no
            // event or image refresh happens.
            if (!m_Model.IsExperimentAvaliable())
            {
                BRIRIVELDebug.Log(String.Format("Click On/Off btn, but not set laser, so experiment state is still {0}", m_Model.IsOn), true);
                return;
            }

            m_Model.ToggleIsOn();

            UpdateExperimentImage();

            NotifyExperimentIsOn();

            BRIRIVELDebug.Log(String.Format("Click On/Off btn, now experiment state is {0}", m_Model.IsOn), true);
        }

        public void UpdateCurrentExperimentIsOn(bool isOn)
        {
            // Sets the state directly, without the availability check that the toggle uses.
            m_Model.IsOn = isOn;

            UpdateExperimentImage();

            NotifyExperimentIsOn();
        }

        private void UpdateExperimentImage()
        {
            // When the experiment is off or no laser is set, the image is reset, and
            // OnExperimentImgChange still fires below.
            if (!m_Model.IsOn || m_Model.LaserType == DiffractionLaserType.None)
            {
                m_View.ResetExperimentImage();
            } else
            {
                // While sprites are loading, this returns before OnExperimentImgChange, so
                // listeners are not told.
                if (m_PrepareController.IsPrepare) return;

                // A name missing from the loaded set gives null, and that null is passed on to the
                // view.
                Sprite img = m_PrepareController.GetResult(m_Model);
                Sprite grayImg = m_PrepareController.GetGrayResult(m_Model);
                m_View.UpdateExperimentImage(img, grayImg);
            }

            OnExperimentImgChange?.Invoke();
        }

        private void NotifyDistanceChange()
        {
            OnScreenDistanceChange?.Invoke(m_Model.Distance);
        }

        private void NotifyExperimentIsOn()
        {
            OnExperimentIsOn?.Invoke(m_Model.IsOn);
        }

        private void NotifyLaserTypeChange()
        {
            OnLaserTypeChange?.Invoke(m_Model.LaserType);
        }

    }

    public class DiffractionPrepareController : IDiffractionPrepareController
    {
        private bool m_IsPrepare;
        public bool IsPrepare { get { return m_IsPrepare; } }

        private float[] m_LengthList;

        private DiffractionPrepareView m_View;
        private AssetLabelReference m_PreLabel;

        public static DiffractionPrepareController Create(DiffractionPrepareView view, IDiffractionController controller)
        {
            return new DiffractionPrepareController(view, controller);
        }

        private AsyncOperationHandle m_Operation;



        private Dictionary<string, Sprite> m_ResultSpriteDic = new Dictionary<string, Sprite>();

        private DiffractionPrepareController(DiffractionPrepareView view,IDiffractionController controller)
        {
            m_View = view;

            m_IsPrepare = false;

            // Every laser type change from the controller starts a Prepare with no completion
            // callback.
            controller.OnLaserTypeChange += (t) =>
            {
                
                Prepare(t);
            };
        }

        public void UpdateLengthList(float[] list)
        {
            this.m_LengthList = list;
        }

        public void Prepare(DiffractionLaserType type, SimpleEvent completion = null)
        {
            AssetLabelReference label = m_View.GetLabel(type);
            // When the view has no label for the type, the current sprite set, m_PreLabel and
            // IsPrepare are left unchanged.
            if (label == null) return;

            BRIRIVELDebug.Log("prepare asset " + label.labelString, true);

            // A non-null m_PreLabel means an earlier load was started; its result is released and
            // the dictionary replaced before the new load begins.
            if(m_PreLabel != null)
            {
                Addressables.Release(m_Operation.Result);
                m_ResultSpriteDic = new Dictionary<string, Sprite>();
            }

            m_PreLabel = label;
            m_IsPrepare = true;
            m_View.Show();

            LoadSpriteGroup(label,completion);
        }

        /// <summary>
        /// Loads one sprite by address and stores it under the sprite's name; Dictionary.Add throws
        /// if that name is already stored.
        /// </summary>
        private void LoadSprite(string name)
        {
            Addressables.LoadAssetAsync<Sprite>(name).Completed += (o) =>
            {
                Sprite sp = o.Result;

                m_ResultSpriteDic.Add(sp.name, sp);
            };
        }

        private void LoadSpriteGroup(AssetLabelReference label,SimpleEvent completion = null)
        {
            // The per-asset callback runs once for each loaded sprite. When names repeat, the
            // first sprite is kept, and progress still advances for each one.
            m_Operation = Addressables.LoadAssetsAsync<Sprite>(label, sp =>
            {
                if (!m_ResultSpriteDic.ContainsKey(sp.name))
                {
                    m_ResultSpriteDic.Add(sp.name, sp);
                }

                m_View.UpdateProgress();

            });

            // Completion clears IsPrepare and finishes the progress view before calling the
            // caller's completion.
            m_Operation.Completed += o =>
            {
                BRIRIVELDebug.Log(String.Format("finish prepare asset, asset count is {0}", m_ResultSpriteDic.Count), true);

                m_IsPrepare = false;
                m_View.OnProgressDone();
                completion?.Invoke();
            };
        }

        public Sprite GetResult(IDiffractionModel model)
        {
            DiffractionLaserType t = model.LaserType;
            int l = (int)t;
            float d = model.Distance;

            // The enum value indexes m_LengthList, so the list needs an entry at that index; for
            // example, a value of 650 with a distance of 35 builds "650nm-35cm".
            string spriteName = String.Format("{0}nm-{1}cm", m_LengthList[l], d);

            return GetResult(spriteName);
        }

        public Sprite GetGrayResult(IDiffractionModel model)
        {
            DiffractionLaserType t = model.LaserType;
            int l = (int)t;
            float d = model.Distance;

            // Same name with a "-tiff" suffix, for example "650nm-35cm-tiff".
            string spriteName = String.Format("{0}nm-{1}cm-tiff", m_LengthList[l], d);

            return GetResult(spriteName);
        }

        public Sprite GetResult(string name)
        {
            // Returns null when no sprite of that name has been loaded.
            if (m_ResultSpriteDic.ContainsKey(name))
            {
                return m_ResultSpriteDic[name];
            }

            return null;
        }
    }
}
