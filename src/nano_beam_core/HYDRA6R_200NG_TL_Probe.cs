/*
 * Bench with fixed 200e-6 long layers, 600e-9 and 40e-9 thick, built in the constructor with its
 * own materials; initialize does nothing, so Bench material overrides are not used. execute sets
 * DeltaT on the TimoshenkoTwoLayers calculator, then runs it at R.
 */
namespace nano_beam_core
{
    class HYDRA6R_200NG_TL_Probe : Bench
    {
        public override void execute(double R, double deltaT)
        {
            ((TimoshenkoTwoLayers)calculator_).DeltaT = deltaT;
            calculator_.calculateWithPosition(R);
        }

        public override void initialize()
        {
        }

        public HYDRA6R_200NG_TL_Probe()
        {
            silicon_nitride_ = new MaterialProperties(280E9, 0.3, 0.8e-6);
            gold_ = new MaterialProperties(78e9, 0.4, 14.2e-6);
            beam_1_ = new CantileverBeam(600e-9, 200e-6, silicon_nitride_);
            beam_2_ = new CantileverBeam(40e-9, 200e-6, gold_);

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
