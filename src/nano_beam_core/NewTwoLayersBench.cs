/*
 * Two-layer bench whose layer sizes and materials all come from setters: the two beam setters
 * store dimensions and a rectangular second moment of area, initialize builds both beams and a
 * TwoLayersChiHuaEquation from them, and execute passes the temperature value and beam 1's width
 * before running at a position.
 */
namespace nano_beam_core
{
    class NewTwoLayersBench : Bench
    {
        public NewTwoLayersBench()
        {
        }

        public void set_beam_1_properties(double b, double h, double L)
        {
            width_1 = b;
            height_1 = h;
            length_1 = L;
            // b h³ / 12: b = 35e3 and h = 30 give 78,750,000.
            second_moment_of_area_1 = b*h*h*h/12.0;
        }

        public void set_beam_2_properties(double b, double h, double L)
        {
            width_2 = b;
            height_2 = h;
            length_2 = L;
            second_moment_of_area_2 = b * h * h * h / 12.0;
        }

        public override void initialize()
        {
            // Reads whatever the setters stored, so both beam setters and both material setters
            // must run first; otherwise the dimensions are 0 and the materials unset.
            beam_1_ = new CantileverBeam(height_1, length_1, second_moment_of_area_1, Material1);
            beam_2_ = new CantileverBeam(height_2, length_2, second_moment_of_area_2, Material2);

            calculator_ = new TwoLayersChiHuaEquation();

            TwoLayersChiHuaEquation two_layers = (TwoLayersChiHuaEquation)calculator_;
            two_layers.Beam1 = beam_1_;
            two_layers.Beam2 = beam_2_;
        }

        public override void execute(double x, double current_temperature)
        {
            TwoLayersChiHuaEquation two_layer = (TwoLayersChiHuaEquation)calculator_;
            // The second argument is used as DeltaT as given; NanoBeamInterface passes a
            // difference from 300 here.
            two_layer.DeltaT = current_temperature;
            two_layer.set_beam_width(width_1);

            two_layer.calculateWithPosition(x);
        }

        public TwoLayersChiHuaEquation get_calculator()
        {
            return (TwoLayersChiHuaEquation)calculator_;
        }

        private CantileverBeam beam_1_;
        private CantileverBeam beam_2_;

        double width_1;
        double height_1;
        double length_1;
        double second_moment_of_area_1;
        double width_2;
        double height_2;
        double length_2;
        double second_moment_of_area_2;
    }
}
