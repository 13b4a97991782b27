/*
 * Holds the deflection experiment's shared scale constants and builds its controller when the
 * singleton initialises. Beam lengths are divided by ExperimentRatio to get experiment-space
 * values: with the defaults, BeamLengthExp is 100 / 100 = 1 and BeamLengthFrontExp is 60 / 100 =
 * 0.6.
 */
using BRIRIVEL.Deflection.View;
using BRIRIVEL.Deflection.Controller;
using BRIRIVEL.Deflection.Manager;
using UnityEngine;

namespace BRIRIVEL.Deflection
{

    public class DeflectionApplication : Singleton<DeflectionApplication>
    {
        public DeflectionViewFinder ViewFinder;

        public static float BeamLength = 100f;
        public static float BeamLengthFront = 60f;
        public static float ExperimentRatio = 100f;
        public static float ResultRatio = 10000f;
        public static float ExperimentRatioToCM = 1f / 100f;
        public static float ExperimentRatioToMM = 1f/10f;

        public static float BeamLengthExp
        {
            get
            {
                return BeamLength / ExperimentRatio;
            }
        }

        public static float BeamLengthFrontExp
        {
            get
            {
                return BeamLengthFront / ExperimentRatio;
            }
        }

        private IDeflectionController m_DController;

        protected override void Init()
        {
            // The default manager's Instance is read before the controller is created; the
            // reference is not stored.
            DeflectionDefaultManager dm = DeflectionDefaultManager.Instance;

            // Only ViewFinder's DeflectionView is passed on, so ViewFinder must be assigned in the
            // scene before Init runs.
            m_DController = DeflectionController.Create(ViewFinder.DeflectionView);
        }
    }
}
