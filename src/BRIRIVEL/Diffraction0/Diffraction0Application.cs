/*
 * Scene entry point for Diffraction0. When the singleton initializes, it builds the controller
 * from the scene's view, prepare view and color picker, then hands that controller to the laser
 * position panel.
 */
using BRIRIVEL.Diffraction.View;
using BRIRIVEL.Diffraction0.View;
using BRIRIVEL.Diffraction0.Controller;

namespace BRIRIVEL.Diffraction0
{
    public class Diffraction0Application : Singleton<Diffraction0Application>
    {
        //view
        public Diffraction0View Diffraction0View;

        public DiffractionLaserPosition LaserPosition;
        public DiffractionPrepareView PrepareView;

        //picker
        public DiffractionTextureColorPicker ColorPicker;

        private Diffraction0Controller m_Controller;

        protected override void Init()
        {
            m_Controller = Diffraction0Controller.Create(Diffraction0View, PrepareView, ColorPicker);
            LaserPosition.Init(m_Controller);
        }
    }
}
