/*
 * Single-layer bench under a load: set_beam_properties stores dimensions and a b h³ / 12 second
 * moment, initialize builds the beam from Material1 and a new PointLoadCalculator carrying the
 * stored load, and execute runs it at a position.
 */
namespace nano_beam_core
{
    class PointLoadBeam : Bench
    {
        public PointLoadBeam()
        {
        }

        public void set_beam_properties(double b, double h, double L)
        {
            width = b;
            height = h;
            length = L;
            second_moment_of_area_ = b * h * h * h / 12.0;
        }

        public void set_load(double load)
        {
            // The load is kept on the bench so initialize can pass it to the next calculator;
            // calling this before initialize throws on the null calculator.
            load_ = load;
            ((PointLoadCalculator)calculator_).Load = load_;
        }

        public void set_delta_T(double t)
        {
            ((PointLoadCalculator)calculator_).DeltaT = t;
        }

        public override void initialize()
        {
            beam_ = new CantileverBeam(height, length, second_moment_of_area_, Material1);

            calculator_ = new PointLoadCalculator();
            PointLoadCalculator cal = (PointLoadCalculator)calculator_;
            cal.Beam = beam_;
            cal.Load = load_;
        }

        public override void execute(double x, double deltaT)
        {
            ((PointLoadCalculator)calculator_).calculateWithPosition(x);
        }

        private CantileverBeam beam_;

        double width;
        double height;
        double length;
        double second_moment_of_area_;
        double load_;
    }
}
