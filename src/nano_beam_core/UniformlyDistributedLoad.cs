namespace nano_beam_core
{
    // 计算均布荷载所产生的形变
    internal class UniformlyDistributedLoad : DeflectionCalculator
    {
        private CantileverBeam beam_;
        private double delta_T_;
        // 梁属性
        public CantileverBeam Beam
        {
            set { beam_ = value; }
        }
        // 温升
        public double DeltaT
        {
            set { delta_T_ = value; }
        }
        // 荷载
        private double load_ = -0.05;
        public double Load
        {
            set { load_ = value; }
        }
        /// <summary>
        /// Only calculateWithPosition produces a result.
        /// </summary>
        public override void calculate()
        {
            // DO nothing
        }
        // 要计算挠度，梁固定端的坐标是0，自由端的坐标是L
        public override void calculateWithPosition(double x)
        {
            double l = beam_.Length;

            double E = beam_.BendingStiffness;
            double a = x * x * x * x;
            // -2 (x^4 - 4lx^3 + 6l^2x^2), a cantilever's uniform-load curve: 0 with zero slope at
            // the fixed end. With l = 1 and x = 1 it is -6, so d = -load/(8E).
            double b = -2 * (a - 4 * l * x * x * x + 6 * l * l * x * x);
           
            double c = load_ / (48 * E);

            double d = b * c;

            Deflection = d;
            this.calculateCurvatureFromDeflection(x);
        }
    }
}
