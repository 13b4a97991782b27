/*
 * Unit tests of the beam models in nano_beam_core; each builds a NanoBeamInterface and checks
 * deflections against values worked from the formulas in the comments. The models covered are a
 * single layer under a point load, two heated layers, two layers under a distributed load or a
 * temperature at the position, and a single layer under a distributed load.
 */
using System;
using nano_beam_core;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The beam models as DeflectionView calls them, with its default parameters.
    /// </summary>
    public class NanoBeamTests
    {
        [Fact]
        public void A_point_load_bends_the_beam_and_load_minus_1_adds_a_damped_vibration()
        {
            var nano = new NanoBeamInterface();
            nano.set_material_point_load(280, 0.3, 0.8e-6, 35, 0.2, 100);
            // Load -2 gives a static curve that grows along the beam, and its second component is
            // also positive at 80000.
            nano.update_point_load(-2);
            var near = nano.point_load_position(40000);
            var far = nano.point_load_position(80000);
            Assert.True(far[0] > near[0] && near[0] > 0);
            Assert.True(far[1] > 0);

            // Load -1 adds a vibration around half of far[0]. After a further 100 of delta T its
            // amplitude must shrink by exp(-0.0277 * 100), about 0.063.
            nano.update_point_load(-1);
            nano.update_point_delta_T(0.0001);
            var early = nano.point_load_position(80000)[0] - far[0] / 2;
            nano.update_point_delta_T(100.0001);
            var late = nano.point_load_position(80000)[0] - far[0] / 2;
            Assert.True(early > 0);
            Assert.Equal(Math.Exp(-0.0277 * 100), late / early, 3);
        }

        [Fact]
        public void Heated_two_layers_bend_with_the_temperature_rise()
        {
            var nano = new NanoBeamInterface();
            nano.init_beam_properties();
            nano.set_material_properties_1(280, 0.3, 0.8e-6);
            nano.set_material_properties_2(78, 0.4, 14.2e-6);

            // At 300 there is no rise, so there is no bend.
            Assert.Equal(0, nano.update_new_two_layers(80000, 300)[0], 12);
            // A circular arc: curvature times x^2 / 2.
            Assert.Equal(799.2, nano.update_new_two_layers(100000, 310)[0], 0.1);
        }

        [Fact]
        public void Two_layers_under_a_distributed_load_bend_with_the_load()
        {
            var nano = new NanoBeamInterface();
            nano.set_material_1(280, 0.3, 0.8e-6);
            nano.set_material_2(78, 0.4, 14.2e-6);

            // Zero position and zero load give zero, and doubling the load doubles the deflection.
            Assert.Equal(0, nano.update_with_position_and_uniformly_distributed_load(80000, 300, 0.7, 0, 0)[0]);
            var light = nano.update_with_position_and_uniformly_distributed_load(80000, 300, 0.7, 100, 1.0)[0];
            var heavy = nano.update_with_position_and_uniformly_distributed_load(80000, 300, 0.7, 100, 2.0)[0];
            // The transformed section with layer 1 as the reference gives EI = 8.037e12.
            Assert.Equal(-57039.2, light, 0.1);
            Assert.Equal(2 * light, heavy, 6);
        }

        [Fact]
        public void Two_layers_bend_with_the_temperature_at_the_position()
        {
            var nano = new NanoBeamInterface();

            // No materials are set, so the model's own defaults apply. Because 320 gives twice the
            // value at 310, the deflection is proportional to T - 300.
            var warm = nano.update_with_position_and_temperature(100000, 310)[0];
            Assert.Equal(-1034.7, warm, 0.1);
            Assert.Equal(2 * warm, nano.update_with_position_and_temperature(100000, 320)[0], 6);
        }

        [Fact]
        public void A_single_layer_under_a_distributed_load_bends_as_a_cantilever()
        {
            var nano = new NanoBeamInterface();
            nano.set_material_3(280, 0.3, 0.8e-6);

            // q x^2 (6l^2 - 4lx + x^2) / (24 EI), with its tip value -q l^4 / (8 EI).
            Assert.Equal(357.8, nano.single_distributed_load(10000.0)[0], 0.1);
            Assert.Equal(19132.7, nano.single_distributed_load(100000.0)[0], 0.1);
        }
    }
}
