/*
 * Public entry point that creates its benches as fields and wraps them in flat calls taking and
 * returning doubles. Each group configures one bench, material and beam setters first, then runs
 * it at a position and returns deflection followed by the rotation angle in degrees. Temperatures
 * passed in are turned into differences from original_temperature_ before reaching a bench. The
 * HYDRA2R_100NG_TL_Probe bench is ready from construction with built-in materials, while the
 * distributed-load, point-load and new two-layer benches need their setters and initialize called
 * before any update.
 */
namespace nano_beam_core
{
    public class NanoBeamInterface
    {
        public void set_material_1
            (double elastic_modulus, double poisson_ratio, double thermal_expansion_coefficient)
        {
            // Only stores the material; the bench is rebuilt when set_material_2 is called.
            bench_HYDRA2R_100NG_TL_.set_material_1(elastic_modulus, poisson_ratio, thermal_expansion_coefficient);
        }

        public void set_material_2
            (double elastic_modulus, double poisson_ratio, double thermal_expansion_coefficient)
        {
            bench_HYDRA2R_100NG_TL_.set_material_2(elastic_modulus, poisson_ratio, thermal_expansion_coefficient);
            // initialize rebuilds both layers from Material1 and Material2, so set_material_1 must
            // have been called first or the base layer gets no material.
            bench_HYDRA2R_100NG_TL_.initialize();
        }

        public double[] update_with_position_and_temperature(double R, double current_temperature)
        {
            // A reading of 310 gives delta_T = 10 against the 300 reference.
            double delta_T = current_temperature - original_temperature_;
            bench_HYDRA2R_100NG_TL_.execute(R, delta_T);
            return new double[] { bench_HYDRA2R_100NG_TL_.Calculator.Deflection, bench_HYDRA2R_100NG_TL_.Calculator.rotatingAngleInDegree() };
        }

        public double[] update_with_position_and_uniformly_distributed_load
            (double R, double current_temperature, double W, double adhesion_thickness, double density_ratio)
		{
            // The cast holds because this bench's initialize always creates a TimoshenkoTwoLayers.
            TimoshenkoTwoLayers TL = (TimoshenkoTwoLayers)bench_HYDRA2R_100NG_TL_.Calculator;
            // The load is set before execute on every call; with density_ratio 1, W 2 and
            // adhesion_thickness 1 it is 2000 * 1e-6 * 3.5000000000000004e-05 * 9.80665 - 0.05,
            // about -0.0499993.
            TL.UniformDistributedLoad = density_ratio * (W * 1000) * (adhesion_thickness * 1000 * 1e-9)
                * 3.5000000000000004e-05 * 9.80665 - 0.05 * density_ratio;
            double delta_T = current_temperature - original_temperature_;
            bench_HYDRA2R_100NG_TL_.execute(R, delta_T);

            // The third element is always 0.
            return new double[] 
            { 
                bench_HYDRA2R_100NG_TL_.Calculator.Deflection,
                bench_HYDRA2R_100NG_TL_.Calculator.rotatingAngleInDegree(),
                0
            };
        }

        //distributed
        public void set_material_3
            (double elastic_modulus, double poisson_ratio, double thermal_expansion_coefficient)
        {
            single_layer_distributed_load_.set_material_1(elastic_modulus, poisson_ratio, thermal_expansion_coefficient);
            // The beam and load of test_of_single_material_uniform_distribution_load.
            SingleDistributedLoad single_layer = (SingleDistributedLoad)single_layer_distributed_load_;
            // Beam properties and load are fixed here; only the material comes from the caller.
            single_layer.set_beam_properties(35e3, 0.2e3, 100.0e3);
            single_layer.set_load(-0.01);
            // initialize follows the setters, the same order the test method uses.
            single_layer_distributed_load_.initialize();
        }

        public double[] single_distributed_load(double x)
        {
            // The second argument is 0.0, so this bench runs with no temperature difference.
            single_layer_distributed_load_.execute(x, 0.0);
            return new double[] {single_layer_distributed_load_.Calculator.Deflection,
                single_layer_distributed_load_.Calculator.rotatingAngleInDegree()};
        }

        //point
        public void set_material_point_load
            (double elastic_modulus, double poisson_ratio, double thermal_expansion_coefficient,
            double b, double h, double L)
        {
            // b, h and L are each multiplied by 1e3 before storage, so 0.035 becomes 35.
            point_load_beam_.set_beam_properties(b*1e3, h*1e3, L*1e3);
            point_load_beam_.set_material_1(elastic_modulus, poisson_ratio, thermal_expansion_coefficient);
            // initialize creates the PointLoadCalculator that update_point_load and
            // update_point_delta_T cast and write to, so this call must come first; a DeltaT set
            // earlier is not carried to the new calculator, while the load is.
            point_load_beam_.initialize();
        }
        public void update_point_load(double f)
        {
            // The load is kept on the bench too, so a later initialize passes it on.
            point_load_beam_.set_load(f);
        }
        public void update_point_delta_T(double t)
        {
            point_load_beam_.set_delta_T(t);
        }

