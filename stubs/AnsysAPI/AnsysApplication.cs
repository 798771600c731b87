// Stand-in for the product's Ansys adapter (AnsysAPI), the adapter for a host this program never
// starts (its context is Femap's). Only the members DALTEDOR's code calls, so that the Ansys
// branches compile; those branches are unreached here. It uses DALTEDOR's own IFemApplication,
// so it compiles into the DALTEDOR assembly.
using System.Collections;
using System.Collections.Generic;
using DALTEDOR.Collections.Collections.Entity;
using DALTEDOR.FEMInterface;

namespace AnsysAPI
{
    /// <summary>
    /// The Ansys host as DALTEDOR's code reaches it through Context.FemApp.
    /// </summary>
    public interface AnsysApplication : IFemApplication
    {
        IEnumerable GetContactRegions();
        AnalysisOption GetAnalysisOption(int analysisId);
        ICollection<IEntityIdTitle> GetLoads(int analysisId);
        bool IsTreeNodeExist(int id);
        int CreatePressureLoad(int analysisId, string title);
        int CreateForceOnNodes(int analysisId, int id, string title, int[] nodes, ForceValues values);
        int CreateRemoteForce(int analysisId, int id, string title, int namedSelectionId, ForceValuesVector values);
        void PutDistributeLoad(int id, int[] elements, double[] forces, HashSet<int> steps);
        void PutPressureLoadSet(int id, int[] elements, double[] pressures, int[] faces, double[] direction, HashSet<int> steps, bool ignoreInDirection);
        void RemovePressureLoadData(int id);
        void ShowHideThickShellsAndBeams(bool showThickShells, bool showBeams);
    }

    /// <summary>
    /// Settings of an Ansys analysis that the loads read: its number of load steps.
    /// </summary>
    public class AnalysisOption
    {
        public int NumberOfSteps { get; set; }
    }

    /// <summary>
    /// Force components per load step.
    /// </summary>
    public class ForceValues
    {
        public double[] XValue { get; }
        public double[] YValue { get; }
        public double[] ZValue { get; }

        public ForceValues(int steps)
        {
            XValue = new double[steps];
            YValue = new double[steps];
            ZValue = new double[steps];
        }
    }

    /// <summary>
    /// Force magnitude per load step along one direction through one point.
    /// </summary>
    public class ForceValuesVector
    {
        public double[] Value { get; }
        public double[] Coord { get; set; }
        public double[] Direction { get; set; }

        public ForceValuesVector(int steps)
        {
            Value = new double[steps];
        }
    }
}

namespace AnsysBase
{
    /// <summary>
    /// Kind of an Ansys body.
    /// </summary>
    public enum AnsysBodyType
    {
        Unknown,
        Beam,
        Plane,
        Solid
    }
}
