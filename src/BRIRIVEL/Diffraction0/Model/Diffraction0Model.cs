/*
 * Stores the laser choice, the on/off flag and a 2D sample position clamped to ±50 on each axis.
 * RealDistance is that position minus a fixed offset, and the controller builds its image keys
 * from RealDistance.
 */
using UnityEngine;
using BRIRIVEL.Diffraction.UI;

namespace BRIRIVEL.Diffraction0.Model
{
    public class Diffraction0Model : IDiffraction0Model
    {
        //private var
        private DiffractionLaserType m_LaserType;

        private Vector2 m_Distance;
        /// <summary>
        /// At position (37,-29), RealDistance is zero. Position (45,-20) gives (8,9).
        /// </summary>
        private Vector2 m_OffsetDistance = new Vector2(37, -29);
        private float LIMIT = 50;
        private bool m_IsOn;

        //properties

        public DiffractionLaserType LaserType
        {
            get => m_LaserType;
            set => m_LaserType = value;
        }

        public Vector2 Distance
        {
            get => m_Distance;
            set => m_Distance = value;
        }

        public Vector2 RealDistance
        {
            get => m_Distance - m_OffsetDistance;
        }

        public bool IsOn
        {
            get => m_IsOn;
            set => m_IsOn = value;
        }
        //public method

        public static Diffraction0Model Create()
        {
            return new Diffraction0Model();
        }

        private Diffraction0Model()
        {
            //default laser is none
            m_LaserType = DiffractionLaserType.None;
            m_Distance = new Vector2(0, 0);
        }

        public void ForceUpdateDistance(Vector2 pos)
        {
            m_Distance = pos;
            // Each axis is clamped to [-LIMIT, LIMIT]. For example, (60,-70) becomes (50,-50).
            m_Distance.x = Mathf.Clamp(m_Distance.x, -LIMIT, LIMIT);
            m_Distance.y = Mathf.Clamp(m_Distance.y, -LIMIT, LIMIT);
        }

        public void UpdateDistance(Vector2 offset)
        {
            // Offsets accumulate before clamping. From x 49, adding 2 gives 51, which is held at
            // 50.
            m_Distance += offset;
            m_Distance.x = Mathf.Clamp(m_Distance.x, -LIMIT, LIMIT);
            m_Distance.y = Mathf.Clamp(m_Distance.y, -LIMIT, LIMIT);
        }

        public bool IsExperimentAvaliable()
        {
            return m_LaserType != DiffractionLaserType.None;
        }

        /// <summary>
        /// No laser check is made here. Diffraction0Controller checks IsExperimentAvaliable before
        /// calling it.
        /// </summary>
        public void ToggleIsOn()
        {
            m_IsOn = !m_IsOn;
        }
    }
}
