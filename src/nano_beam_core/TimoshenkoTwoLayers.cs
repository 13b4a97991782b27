/*
 * Computes the bending of a two-layer cantilever. One term comes from the layers' different
 * thermal expansion; in calculateWithPosition a second, uniform-load term uses a
 * transformed-section stiffness. calculate gives only the thermal term at the first beam's full
 * length. calculateWithPosition adds both terms at the given position and also stores EI_star.
 */
namespace nano_beam_core
{
    // 实现介观力学文章的双层材料计算方法
    internal class TimoshenkoTwoLayers : DeflectionCalculator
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

        // 均布荷载，变形计算时使用
        private double uniform_distributed_load;
        /// <summary>
        /// The load defaults to 0, and then calculateWithPosition returns only the thermal term.
        /// </summary>
        public double UniformDistributedLoad
        {
            set { uniform_distributed_load = value; }
        }

        // 等效弯曲刚度，在计算变形时要被记录
        public double EI_star = 0;

        public override void calculate()
        {
            double L = beam_1_.Length;
            Deflection = thermal_deflection(L, beam_1_.Thickness, beam_2_.Thickness);
            calculateCurvatureFromDeflection(L);
        }

        /// <summary>
        /// The thermal bending at position L of layers t1 and t2 thick, in the units of L.
        /// </summary>
        private double thermal_deflection(double L, double t1, double t2)
        {
            double alpha_1 = beam_1_.Material.ThermalExpansionCoefficient;
            double alpha_2 = beam_2_.Material.ThermalExpansionCoefficient;
            double E1 = beam_1_.Material.ElasticModulus;
            double E2 = beam_2_.Material.ElasticModulus;

            // m is the thickness ratio and n the modulus ratio, both without units, so the result
            // scales with L²/t. With m = 1 and n = 1 the denominator is 12 + 4 = 16, and the
            // result is 0.75·L²·(alpha_1 − alpha_2)·ΔT/t; at ΔT 0 it is 0.
            double t = t1 + t2;
            double m = t1 / t2;
            double n = E1 / E2;

            // 论文的简化后公式27
            double nr = 3 * L * L * (alpha_1 - alpha_2) * delta_T_ * (1 + m) * (1 + m) / t;
            double dr = 
                3 *(1+m) * (1+m) + (1 + n*m)*(m*m+1/(n*m));
            double deltar = nr / dr;

            return deltar;
        }

        public override void calculateWithPosition(double L)
        {
            // Thicknesses and length are multiplied by 1e9, and the width is fixed at 35000 in
            // those same scaled units, so EI_star and the load term are in scaled units while L is
            // used as passed.
            double t1 = beam_1_.Thickness * 1000000000;
            double t2 = beam_2_.Thickness * 1000000000;
            double length = beam_1_.Length * 1000000000;
            double width = 35000;
            double E1 = beam_1_.Material.ElasticModulus;
            double E2 = beam_2_.Material.ElasticModulus;


            // Neutral-axis height measured from the bottom of layer 1, with layer 2 weighted by
            // E2/E1 (the transformed section, layer 1 the reference).
            double y2 = ((t1 / 2) * t1 + (t1 + t2 / 2) * (E2 / E1) * t2)
                / (t1 + E2 / E1 * t2);
            // This is the second moment of the transformed section by the parallel-axis rule: each
            // layer's own w·t³/12, plus w·t·d², where d is the distance from the layer's centre to
            // y2.
            double a = width * t1 * t1 * t1 / 12 + width * (E2 / E1) * t2 * t2 * t2 / 12
                + (width * t1 * (t1 / 2 - y2) * (t1 / 2 - y2)
                + width * (E2 / E1) * t2 * (t1 + t2 / 2 - y2) * (t1 + t2 / 2 - y2)
                );
            EI_star = a * E1;
            // This is the uniform-load curve of a cantilever: at L = length the bracket is
            // 3·length², which gives w·length⁴/(8·EI_star).
            double y = uniform_distributed_load * (L*L) / (24*EI_star) * (6 * length * length - 4 * length * L + L * L);

            // Logs the load's slope at L, converted from radians to degrees, followed by a
            // separator line.
            UnityEngine.Debug.Log(uniform_distributed_load * L / (6 * EI_star) * (3 * length * length - 3 * length * L + L * L) * 57.2957795);
            UnityEngine.Debug.Log("----------------------------------------");

            // The thermal bending at the position adds to the load's.
            Deflection = y + thermal_deflection(L, t1, t2);
            calculateCurvatureFromDeflection(L);
        }
    }
}
