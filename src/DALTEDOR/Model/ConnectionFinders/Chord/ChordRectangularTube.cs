/*
 * Reduces a rectangular hollow chord made of several elements to a single height, width and wall
 * thickness, each the minimum over all elements with a rectangular tube shape. CalculateParameters
 * fills these values, and Save and LoadData write and read them as three doubles after the base
 * data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Entity.Shapes;
using ModelInterface;
using ModelInterface.ConnectionFinders.Chords;
using ModelInterface.Elements;

namespace DALTEDOR.Model.ConnectionFinders.Chord;

public class ChordRectangularTube : BaseChord, IChordRectangularTube, ISize
{
    // ====================================================================================================
    // PROPERTIES
    // ====================================================================================================

    public double Height { get; set; }
    /// <summary>
    /// Set by CalculateParameters from the rounded property widths, like Height from the property
    /// heights, rather than from the tube shape.
    /// </summary>
    public double Width { get; set; }
    public double Thickness { get; set; }
    public override ChordElementType Type => ChordElementType.RHS;

    // ====================================================================================================
    // METHODS
    // ====================================================================================================

    #region Constructors

    public ChordRectangularTube()
    {
    }

    /// <summary>
    ///     Constructor.
    /// </summary>
    /// <param name="elements">Chord elements.</param>
    public ChordRectangularTube(List<IShapeElement> elements) : base(elements)
    {
    }

    #endregion

    #region Calculate Parameters

    /// <summary>
    ///     Calculate parameters.
    /// </summary>
    public override void CalculateParameters(IModel model)
    {
        // The end node ids are set to 0 before the base method recomputes them.
        ChordStartNodeId = 0;
        ChordEndNodeId = 0;

        // start and end node
        CalculateChordStartEndNodesId(model);

        var ts = new List<double>();
        var hs = new List<double>();
        var ws = new List<double>();
        // Each rectangular tube element adds its thinner wall and its property height and width,
        // rounded to six decimals, e.g. walls 8 and 10 give 8; other shapes are skipped.
        for (var i = 0; i <= Elements.Count - 1; i++)
        {
            var prop = Elements[i].Property;
            if (!(prop?.ShapeA is FemShapeRectangularTubeBase shape))
                continue;

            // The thinnest of the four walls is used.
            var t = Math.Round(Math.Min(shape.VerticalThickness, shape.HorizotalThickness), 6);
            ts.Add(t);
            hs.Add(Math.Round(prop.Height, 6));
            ws.Add(Math.Round(prop.Width, 6));
        }

        // With no rectangular tube elements the method returns early and the previous sizes stay.
        if (ts.Count == 0)
            return;
        if (hs.Count == 0)
            return;
        if (ws.Count == 0)
            return;

        // Minima are taken separately, so elements 300×200 and 250×250 give a chord 250 high and
        // 200 wide, a size no single element has.
        Height = hs.Min();
        Width = ws.Min();
        Thickness = ts.Min();
    }

    #endregion

    #region Get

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

    /// <summary>
    ///     Clone this.
    /// </summary>
    /// <returns>Clone of this.</returns>
    public override object Clone()
    {
        var clone = new ChordRectangularTube(Elements)
        {
            ChordStartNodeId = ChordStartNodeId,
            ChordEndNodeId = ChordEndNodeId,
            IsCustomParameters = IsCustomParameters,
            Height = Height,
            Width = Width,
            Thickness = Thickness
        };
        return clone;
    }

    /// <summary>
    ///     Save data of chord in binary file.
    /// </summary>
    /// <param name="binaryWriter">File.</param>
    public override bool Save(System.IO.BinaryWriter binaryWriter)
    {
        base.Save(binaryWriter);

        // The order Height, Width, Thickness is the file layout that LoadData reads back.
        binaryWriter.Write(Height);
        binaryWriter.Write(Width);
        binaryWriter.Write(Thickness);

        return true;
    }

    /// <summary>
    ///     Get description for this.
    /// </summary>
    public override string GetDescription()
    {
        // The thickness shown is the smallest wall thickness over all elements.
        return $"H = {Height}, W = {Width}, Min T = {Thickness}";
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
        Thickness = bReader.ReadDouble();

        return true;
    }
}
