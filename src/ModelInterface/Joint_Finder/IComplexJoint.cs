/*
 * Describes a joint at one node where several elements meet. It holds joint data for each element,
 * reports whether all elements share one joint type, builds text descriptions over all elements or
 * a chosen set, and refreshes itself from a model through Update.
 */
using System;
using System.Collections.Generic;

namespace ModelInterface.Joint_Finder
{
    public interface IComplexJoint : ICloneable, ISave, ISaveBase
    {
        int NodeId { get; set; }
        ModelInterface.Node.Location Location { get; set; }
        List<IJointData> Elements { get; }
        bool UserDefined { get; set; }
        int[] GetElementIds();
        bool IsSingleType();
        ElementJointType GetSingleType();
        string GetSingleTypeDescription();
        string GetSingleTypeOnElementsDescription(List<int> elemIDs, bool inScopes);
        string NodalDescription { get; }
        bool IsModified();
        ElementJointType GetElementType(int id);
        bool IsSingleTypeOnSelection(List<int> elemIDs);
        string GetTypeOnElementsDescription(List<int> elemIDs);
        void Update(IModel model);
        JointType GetJointTypeTopology();
    }
}
