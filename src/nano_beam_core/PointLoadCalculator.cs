/*
 * Computes a cantilever's deflection at x for a point load placed near the free end, can add a
 * decaying oscillation, and stores the result in Deflection before
 * calculateCurvatureFromDeflection runs with the same x.
 */
using System;

namespace nano_beam_core
{
    // 计算在自由端受到一个点载荷的所产生的形变
    // 做简化，点载荷加在自由端，且没有强度，只有作用时间。作用时间形成中断。
    internal class PointLoadCalculator: DeflectionCalculator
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
        public override void calculate()
        {
            // DO nothing
        }
        // 要计算挠度，梁固定端的坐标是0，自由端的坐标是L
        public override void calculateWithPosition(double x)
        {
            double length = beam_.Length;
            // The load sits at b, which is 0.0136 of the length short of the free end. Up to b the
            // beam follows x²(3b−x); beyond b it follows the straight line b²(3x−b). Both give 2b³
            // at x = b, so the curve has no jump there.
            double a = length * 0.0136;
            double b = length - a;
            double E = beam_.BendingStiffness;
            double u = 0;
            if(x < b)
            {
                u = -load_ * x * x * (3*b-x) / (6*E);
            }
            else
            {
                u = -load_ * b * b * (3*x-b) / (6 * E);
            }
            // Only a load of exactly -1 adds this term. delta_T_ serves as the time t, and the
            // amplitude grows in proportion to x.
            if (load_ == -1)
            {
                double AA = 0.00373  *  x;
                double wn = 6283.185307179586;
                double lamta = 0.0277;
                double phi = 0;
                double t = delta_T_;

                u += AA * Math.Exp(-lamta*t) *Math.Cos(wn*t + phi);
            }

            double theta = load_ * x * (2 * b- x) / (2 *  E);

            Deflection = u;
            this.calculateCurvatureFromDeflection(x);
        }
    }
}
