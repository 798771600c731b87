/*
 * Declares a boundary condition as two id-and-title collections, one of constraints and one of FEM
 * loads.
 */
using DALTEDOR.Collections.Collections;
using ModelInterface.Constraint;
using ModelInterface.Fem_Load;

namespace ModelInterface
{
    public interface IBoundaryCondition
    {
        ICollectionIdTitle<IConstraint> Constraints { get; } 
        ICollectionIdTitle<IFemLoad> FemapLoads {get;}
    }
}
