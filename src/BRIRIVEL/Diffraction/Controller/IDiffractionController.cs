using UnityEngine;
using BRIRIVEL.Diffraction.Model;
using BRIRIVEL.Diffraction.UI;
using BRIRIVEL.Event;

namespace BRIRIVEL.Diffraction.Controller
{
    /// <summary>
    /// What the views and UI items of both diffraction experiments hold of their controller.
    /// </summary>
    public interface IDiffractionController
    {
        event SimpleEvent OnExperimentImgChange;
        event BoolEvent OnExperimentIsOn;
        event LaserTypeEvent OnLaserTypeChange;
        event FloatEvent OnScreenDistanceChange;

        void UpdateCurrentLaser(DiffractionLaserType t);

        void UpdateCurrentDistance(float d);

        void ToggleCurrentExperimentIsOn();

        void UpdateCurrentExperimentIsOn(bool isOn);
    }

    /// <summary>
    /// Loads a laser's pattern sprites and finds them by name.
    /// </summary>
    public interface IDiffractionPrepareController
    {
        bool IsPrepare { get; }

        void UpdateLengthList(float[] list);

        Sprite GetResult(IDiffractionModel model);

        Sprite GetGrayResult(IDiffractionModel model);

        Sprite GetResult(string name);
    }
}
