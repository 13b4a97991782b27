/*
 * Immutable record of elastic modulus, Poisson ratio and thermal expansion coefficient, all set
 * only in a constructor.
 */
namespace nano_beam_core
{
    class MaterialProperties
    {
        /// <summary>
        /// This form leaves PoissonRatio at 0, which MultipleLayers then uses in its 1 - mui
        /// divisors.
        /// </summary>
        public MaterialProperties(double elastic_modulus, double thermal_expansion_coefficient)
        {
            ElasticModulus = elastic_modulus;
            ThermalExpansionCoefficient = thermal_expansion_coefficient;
        }

        public MaterialProperties(double elastic_modulus, double poisson_ratio,
            double thermal_expansion_coefficient)
        {
            ElasticModulus = elastic_modulus;
            PoissonRatio = poisson_ratio;
            ThermalExpansionCoefficient = thermal_expansion_coefficient;
        }

        public double ElasticModulus
        {
            get;
        }

        public double PoissonRatio
        {
            get;
        }

        public double ThermalExpansionCoefficient
        {
            get;
        }
    }
}
