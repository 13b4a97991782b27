/*
 * Builds a two-layer cantilever from two materials and two beams, attaches both to a
 * TimoshenkoTwoLayers calculator and runs it, with results read through Calculator. execute and
 * execute2 differ only in the temperature rise, 0 or 3.9, and each replaces the materials, beams
 * and calculator.
 */
namespace nano_beam_core
{
    // 纳米梁实验装置。这个是后端代码，没有前端显示。
    internal class Workbench
    {
        // 材料
        private MaterialProperties silicon_nitride_;
        private MaterialProperties gold_;
        // 梁
        private CantileverBeam beam_1_;
        private CantileverBeam beam_2_;
        private TimoshenkoTwoLayers calculator_;

        public TimoshenkoTwoLayers Calculator
        {
            get { return calculator_; }
        }

        public void execute()
        {
            // 初始化材料属性和梁参数
            silicon_nitride_ = new MaterialProperties(2.8E+11, 3.7E-6);
            gold_ = new MaterialProperties(7.8E+10, 14.2E-6);
            beam_1_ = new CantileverBeam(0.6E-6, 180E-6, silicon_nitride_);
            beam_2_ = new CantileverBeam(0.04E-6, 180E-6, gold_);

            // 初始化计算器
            calculator_ = new TimoshenkoTwoLayers();
            calculator_.Beam1 = beam_1_;
            calculator_.Beam2 = beam_2_;

            // 设置温升参数并进行计算
            calculator_.DeltaT = 0;
            // With a rise of 0 the numerator of the thermal formula is 0, so the deflection is 0.
            calculator_.calculate();
        }

        public void execute2()
        {
            // 初始化材料属性和梁参数
            silicon_nitride_ = new MaterialProperties(2.8E+11, 3.7E-6);
            gold_ = new MaterialProperties(7.8E+10, 14.2E-6);
            beam_1_ = new CantileverBeam(0.6E-6, 180E-6, silicon_nitride_);
            beam_2_ = new CantileverBeam(0.04E-6, 180E-6, gold_);

            // 初始化计算器
            calculator_ = new TimoshenkoTwoLayers();
            calculator_.Beam1 = beam_1_;
            calculator_.Beam2 = beam_2_;

            // 设置温升参数并进行计算
            calculator_.DeltaT = 3.9;
            calculator_.calculate();
        }

        /// <summary>
        /// These overloads reuse calculator_, which only execute() and execute2() create, so one of
        /// those must run first.
        /// </summary>
        public void execute(double t)
        {
            calculator_.DeltaT = t;
            calculator_.calculate();
        }

        public void execute(double R, double deltaT)
        {
            calculator_.DeltaT = deltaT;
            // UniformDistributedLoad is never set here, so it stays 0 and only the thermal term is
            // computed at position R.
            calculator_.calculateWithPosition(R);
        }
    }
}
