/*
 * Defines result type codes, store categories, and the base interface that reports an id-titled
 * owner's category.
 */
using DALTEDOR.Collections.Collections.Entity;

namespace ModelInterface.Checks
{
    public enum CheckResultType
    {
        /// <summary>
        /// None is -1, so TwoD is 0 and later members count up by one, ending at
        /// RainflowCountingHotSpotStress as 20.
        /// </summary>
        None = -1,
        TwoD,
        ThreeD,
        FiveD,
        Beam,
        JointCheck,
        PlateBuckling,
        Property,
        Stress,
        Nodal,
        Weld,
        OneDTwoD,
        JointCheckEurocode3,
        Connection,
        FourD,
        WeldElementalNodal,
        FourDOneArray,
        RainflowCounting,
        MomentRatioPrincipalAxes,
        RainflowCountingWeldStress,
        RainflowCountingPrincipalStress,
        RainflowCountingHotSpotStress,
    }

    public enum StoreResultType
    {
        /// <summary>
        /// Same -1 base: Load is 0, Check 1, Tool 2, OptimizationTool 3.
        /// </summary>
        None = -1,
        Load,
        Check,
        Tool,
        OptimizationTool
    }

    public interface IResultStorable : IEntityIdTitle
    {
        StoreResultType StoreResultType { get; }
    }
}
