/*
 * Builds the diffraction controller from the scene's view finder when the singleton initializes.
 * It then gives that controller to the laser position panel and exposes it through DController.
 */
using UnityEngine;
using BRIRIVEL.Diffraction.View;
using BRIRIVEL.Diffraction.Controller;

namespace BRIRIVEL.Diffraction
{
    public class DiffractionApplication : Singleton<DiffractionApplication>
    {
        //view
        public DiffractionViewFinder ViewFinder;

        private IDiffractionController m_DController;

        public IDiffractionController DController
        {
            get => m_DController;
        }

        protected override void Init()
        {
            m_DController = DiffractionController.Create(ViewFinder);
            ViewFinder.LaserPosition.Init(m_DController);
        }
    }
}
