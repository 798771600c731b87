/*
 * Carries FemPlaneStrain's four initial values; Count fixes the Fields length at 4.
 */
namespace Entity.Props
{
    public struct FemPlateStrainParameters
    {
        public double T1 { get; set; }

        public double NonStructuralMass { get; set; }

        public double TopFiber { get; set; }

        public double BottomFiber { get; set; }

        public int Count => 4;
    }
}
