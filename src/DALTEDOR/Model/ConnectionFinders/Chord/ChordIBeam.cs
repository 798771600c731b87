/*
 * Reduces an I-section chord made of several elements to one set of section sizes, taking each
 * size as the minimum over all elements with flanged shapes. CalculateParameters computes these
 * values, using the current IsRolled and RootRadius for the area through ConnectionCalculator,
 * while Save and LoadData write and read them in a fixed order after the base data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Entity.Shapes;
using ModelInterface;
using ModelInterface.ConnectionFinders.Chords;
using ModelInterface.Elements;

namespace DALTEDOR.Model.ConnectionFinders.Chord;

public class ChordIBeam : BaseChord, IChordIBeam, ISize
{
    /// <summary>
    /// Smallest section area among the elements, computed with the IsRolled and RootRadius values
    /// held when CalculateParameters runs.
    /// </summary>
    public double Area;
    public double YieldStress;
    /// <summary>
    /// Fillet size handed to ConnectionCalculator.GetIBeamArea; it has to be set before
    /// CalculateParameters for the area to include it.
    /// </summary>
    public double RootRadius;
    public bool IsRolled;

    // ====================================================================================================
    // PROPERTIES
    // ====================================================================================================

    public double WebHeight => Height - 2.0 * FlangeThickness;
    /// <summary>
    /// WebHeight subtracts two flange thicknesses from this value, e.g. 300 and 10.7 give 278.6.
    /// </summary>
    public double Height { get; set; }
    public double Width { get; set; }
    public double FlangeThickness { get; set; }
    public double WebThickness { get; set; }
    public override ChordElementType Type => ChordElementType.IBeam;

    // ====================================================================================================
    // METHODS
    // ====================================================================================================

    #region Constructors

    public ChordIBeam()
    {
    }

    /// <summary>
    ///     Constructor.
    /// </summary>
    /// <param name="elements">Chord elements.</param>
    public ChordIBeam(List<IShapeElement> elements) : base(elements)
    {
    }

    #endregion

    #region Parameters

    /// <summary>
    ///     Get height of chord.
    /// </summary>
    public override double GetHeight()
    {
        return Height;
    }

    /// <summary>
    ///     Get width of chord.
    /// </summary>
    public override double GetWidth()
    {
        return Width;
    }

    #endregion

    #region Calculate Parameters

    /// <summary>
    ///     Calculate parameters.
    /// </summary>
    public override void CalculateParameters(IModel model)
    {
        ChordStartNodeId = 0;
        ChordEndNodeId = 0;
        CalculateChordStartEndNodesId(model);

        var ts = new List<double>();
        var t2s = new List<double>();
        var hs = new List<double>();
        var ws = new List<double>();
        var ys = new List<double>();
        var areas = new List<double>();

        foreach (var element in Elements)
        {
            var prop = element.Property;
            if (!(prop?.ShapeA is IShapeFlange shapeFlange))
                continue;

            // Each flanged element contributes its web thickness, its thinner flange, its property
            // height, its material yield stress, its area and its narrower flange width, all but
            // the area rounded to six decimals; e.g. flanges 10 and 12 thick give 10.
            var tTop = Math.Round(shapeFlange.WebThickness, 6);
            var tBottom = Math.Round(Math.Min(shapeFlange.TopFlangeThickness, shapeFlange.BottomFlangeThickness), 6);

            ts.Add(tTop);
            t2s.Add(tBottom);
            hs.Add(Math.Round(prop.Height, 6));
            ys.Add(Math.Round(element.Material.YieldStress, 6));
            areas.Add(ConnectionCalculator.GetIBeamArea(element, IsRolled, RootRadius));

            var w1 = Math.Round(Math.Min(shapeFlange.TopFlangeWidth, shapeFlange.BottomFlangeWidth), 6);
            ws.Add(w1);
        }

        // All lists fill together, so if no element had a flanged shape the method stops here and
        // the previous sizes remain.
        if (ts.Count == 0) return;
        if (t2s.Count == 0) return;
        if (hs.Count == 0) return;
        if (ws.Count == 0) return;
        if (ys.Count == 0) return;
        if (areas.Count == 0) return;

        // Each minimum is taken separately, so Height, Width and the thicknesses may come from
        // different elements.
        Height = hs.Min();
        Width = ws.Min();
        YieldStress = ys.Min();
        WebThickness = ts.Min();
        Area = areas.Min();
        FlangeThickness = t2s.Min();
    }

    #endregion

    /// <summary>
    ///     Clone this.
    /// </summary>
    /// <returns>Clone of this.</returns>
    public override object Clone()
    {
        var clone = new ChordIBeam(Elements)
        {
            ChordStartNodeId = ChordStartNodeId,
            ChordEndNodeId = ChordEndNodeId,
            IsCustomParameters = IsCustomParameters,
            Height = Height,
            Width = Width,
            WebThickness = WebThickness,
            FlangeThickness = FlangeThickness,
            Area = Area,
            IsRolled = IsRolled,
            YieldStress = YieldStress,
            RootRadius = RootRadius
        };
        return clone;
    }

    /// <summary>
    ///     Get description for this.
    /// </summary>
    public override string GetDescription()
    {
        return $"H = {Height}, W = {Width}, Tw = {WebThickness}, Tf = {FlangeThickness}";
    }

    /// <summary>
    ///     Save data of chord to binary file.
    /// </summary>
    /// <param name="binaryWriter">File.</param>
    public override bool Save(System.IO.BinaryWriter binaryWriter)
    {
        base.Save(binaryWriter);

        // This write order is the file layout; LoadData reads the same fields in the same order,
        // including the boolean IsRolled between two doubles.
        binaryWriter.Write(Height);
        binaryWriter.Write(Width);
        binaryWriter.Write(FlangeThickness);
        binaryWriter.Write(WebThickness);
        binaryWriter.Write(RootRadius);
        binaryWriter.Write(YieldStress);
        binaryWriter.Write(IsRolled);
        binaryWriter.Write(Area);

        return true;
    }

    /// <summary>
    ///     Load data of chord from binary file.
    /// </summary>
    /// <param name="bReader">File.</param>
    /// <param name="model">Model.</param>
    public override bool LoadData(System.IO.BinaryReader bReader, IModel model)
    {
        base.LoadData(bReader, model);

        Height = bReader.ReadDouble();
        Width = bReader.ReadDouble();
        FlangeThickness = bReader.ReadDouble();
        WebThickness = bReader.ReadDouble();
        RootRadius = bReader.ReadDouble();
        YieldStress = bReader.ReadDouble();
        IsRolled = bReader.ReadBoolean();
        Area = bReader.ReadDouble();

        return true;
    }
}
