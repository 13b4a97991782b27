/*
 * Holds the diffraction experiment state: chosen laser, screen distance and on/off flag. The only
 * way to get one is Create, which starts with no laser, a distance of 10 and the experiment off.
 */
using UnityEngine;
using BRIRIVEL.Diffraction.UI;

namespace BRIRIVEL.Diffraction.Model
{
    public class DiffractionModel : IDiffractionModel
    {
        //private var
        private DiffractionLaserType m_LaserType;

        private float m_Distance;
        private bool m_IsOn;

        //properties

        public DiffractionLaserType LaserType
        {
            get => m_LaserType;
            set => m_LaserType = value;
        }

        public float Distance
        {
            get => m_Distance;
            set => m_Distance = value;
        }

        public bool IsOn
        {
            get => m_IsOn;
            set => m_IsOn = value;
        }
        //public method

        public static DiffractionModel Create()
        {
            return new DiffractionModel();
        }

        private DiffractionModel()
        {
            //default laser is none
            m_LaserType = DiffractionLaserType.None;
            //default distance is 10cm
            m_Distance = 10;
        }

        /// <summary>
        /// True as soon as any laser other than None is chosen. The on/off flag is not considered.
        /// </summary>
        public bool IsExperimentAvaliable()
        {
            return m_LaserType != DiffractionLaserType.None;
        }

        /// <summary>
        /// Flips IsOn unconditionally. It does not check IsExperimentAvaliable itself.
        /// </summary>
        public void ToggleIsOn()
        {
            m_IsOn = !m_IsOn;
        }
    }
}
