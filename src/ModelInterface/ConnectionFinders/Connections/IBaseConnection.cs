using DALTEDOR.Collections.Collections.Entity;
using DALTEDOR.Model;
using System.Collections.Generic;

namespace ModelInterface.ConnectionFinders.Connections
{
    /// <summary>
    /// Represents a baseConnection.
    /// </summary>
    public interface IBaseConnection : IEntityIdTitle, ISaveModelItem
    {
        /// <summary>
        /// Gets the connection nodes.
        /// </summary>
        HashSet<int> JointNodes { get; }

        /// <summary>
        /// Ids of the elements in the connection.
        /// </summary>
        List<int> ElementIDs { get; }

        /// <summary>
        /// Gets or sets the connection type.
        /// </summary>
        ConnectionType ConnectionType { get; }

        /// <summary>
        /// Sets the connection parameters if theh are not set by the user:
        /// the brace angle, the overlapping value, the effective length.
        /// </summary>
        /// <param name="model"></param>
        void CalculateParameters(IModel model, bool calculateCan, double chordMaximumAngle);

        /// <summary>
        /// Does nothing. If the type of connection is "CombinedShape", checks
        /// if the connection could be "KT" in reality.
        /// </summary>
        bool IsConnectionApplicable(IModel model);

        /// <summary>
        /// Groups brace ids by plane; the two angles set the tolerance for one plane and for chord
        /// curvature.
        /// </summary>
        List<List<int>> GetBracesByPlanes(IModel model, double angleOnePlane, double maximumChordCurvationAngle);

        /// <summary>
        /// Returns a flag telling the result of rereading the connection from the model.
        /// </summary>
        bool Update(IModel model);

        /// <summary>
        /// chordMaximumAngle sets the greatest allowed bend of the chord.
        /// </summary>
        bool IsConnectionProblematic(IModel model, double chordMaximumAngle);

        bool GetIsConnectionOverlapping();

        /// <summary>
        /// Gets or sets if the set of overlapping calculations should be made
        /// for the constant overlappings.
        /// </summary>
        bool IsConstantOverlappingSet { get; set; }

        /// <summary>
        /// Rotation angles of the connection.
        /// </summary>
        double[] GetRotationAngles();

        /// <summary>
        /// Centre coordinates of the connection.
        /// </summary>
        double[] GetCenterCoord(IModel model);

        Chords.IChord GetChord();

        List<Braces.IBrace> GetBraces();

        /// <summary>
        /// Upper and lower braces are kept apart; GetBraces returns both.
        /// </summary>
        List<Braces.IBrace> GetUpperBraces();

        List<Braces.IBrace> GetLowerBraces();

        /// <summary>
        /// Clears the types set on the braces.
        /// </summary>
        void ClearBracesTypes();
    }
}
