using UnityEngine;

namespace BRIRIVEL.Deflection.View
{
    /// <summary>
    /// Samples 0..2 of the liquid setup; 3 is no sample.
    /// </summary>
    public enum DeflectionSampleType : int
    {
        A = 0,
        B = 1,
        C = 2,
        None = 3,
    }

    /// <summary>
    /// Objects a setting group shows and hides.
    /// </summary>
    [System.Serializable]
    public class DeflectionSettingViewGroup
    {
        public GameObject[] ActiveObjs;
        public GameObject[] UnActiveObjs;
    }

    public interface IDeflectionSettingViewDelegate
    {
        void OnParamChange();
    }

    public interface IDeflectionLiquidViewDelegate
    {
        void OnUpdateSample(int i);
    }
}
