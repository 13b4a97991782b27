/*
 * Abstract base for a beam setup: it owns a DeflectionCalculator that subclasses create and expose
 * through Calculator, plus optional override materials. Subclasses implement initialize to build
 * beams and the calculator, and execute to run it for a given R and temperature difference.
 */
namespace nano_beam_core
{
    abstract class Bench
    {
        protected bool DefaultMaterial
        {
            get
            {
                return default_material_;
            }
        }

        public DeflectionCalculator Calculator
        {
            get
            {
                return calculator_;
            }
        }

        protected MaterialProperties Material1
        {
            get
            {
                return material_1_;
            }
        }

        protected MaterialProperties Material2
        {
            get
            {
                return material_2_;
            }
        }

        public void set_material_1
            (double elastic_modulus, double poisson_ratio, double thermal_expansion_coefficient)
        {
            // Clearing the default flag lets subclasses that check DefaultMaterial use Material1
            // and Material2; nothing is rebuilt until the subclass's initialize runs.
            default_material_ = false;
            material_1_ = new MaterialProperties(elastic_modulus, poisson_ratio,
                thermal_expansion_coefficient);
        }

        public void set_material_2
            (double elastic_modulus, double poisson_ratio, double thermal_expansion_coefficient)
        {
            default_material_ = false;
            material_2_ = new MaterialProperties(elastic_modulus, poisson_ratio,
                thermal_expansion_coefficient);
        }

        public abstract void execute(double R, double deltaT);

        public abstract void initialize();

        /// <summary>
        /// Null until a subclass constructor or initialize assigns it.
        /// </summary>
        protected DeflectionCalculator calculator_;

        private MaterialProperties material_1_;
        private MaterialProperties material_2_;
        private bool default_material_ = true;
    }
}