        public double[] point_load_position(double x)
        {
            // Temperature reaches this calculator through update_point_delta_T, not through
            // execute's 0.0.
            point_load_beam_.execute(x, 0.0);
            return new double[] {point_load_beam_.Calculator.Deflection,
                point_load_beam_.Calculator.rotatingAngleInDegree()};
        }

        //Test
        public void test_of_single_material_uniform_distribution_load()
        {
            double f = -0.01;
            SingleDistributedLoad single_distributed_load = new SingleDistributedLoad();
            single_distributed_load.set_beam_properties(35e3, 0.2e3, 100.0e3);
            single_distributed_load.set_material_1(280, 0.3, 0.8e-6);
            single_distributed_load.set_load(f);
            single_distributed_load.initialize();
            // Runs the same beam at 100000 and then 90000, reading deflection and angle after
            // each.
            single_distributed_load.execute(100000.0, 0.0);
            double[] result_1 = {single_distributed_load.Calculator.Deflection,
                0};
            result_1[1] = single_distributed_load.Calculator.rotatingAngleInDegree();
            single_distributed_load.execute(90000.0, 0.0);
            double[] result_2 = { single_distributed_load.Calculator.Deflection,
                0 };
            result_2[1] = single_distributed_load.Calculator.rotatingAngleInDegree();
        }

        public void test_of_new_two_layers_temperature()
        {
            NewTwoLayersBench new_two_layers_bench = new NewTwoLayersBench();
            new_two_layers_bench.set_beam_1_properties(35e3, 0.2e3, 100e3);
            new_two_layers_bench.set_beam_2_properties(35e3, 30, 100e3);
            new_two_layers_bench.set_material_1(280, 0.3, 0.8e-6);
            new_two_layers_bench.set_material_2(78, 0.4, 14.2e-6);
            new_two_layers_bench.initialize();

            new_two_layers_bench.execute(100000, 1);
            double[] result_1 = {new_two_layers_bench.Calculator.Deflection,
                0};
            result_1[1] = new_two_layers_bench.Calculator.rotatingAngleInDegree();
        }

        public void init_beam_properties()
        {
            // Same dimensions as test_of_new_two_layers_temperature; no initialize follows, so
            // set_material_properties_2 is what builds the beams from them.
            set_beam_1_properties(35e3, 0.2e3, 100e3);
            set_beam_2_properties(35e3, 30, 100e3);
        }

        public void set_beam_1_properties(double width, double height, double length)
        {
            NewTwoLayersBench new_two_layers = (NewTwoLayersBench)new_two_layers_bench_;
            new_two_layers.set_beam_1_properties(width, height, length);
        }

        public void set_beam_2_properties(double width, double height, double length)
        {
            NewTwoLayersBench new_two_layers = (NewTwoLayersBench)new_two_layers_bench_;
            new_two_layers.set_beam_2_properties(width, height, length);
        }

        public void set_material_properties_1
            (double elastic_modulus, double poisson_ratio, double thermal_expansion_coefficient)
        {
            new_two_layers_bench_.set_material_1(elastic_modulus, poisson_ratio, thermal_expansion_coefficient);
        }

        public void set_material_properties_2
            (double elastic_modulus, double poisson_ratio, double thermal_expansion_coefficient)
        {
            new_two_layers_bench_.set_material_2(elastic_modulus, poisson_ratio, thermal_expansion_coefficient);
            // initialize reads both stored beam dimensions and both materials, so the beam setters
            // and set_material_properties_1 must come before this call.
            new_two_layers_bench_.initialize();
        }

        public double[] update_new_two_layers(double R, double current_temperature)
        {
            double delta_T = current_temperature - original_temperature_;
            NewTwoLayersBench new_two_layers = (NewTwoLayersBench)new_two_layers_bench_;
            new_two_layers.execute(R, delta_T);

            // The angle is read from the calculator's Theta and converted with 57.2957795 degrees
            // per radian.
            return new double[] { new_two_layers.Calculator.Deflection,
                new_two_layers.get_calculator().Theta * 57.2957795};
        }

        private Workbench workbench_ = new Workbench();
        private Bench bench_HYDRA2R_100NG_TL_ = new HYDRA2R_100NG_TL_Probe();
        private Bench bench_HYDRA6R_200NG_TL_ = new HYDRA6R_200NG_TL_Probe();
        Bench single_layer_distributed_load_ = new SingleDistributedLoad();
        PointLoadBeam point_load_beam_ = new PointLoadBeam();
        Bench new_two_layers_bench_ = new NewTwoLayersBench();

        double previous_temperature_ = 300.0;
        /// <summary>
        /// Reference temperature for every delta_T this class computes.
        /// </summary>
        double original_temperature_ = 300.0;

        Bench bench_ACST_TL_ = new ACST_TL_Probe();
    }
}
