/*
 * Carries initial plate values into FemPlate's constructor. The fixed Count of 9 sets the Fields
 * length, so it must match the nine numeric slots FemPlate uses.
 */
namespace Entity.Props
{
    public struct FemPlateParameters
    {
        public double T1 { get; set; }

        public double T2 { get; set; }

        public double T3 { get; set; }

        public double T4 { get; set; }

        public double NonStructuralMass { get; set; }

        public double TopFiber { get; set; }

        public double BottomFiber { get; set; }

        public double BendStiffness { get; set; }

        public double Tshear { get; set; }

        public bool IsTopFiber { get; set; }

        public bool IsBottomFiber { get; set; }

        public int Count => 9;
    }
}
