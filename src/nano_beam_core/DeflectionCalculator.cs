/*
 * Abstract base for deflection models: subclasses compute and set Deflection, and
 * calculateCurvatureFromDeflection derives a rotation angle and a curvature from it for a
 * position.
 */
using System;

namespace nano_beam_core
{
    abstract class DeflectionCalculator
    {
        public double Deflection
        {
            get
            {
                return deflection_;
            }
            protected set
            {
                deflection_ = value;
            }
        }

        public double Curvature
        {
            get
            {
                return curvature_;
            }
            protected set
            {
                curvature_ = value;
            }
        }

        public void calculateCurvatureFromDeflection(double R)
        {
            // Positions within 1e-6 of zero give zero curvature and zero theta.
            if (Math.Abs(R - 0) < 1e-6)
            {
                curvature_ = 0;
                theta_ = 0;
                return;
            }

            double theta = deflection_ / R;
            double L = R / theta;
            // theta = deflection / R and curvature = theta / R: deflection 2 at R = 10 gives theta
            // 0.2, L 50 and curvature 0.02; zero deflection makes L infinite and the curvature 0.
            curvature_ = 1 / L;

            theta_ = theta;
        }

        public double rotatingAngle()
        {
            return theta_;
        }

        public double rotatingAngleInDegree()
        {
            // Radians times 57.2957795 degrees per radian.
            return rotatingAngle() * 57.2957795;
        }

        public abstract void calculate();

        public abstract void calculateWithPosition(double L);

        private double deflection_;

        private double curvature_;

        private double theta_;
    }
}
