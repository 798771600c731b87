/*
 * Lists the plot modes accepted by IWeldFinder.PlotByType, each with Description display text. The
 * members take implicit values 0 to 17 in declaration order. None sits at 7, in the middle of the
 * list, so inserting or reordering members shifts every later number.
 */
using System.ComponentModel;

namespace ModelInterface.Weld_Finder
{
    public enum WeldFinderPlotType
    {
        [Description("Colors Only")]
        ColorsOnly,
        [Description("Colors and labels of ids")]
        ColorsAndLabelsOfIds,
        [Description("Colors and labels of lengths")]
        ColorsAndLabelsOfLengths,
        [Description("Colors and labels of throat thicknesses")]
        ColorsAndLabelsOfThicknesses,
        [Description("Weld parts")]
        WeldParts,
        [Description("Welded / non-welded parts")]
        WeldedNonWelded,
        [Description("Weld part types")]
        WeldTypes,
        /// <summary>
        /// Because None is 7 rather than 0, default(WeldFinderPlotType) is ColorsOnly, not None.
        /// </summary>
        [Description("None")]
        None,
        [Description("Weld types and labels Of values")]
        WeldTypesAndLabelsOfValues,
        [Description("Coordynate system")]
        CoordynateSystem,
        [Description("Weld part throat")]
        WeldPartThroat,
        [Description("Welded / non-welded and throat")]
        WeldedNonWeldedAndThroat,
        [Description("Welds in colors")]
        WeldsInColors,
        [Description("Reference point distance related to thickness")]
        ReferencePointDistanceRelatedToThickness,
        [Description("Mesh validity state")]
        MeshValidityState,
        [Description("Reference point in same elements")]
        ReferencePointInSameElements,
        [Description("Weld parts and reference points")]
        WeldPartsAndReferencePoints,
        [Description("Weld parts and reference points and throat")]
        WeldPartsAndReferencePointsAndThroat
    }
}
