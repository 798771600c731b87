/*
 * Declares a panel member: its size, corner nodes and angles, element ids, direction, yield, and a
 * thickness that can be original or user-defined. Some members are plain settable state, while the
 * update, loading, free-edge and title methods take an IModel and read from it.
 */
using System.Collections.Generic;
using Common; 
using ModelInterface.Node;
using ModelInterface.Material;
using DALTEDOR.Collections.Collections.Entity;
using ModelInterface.Model;
using DALTEDOR.Entities.Items;

namespace ModelInterface
{
    public interface IPanelMember : IEntityIdTitle
    {
        float Length { get; set; }
        float Width { get; set; }
        List<int> CornerNodes { get;}  
        List<float> CornerAngles { get; }
        List<double> CornerNodesCoordinates { get; set; }
        List<INode> GetVertices();

        int[] ElementIDs { get; }
        float[] Direction { get; set; }
        string DirectionDescription { get; }
        bool IsRectangular { get; }
        bool AreDimensionsSet { get; }
        float C1 { get; set; }
        float C2 { get; set; }
        float Yield { get; set; }
        bool IsUserDefinedThickness { get; }
        float PsiX { get; set; }
        float PsiY { get; set; }
        string YieldDescription { get; }
        string ThicknessDescription { get; }
        /// <summary>
        /// The user-defined flag and the value arrive together, so one call sets both the source
        /// and the amount of thickness.
        /// </summary>
        void SetThickness(bool isUserDefined, float value);
        string UserTitle { get; set; }
        void CopyDimensions(IPanelMember sourceMember);
        void SetElementsIds(int[] ids);
        float GetThickness();
        void UpdateParameters(IModel model);
        /// <summary>
        /// Problems are reported through the ref counter, so one counter can be passed across many
        /// members to build a total.
        /// </summary>
        void UpdateElements(IModel model, ref int problematicPlatesCount);
        /// <summary>
        /// This receives the set of elements already in the model and reports its outcome as a
        /// bool.
        /// </summary>
        bool UpdateParametersForLoading(IModel model, EntitySet existingModelElements);
        double[] GetCenterCoord(IModel model);
        bool IsFreeEdge(IModel model);
        bool IsMissedElements(IModel model);
        void CorrectTitle(IModel model);
        IPanelBuckling ParentSection { get; set; }
        bool IsUserDefined { get; set; }
        float OriginalThickness { get; set; }
        float UserDefinedThickness { get; set; }
        bool IsSameMaterial { get; set; }
        bool IsSameProperty { get; set; }
    }
}
