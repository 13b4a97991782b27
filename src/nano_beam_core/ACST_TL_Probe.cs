/*
 * Bench with fixed layers, the one named silicon 3e-06 thick and the one named gold 30e-9 thick,
 * both 1.5e-4 long, wired into a TimoshenkoTwoLayers calculator in the constructor. initialize
 * does nothing, so materials set through Bench are not used.
 */
namespace nano_beam_core
{
    class ACST_TL_Probe : Bench
    {
        public override void execute(double R, double deltaT)
        {
            ((TimoshenkoTwoLayers)calculator_).DeltaT = deltaT;
            // DeltaT is set on the calculator before the position call so the run uses this
            // temperature difference.
            calculator_.calculateWithPosition(R);
        }

        public override void initialize()
        {
        }

        public ACST_TL_Probe()
        {
            silicon = new MaterialProperties(163000.0E6, 0.275, 0.5e-6);
            gold_ = new MaterialProperties(78e9, 0.4, 14.2e-6);
            beam_1_ = new CantileverBeam(3e-06, 1.5e-4, silicon);
            beam_2_ = new CantileverBeam(30e-9, 1.5e-4, gold_);

            calculator_ = new TimoshenkoTwoLayers();

            TimoshenkoTwoLayers two_layers = (TimoshenkoTwoLayers)calculator_;
            two_layers.Beam1 = beam_1_;
            two_layers.Beam2 = beam_2_;
        }

        private MaterialProperties silicon;
        private MaterialProperties gold_;
        private CantileverBeam beam_1_;
        private CantileverBeam beam_2_;
    }
}
