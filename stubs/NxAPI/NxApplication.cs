// Stand-in for the product's Simcenter 3D (NX) adapter (NxAPI), the adapter for a host this
// program never starts (its context is Femap's). Only the members DALTEDOR's code calls, so that
// the Simcenter branches compile; those branches are unreached here. It uses DALTEDOR's own
// IFemApplication, so it compiles into the DALTEDOR assembly.
using System.Collections.Generic;
using DALTEDOR.FEMInterface;

namespace NxAPI
{
    /// <summary>
    /// The Simcenter host as DALTEDOR's code reaches it through Context.FemApp.
    /// </summary>
    public interface NxApplication : IFemApplication
    {
        double[] GetAllSumOfForces(int loadId, double[] center);
        void GetSumOfForces(int loadId, ref double forceX, ref double forceY, ref double forceZ);
        int GetPressureLoadType(int loadId);
        void PutBeamForcesLoad(int[] elements, double[] forces, int loadId, string title, List<double[]> centers);
        void PutPlateSolidPressureFemLoads(int[] elements, int[] faces, double[] pressures, int loadId, string title, List<double[]> centers);
        void RemovePressureFemLoad(string title, bool update);
        void PutConstantForceLoad(IdTitle load, string title, double x, double y, double z, int[] nodes);
        void PutConstantMomentLoad(IdTitle load, string title, double x, double y, double z, int[] nodes);
        void PutDisplacementRotationNodalLoad(IdTitle load, string title, double ux, double uy, double uz, double rx, double ry, double rz, int[] nodes);
    }

    /// <summary>
    /// Id and title of a Simcenter object.
    /// </summary>
    public class IdTitle
    {
        public int Id { get; set; }
        public string Title { get; set; }
    }
}

namespace NxAPI.Enums
{
    /// <summary>
    /// Simcenter (Nastran) property cards.
    /// </summary>
    public enum NxPropertyType
    {
        PSolid,
        PlSolid,
        PShell,
        PShear,
        Laminate,
        SolidLaminate,
        PCompp,
        PlPlane,
        PPlane,
        PElas,
        PRod,
        PBar,
        PBarL,
        PBeamL,
        PBush,
        PBush1D,
        PMass,
        PDamp,
        PTube,
        PGap,
        PVisc,
        PWeld,
        PFast,
        PBeam
    }
}
