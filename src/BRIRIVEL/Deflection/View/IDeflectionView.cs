using BRIRIVEL.Deflection.Controller;

namespace BRIRIVEL.Deflection.View
{
    /// <summary>
    /// Init links the view to its controller with the saved heat degree and value.
    /// </summary>
    public interface IDeflectionView
    {
        void Init(IDeflectionController d, float lastDegree, float lastValue, DeflectionType type);
    }
}
