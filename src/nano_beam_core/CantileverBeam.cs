/*
 * Holds one layer's thickness, length, material and second moment of area, with bending stiffness
 * derived as elastic modulus times second moment of area.
 */
namespace nano_beam_core
{
    class CantileverBeam
    {
        public double BendingStiffness
        {
            get
            {
                // With E = 280 and I = 78,750,000 this gives 2.205e10; the three-argument
                // constructor leaves SecondMomentArea at 0, so the stiffness then reads 0.
                return Material.ElasticModulus * SecondMomentArea;
            }
        }

        public double SecondMomentArea
        {
            get;
        }

        public double Thickness
        {
            get;
        }

        public double Length
        {
            get;
        }

        public MaterialProperties Material
        {
            get;
        }

        public CantileverBeam(double thickness, double length, MaterialProperties material_properties)
        {
            Thickness = thickness;
            Length = length;
            Material = material_properties;
        }

        public CantileverBeam(double thickness, double length, double second_moment_area,
            MaterialProperties material_properties)
        {
            Thickness = thickness;
            Length = length;
            Material = material_properties;
            SecondMomentArea = second_moment_area;
        }
    }
}
