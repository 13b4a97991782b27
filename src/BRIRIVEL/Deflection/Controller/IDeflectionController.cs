using BRIRIVEL.Event;

namespace BRIRIVEL.Deflection.Controller
{
    /// <summary>
    /// What the application and the view hold of the deflection controller.
    /// </summary>
    public interface IDeflectionController
    {
        event BoolEvent OnExperimentIsOn;
        event FloatEvent OnHeatDegreeChange;

        void OnExperimentBtnClick();

        void UpdateHeatDegree(float d);

        void UpdateHeatValue(float v);
    }
}
