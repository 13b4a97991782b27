/*
 * Multi-layer calculator over an array of beams where index 0 is the base layer and the rest are
 * stacked in array order. bending_axis combines every layer's modulus, Poisson ratio and thickness
 * into a ratio of two weighted sums; the array needs at least one beam, since index 0 is read
 * directly.
 */
using System;

namespace nano_beam_core
{
    class MultipleLayers : DeflectionCalculator
    {
        public MultipleLayers(CantileverBeam[] in_beams)
        {
            beams_ = in_beams;
        }

        public CantileverBeam[] Beams
        {
            get
            {
                return beams_;
            }
        }

        /// <summary>
        /// Write-only; the value is kept in delta_T_.
        /// </summary>
        public double DeltaT
        {
            set
            {
                delta_T_ = value;
            }
        }

        private double average_stress()
        {
            CantileverBeam beam = beams_[0];
            MaterialProperties material = beams_[0].Material;
            return 0.0;
        }

        private double bending_axis()
        {
            //first part
            CantileverBeam beam_1 = beams_[0];
            MaterialProperties material_1 = beams_[0].Material;
            double part_1_1 = (-1)*material_1.ElasticModulus * beam_1.Thickness * beam_1.Thickness
                / (1 - material_1.PoissonRatio);

            // Each layer above the base adds Ei ti (2 hm + ti) / (1 - mui), so its weight grows
            // with how high it sits.
            Func<double, double, double, double, double> single_part_1 = 
                (Ei, mui, ti, hm) => Ei * ti * (2 * hm + ti) / (1 - mui);
            double part_1_2 = 0;
            // hm is the thickness of the layers between the base layer and layer i.
            double hm = 0;

            for (int i = 1; i != beams_.Length; ++i)
            {
                double Ei = beams_[i].Material.ElasticModulus;
                double mui = beams_[i].Material.PoissonRatio;
                double ti = beams_[i].Thickness;
                part_1_2 += single_part_1(Ei, mui, ti, hm);
                // hm is advanced after the term so each layer counts only the layers beneath it.
                hm += ti;
            }
            double result_1 = part_1_1 + part_1_2;

            //second part
            double part_2_1 = material_1.ElasticModulus * beam_1.Thickness
                / (1 - material_1.PoissonRatio);

            Func<double, double, double, double> single_part_2
                = (Ei, mui, ti) => Ei * ti / (1 - mui);
            double part_2_2 = 0;

            for (int i = 1; i != beams_.Length; ++i)
            {
                double Ei = beams_[i].Material.ElasticModulus;
                double mui = beams_[i].Material.PoissonRatio;
                double ti = beams_[i].Thickness;
                part_2_2 += single_part_2(Ei, mui, ti);
            }
            double result_2 = 2*(part_2_1 + part_2_2);



            // Two layers with E = 1, mu = 0 and t = 1 give (-1 + 1) / (2 * (1 + 1)) = 0; making
            // the upper layer t = 2 gives (-1 + 4) / (2 * (1 + 2)) = 0.5.
            return result_1 / result_2;
        }

        private double curvature()
        {
            CantileverBeam beam = beams_[0];
            MaterialProperties material = beams_[0].Material;
            return 0.0;
        }

        public override void calculate()
        {
        }

        public override void calculateWithPosition(double L)
        {
        }

        private CantileverBeam[] beams_;
        private double delta_T_;
    }
}
