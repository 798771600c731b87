using ModelInterface;
using DALTEDOR.Collections.Collections;
using ModelInterface.ConnectionFinders.Braces;
using ModelInterface.ConnectionFinders.Chords;
using ModelInterface.ConnectionFinders.Connections;
using DALTEDOR.Collections.Collections.Entity;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace DALTEDOR.Model.ConnectionFinders.Connections
{
    /// <summary>
    /// Base class for the connection representation.
    /// </summary>
    public abstract class BaseConnection : EntityIdTitle, IBaseConnection
    {
        #region Properties

        /// <summary>
        /// Type of the connection.
        /// </summary>
        public virtual ConnectionType ConnectionType => ConnectionType.None;

        /// <summary>
        /// Ids of the joint nodes.
        /// </summary>
        public virtual HashSet<int> JointNodes { get; private set; }

        /// <summary>
        /// Ids of the elements of chords and braces involved in the connection.
        /// </summary>
        public virtual List<int> ElementIDs { get; private set; }

        /// <summary>
        /// IF true, this connection is present in the list of overlapping connections.
        /// </summary>
        public abstract bool IsConstantOverlappingSet { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Standard constructor.
        /// </summary>
        protected BaseConnection(int id) : base(id)
        {
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        protected BaseConnection(IEntityIdTitle source) : base(source.Id, source.Title, source.Description)
        {
        }

        /// <summary>
        /// Constructor that specifies id, title and description.
        /// </summary>
        /// <param name="id"> Id of the connection</param>
        /// <param name="title"> Title of the connection </param>
        /// <param name="description"> Description of the connection.</param>
        protected BaseConnection(int id, string title, string description = "") : base(id, title, description)
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Updates the identifiers of the connection elements: chord and braces.
        /// </summary>
        protected void UpdateConnectionElementsIds()
        {
            // Brace elements come first, then the chord elements; the order of first occurrence is
            // kept after duplicates are removed.
            List<int> connectElements = GetBraces().Select(t => t.ElementId).ToList();
            // GetChord returns null in this base class, so a subclass that calls this method must
            // override GetChord or a NullReferenceException follows.
            connectElements.AddRange(GetChord().ElementsIDs);
            // Remove duplicate elements
            ElementIDs = connectElements.Distinct().ToList();
        }

        /// <summary>
        /// Saves the basic joint.
        /// </summary>
        /// <param name="binaryWriter">Current BinaryWriter object.</param>
        /// <returns>The flag that indicates if th joint is correctly saved.</returns>
        public abstract bool Save(BinaryWriter binaryWriter);

        /// <summary>
        /// Loads the basic joint from the file.
        /// </summary>
        /// <param name="bReader">Current file writer object.</param>
        /// <param name="model">current working model.</param>
        /// <returns>The flag that indicates if th joint is correctly loaded.</returns>
        public abstract bool LoadData(BinaryReader bReader, IModel model);

        /// <summary>
        /// Returns the id, title and type of the connection.
        /// </summary>
        public override string ToString()
        {
            // IdTitle comes from the base entity and ConnectionType is the overridable value,
            // which is None unless a subclass sets it.
            return $"{IdTitle} - {ConnectionType}";
        }

        /// <summary>
        /// Gets braces that are upper-most on the chord.
        /// </summary>
        public abstract List<IBrace> GetUpperBraces();

        /// <summary>
        /// Clears the upper-most braces.
        /// </summary>
        public abstract void ClearUpperBraces();

        /// <summary>
        /// Gets braces that are down-most on the chord.
        /// </summary>
        public abstract List<IBrace> GetLowerBraces();

        /// <summary>
        /// Updates braces related to the connection.
        /// </summary>
        public abstract bool Update(IModel model);

        /// <summary>
        /// Returns all the braces that participate in the current connection.
        /// </summary>
        public abstract List<IBrace> GetBraces();

        /// <summary>
        /// Gets rotation angles of a connection.
        /// </summary>
        public abstract double[] GetRotationAngles();

        /// <summary>
        /// Gets center coordinates of the connection.
        /// </summary>
        public abstract double[] GetCenterCoord(IModel model);

        /// <summary>
        /// Returns true if the connection is overlapping on arch.
        /// </summary>
        public abstract bool GetIsConnectionOverlapping();

        /// <summary>
        /// Gets chord.
        /// </summary>
        public virtual IChord GetChord()
        {
            // Base implementation has no chord; subclasses with a chord override it.
            return null;
        }

        /// <summary>
        /// Returns true if the connection can be viewed as problematic connection.
        /// </summary>
        public abstract bool IsConnectionProblematic(IModel model, double chordMaximumAngle);

        public abstract void CalculateParameters(IModel model, bool calculateCan, double chordMaximumAngle);

        public abstract bool IsConnectionApplicable(IModel model);

        public abstract List<List<int>> GetBracesByPlanes(IModel model, double angleOnePlane, double maximumChordCurvationAngle);

        /// <summary>
        /// Returns true if the connection is a cross connection with equal parameters.
        /// </summary>
        public abstract bool IsCrossConnectionEqualParameters(IModel model, double chordMaximumAngle);

        /// <summary>
        /// Updates list of braces from the list of element ids.
        /// </summary>
        /// <param name="chordElementIds">Chord element ids.</param>
        /// <param name="braceElementIds">Brace element ids.</param>
        public abstract bool SetChordAndBraceElements(List<int> chordElementIds, List<int> braceElementIds);

        /// <summary>
        /// Sets <paramref name="elements"></paramref> as list of connection elements.
        /// </summary>
        /// <param name="elements">Elements of connection.</param>
        public abstract void SetConnectionElements(List<int> elements);

        /// <summary>
        /// Sets <paramref name="jointNodesIds"></paramref> as list of joint nodes.
        /// </summary>
        public abstract void SetJointNodes(List<int> jointNodesIds);

        /// <summary>
        /// Recalculates connection parameters.
        /// </summary>
        public abstract void RecalculateConnectionParameters(IModel model, IChord chord, List<int> bracesElementsIDs, double chordMaximumAngle);

        /// <summary>
        /// Updates braces axial parameters after joints optimizer run.
        /// </summary>
        public abstract void UpdateBracesTransformedChecks(List<IBrace> braces, List<double> axialForcesTransformed);

        #region Protected and internal methods

        /// <summary>
        /// Fills <paramref name="matrix"></paramref> with the <paramref name="v1"></paramref>,<paramref name="v2"></paramref>,<paramref name="v3"></paramref>.
        /// </summary>
        protected static void SetMatrixFromVectors(double[] v1, double[] v2, double[] v3, ref double[,] matrix)
        {
            // Each vector becomes one row, so the matrix maps global coordinates into the basis
            // v1, v2, v3. The matrix must be at least 3x3 and each vector must have at least three
            // items, or IndexOutOfRangeException is thrown.
            matrix[0, 0] = v1[0];
            matrix[0, 1] = v1[1];
            matrix[0, 2] = v1[2];
            matrix[1, 0] = v2[0];
            matrix[1, 1] = v2[1];
            matrix[1, 2] = v2[2];
            matrix[2, 0] = v3[0];
            matrix[2, 1] = v3[1];
            matrix[2, 2] = v3[2];
        }

        /// <summary>
        /// Transposes the <paramref name="inputMatrix"></paramref>.
        /// </summary>
        protected static double[,] TransposeMatrix(double[,] inputMatrix)
        {
            // Works for any rectangular matrix; an m x n input gives a new n x m array and the
            // input is not changed.
            int i;
            int rowsCount = inputMatrix.GetLength(0);
            int columnsCount = inputMatrix.GetLength(1);
            double[,] tpm = new double[columnsCount, rowsCount];
            for (i = 0; i <= rowsCount - 1; i++)
            {
                int j = 0;
                while (j <= columnsCount - 1)
                {
                    // Element (i, j) moves to (j, i); for an orthonormal basis matrix the
                    // transpose equals its inverse.
                    tpm[j, i] = inputMatrix[i, j];
                    j += 1;
                }
            }

            return tpm;
        }

        #endregion

        /// <summary>
        /// Clears types of braces (upper, lower) that were calculated automatically.
        /// </summary>
        public abstract void ClearBracesTypes();

        #endregion
    }
}
