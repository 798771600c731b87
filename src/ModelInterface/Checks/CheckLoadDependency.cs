/*
 * Lists the ways a check can depend on loads, each member carrying display text through
 * DescriptionAttribute.
 */
using System.ComponentModel;

namespace ModelInterface.Checks
{
    public enum CheckLoadDependency
    {
        /// <summary>
        /// NoneDependency is -1, so the implicit values start after it: IndividualLoadDependency is
        /// 0 and AllLoadsWithFatigueGroups is 6.
        /// </summary>
        [Description("None")]
        NoneDependency = -1,
        [Description("Individual Load Dependency")]
        IndividualLoadDependency,
        [Description("Load Set Dependency")]
        LoadSetDependency,
        [Description("Load Group Dependency")]
        LoadGroupDependency,
        [Description("Load Simple Dependency")]
        LoadSimpleDependency,
        [Description("All Loads Dependency")]
        AllLoadsDependency,
        [Description("Fatigue Group Dependency")]
        FatigueGroupDependency,
        [Description("All Loads With Fatigue Groups")]
        AllLoadsWithFatigueGroups
    }
}
