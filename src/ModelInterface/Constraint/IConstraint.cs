using ModelInterface.Entity_Comparer;
using DALTEDOR.Collections.Collections;
using DALTEDOR.Collections.Collections.Entity;
using System;
using System.Collections.Generic;

namespace ModelInterface.Constraint
{
    /// <summary>
    /// Represents a load boundary conditions.
    /// </summary>
    public interface IConstraint : IEntityIdTitle, ISave, IEntityComparer<IConstraint>
    {
        /// <summary>
        /// Node ids of all definitions.
        /// </summary>
        int[] GetNodesIds();

        /// <summary>
        /// Degrees of freedom for the nodes, read alongside GetNodesIds.
        /// </summary>
        int[] GetNodesDof();

        /// <summary>
        /// Gets or sets constraint type (type of constraint set <see cref="DaltedorConstraintType.Default"/>).
        /// </summary>
        DaltedorConstraintType Type { get; set; }

        /// <summary>
        /// Gets collection of selected entity (e.g. points).
        /// </summary>
        ICollectionIdTitle<ConstraintDefinition> Definitions { get; }

        /// <summary>
        /// Add selection.
        /// </summary>
        /// <param name="nodeIds"> </param>
        /// <param name="dof"> </param>
        void AddDefinition(IEnumerable<int> nodeIds, DegreeOfFreedom dof);

        /// <summary>
        /// Add selection.
        /// </summary>
        /// <param name="title"> </param>
        /// <param name="nodeIds"> </param>
        /// <param name="dof"> </param>
        void AddDefinition(string title, IEnumerable<int> nodeIds, DegreeOfFreedom dof);
        
        /// <summary>
        /// Adds many definitions at once.
        /// </summary>
        void AddDefinitions(IEnumerable<ConstraintDefinition> definitions);
    }

    /// <summary>
    /// Represents DALTEDOR current supported constraint type.
    /// </summary>
    public enum DaltedorConstraintType
    {
        /// <summary>
        /// Wrapper of API class: 'NXOpen::Assemblies::MultipointConstraintBuilder'.
        /// </summary>
        Default = 0,
        /// <summary>
        /// A set kept as a named set.
        /// </summary>
        NxSet,
    }
}
