/*
 * Holds beam dimensions and a load. initialize builds a CantileverBeam and a
 * UniformlyDistributedLoad calculator from them, and each execute call hands its position to that
 * calculator, whose Deflection carries the result.
 */
using UnityEngine;
using TMPro;
using DG.Tweening;

namespace nano_beam_core
{
    internal class SingleDistributedLoad : Bench
    {
        public SingleDistributedLoad() : base() { }

        // 梁
        private CantileverBeam beam_;

        // 传感器参数
        double width;
        double height;
        double length;
        double second_moment_of_area_;

        // 加载的初始载荷
        double load_;

        public void set_beam_properties(double b, double h, double L)
        {
            width = b;
            height = h;
            length = L;
            // This is the rectangle's b·h³/12: width 2 and height 3 give 4.5. The width reaches
            // the beam only through this value.
            second_moment_of_area_ = b * h * h * h / 12.0;    // 二阶面积矩
        }

        public void set_load(double load)
        {
            load_ = load;
        }

        /// <summary>
        /// The values are copied into the new beam and calculator here, so set_beam_properties and
        /// set_load must come first; a later set_load takes effect only after another initialize.
        /// </summary>
        public override void initialize()
        {

            // 初始化一个梁
            beam_ = new CantileverBeam(height, length, second_moment_of_area_, Material1);
            calculator_ = new UniformlyDistributedLoad();
            var calculator = (UniformlyDistributedLoad)calculator_;
            calculator.Beam = beam_;
            calculator.Load = load_;
        }

        /// <summary>
        /// deltaT is not used; only x reaches the calculator.
        /// </summary>
        public override void execute(double x, double deltaT)
        {
            var calculator = (UniformlyDistributedLoad)calculator_;
            calculator.calculateWithPosition(x);
            return;
        }
    }
}
