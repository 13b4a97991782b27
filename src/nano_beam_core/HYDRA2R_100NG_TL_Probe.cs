/*
 * Two-layer bench whose constructor runs initialize, so it is usable right away; initialize can be
 * rerun after Bench's material setters to rebuild both 100e-6 long layers, 200e-9 and 40e-9 thick,
 * with Material1 and Material2 instead of the built-in pair. execute sets DeltaT on the
 * calculator, then runs it at R.
 */
namespace nano_beam_core
{
    class HYDRA2R_100NG_TL_Probe : Bench
    {
        public HYDRA2R_100NG_TL_Probe()
        {
            initialize();
        }

        public override void execute(double R, double deltaT)
        {
            ((TimoshenkoTwoLayers)calculator_).DeltaT = deltaT;
            calculator_.calculateWithPosition(R);
        }

        public override void initialize()
        {
            silicon_nitride_ = new MaterialProperties(280, 0.3, 0.8e-6);
            gold_ = new MaterialProperties(78, 0.4, 14.2e-6);

            if (!DefaultMaterial)
            {
                beam_1_ = new CantileverBeam(200e-9, 100e-6, Material1);
                beam_2_ = new CantileverBeam(40e-9, 100e-6, Material2);
            }
            else
            {
                beam_1_ = new CantileverBeam(200e-9, 100e-6, silicon_nitride_);
                beam_2_ = new CantileverBeam(40e-9, 100e-6, gold_);
            }

            // Each initialize creates a new calculator, so values set on the previous one, such as
            // DeltaT, are gone until execute sets them again.
            calculator_ = new TimoshenkoTwoLayers();

            TimoshenkoTwoLayers two_layers = (TimoshenkoTwoLayers)calculator_;
            two_layers.Beam1 = beam_1_;
            two_layers.Beam2 = beam_2_;
        }

        private MaterialProperties silicon_nitride_;
        private MaterialProperties gold_;
        private CantileverBeam beam_1_;
        private CantileverBeam beam_2_;
    }
}
