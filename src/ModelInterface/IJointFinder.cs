/*
 * Declares a finder over a model's joints, held as an int-keyed dictionary of IComplexJoint. It
 * also has an angle tolerance, a selection rule, and flags for found and modified state.
 * FindAllJoints returns an int. Other members look up joints by node or element id, filter
 * elements and nodes by ElementJointType, and add, remove, retype, plot, import and clone joints.
 */
using System.Collections.Generic;
using ModelInterface.Joint_Finder;
using DALTEDOR.Collections.Collections.Entity;

namespace ModelInterface
{
    public interface IJointFinder: IAnsysTreeNodeAttributes
    {
        bool JointWereFound { get; set; }
        bool IsModified { get; set; }
        double AngleTolerance { get; set; }
        Dictionary<int, IComplexJoint> Joints { get; }
        ISelectionRule Selection { get; set; }

        bool UseConstraints { get; set; }

        int FindAllJoints();
        IComplexJoint GetJointByNodeId(int nodeId);
        bool IsElementFixed(int id, BeamMemberBreakOptions options);


        bool IsJointExist(int nodeId);
        int[] GetAllJointsNodes();
        IList<int> GetElementsIdsByJointType(ElementJointType type);
        IList<int> GetNodesIdsByJointType(ElementJointType type);

        /// <summary>
        /// Takes msg by ref, so the caller's string variable can be replaced.
        /// </summary>
        void Update(ref string msg);

        List<int> GetElementsIdsFromJoints(IEnumerable<IComplexJoint> joints);
        List<ElementJointType> GetTypesFromJoints(IEnumerable<IComplexJoint> joints);

        void PlotEntityIds(List<int> selectedElementsIds, IEnumerable<ElementJointType> selectedTypes, bool bringToFront);

        IComplexJoint FindJointByElementId(int elementId);

        void RemoveAll();

        /// <summary>
        /// Sits beside RemoveAll and Remove as a third removal path, distinguished by the modified
        /// state each IJointData carries.
        /// </summary>
        void RemoveExceptModified();
        void Remove(IEnumerable<IComplexJoint> selectedJoints);

        /// <summary>
        /// One overload takes a node id and a user-defined flag and returns a bool; the other takes
        /// an existing IComplexJoint and returns nothing.
        /// </summary>
        bool AddJoint(int nodeId, bool userDefined);
        void AddJoint(IComplexJoint joint);
        /// <summary>
        /// Takes element-id sets keyed by int, together with the one ElementJointType to apply to
        /// them.
        /// </summary>
        void SetType(Dictionary<int, HashSet<int>> selectedElements, ElementJointType type);
        List<int> GetOriginal2Dand3DJoints();
        void Import(IModel model);
        void Edit(IJointFinder jointFinder);

        void PlotJoints(List<int> selectedElementsIds, IEnumerable<ElementJointType> selectedJointTypes, bool showElementId, bool bringToFront);

        IJointFinder Clone();
        int[] GetRecognitionElementsIds();
    }
}
