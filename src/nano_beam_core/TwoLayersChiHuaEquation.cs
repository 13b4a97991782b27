/*
 * Computes the thermal curvature of a two-layer beam from the layers' thicknesses, moduli,
 * expansion coefficients and second moments. calculate stores only Curvature.
 * calculateWithPosition repeats that work, then turns the curvature into a slope angle and a
 * circular-arc deflection at the given position. beam_width_ must be set before either call.
 */
namespace nano_beam_core
{
    // 实现《两层梁分析公式推导》中的二阶方程
    internal class TwoLayersChiHuaEquation : DeflectionCalculator
    {
        private CantileverBeam beam_1_;
        private CantileverBeam beam_2_;
        // 温升
        private double delta_T_;
        public CantileverBeam Beam1
        {
            set { beam_1_ = value; }
        }
        public CantileverBeam Beam2
        {
            set { beam_2_ = value; }
        }
        public double DeltaT
        {
            set { delta_T_ = value; }
        }

        // 梁的宽度
        public double beam_width_;
        public void set_beam_width(double width)
        {
            beam_width_ = width;
        }

        public override void calculate()
        {
            double h1 = beam_1_.Thickness;
            double h2 = beam_2_.Thickness;
            double alpha_1 = beam_1_.Material.ThermalExpansionCoefficient;
            double alpha_2 = beam_2_.Material.ThermalExpansionCoefficient;
            double E1 = beam_1_.Material.ElasticModulus;
            double E2 = beam_2_.Material.ElasticModulus;
            double Im1 = beam_1_.SecondMomentArea;
            double Im2 = beam_2_.SecondMomentArea;
            double h = h1 + h2;
            // The sign of the curvature follows alpha_2 − alpha_1 times the temperature rise.
            double f = (alpha_2 - alpha_1) * delta_T_;

            // 曲率计算公式
            double A = 2.0 / h / beam_width_;
            double B = (h1 * E1 + h2 * E2) / (h1 * E1 * h2 * E2);
            double C = E1 * Im1 + E2 * Im2;
            double D = 0.5 * h;
            // With h1 = h2 = 1, E1 = E2 = 1, Im1 = Im2 = 1 and width 1: A = 1, B = 2, C = 2 and D
            // = 1, so fai = f/5.
            double fai = f / (A * B * C + D);
            Curvature = fai;
        }

        // 实现计算位置为L的弯曲形变函数
        public override void calculateWithPosition(double position)
        {
            double h1 = beam_1_.Thickness;
            double h2 = beam_2_.Thickness;
            double alpha_1 = beam_1_.Material.ThermalExpansionCoefficient;
            double alpha_2 = beam_2_.Material.ThermalExpansionCoefficient;
            double E1 = beam_1_.Material.ElasticModulus;
            double E2 = beam_2_.Material.ElasticModulus;
            double Im1 = beam_1_.SecondMomentArea;
            double Im2 = beam_2_.SecondMomentArea;
            double h = h1 + h2;
            double f = (alpha_2 - alpha_1) * delta_T_;

            // 曲率计算公式
            double A = 2.0 / h / beam_width_;
            double B = (h1 * E1 + h2 * E2) / (h1 * E1 * h2 * E2);
            double C = E1 * Im1 + E2 * Im2;
            double D = 0.5 * h;
            double fai = f / (A * B * C + D);
            Curvature = fai;

            // 自由端挠度
            double R = 1 / fai;
            theta_ = position / R;
            // A circular arc: position² times fai over 2. For example, fai 0.5 at position 2 gives
            // theta 1 and deflection 1.
            double deflection = position * theta_ / 2;

            // 形变、长度位置影响
            Deflection = deflection;
        }

        // 弧度值
        private double theta_;
        /// <summary>
        /// Holds the slope from the last calculateWithPosition. calculate leaves it unchanged, and
        /// it is 0 before the first call.
        /// </summary>
        public double Theta
        {
            get { return theta_; }
        }
    }
}
