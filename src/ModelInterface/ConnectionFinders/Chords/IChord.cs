using System;
using System.Collections.Generic;
using ModelInterface.Elements;
using DALTEDOR.Model;
using ModelInterface.ConnectionFinders.Braces;

namespace ModelInterface.ConnectionFinders.Chords
{
    /// <summary>
    /// Represents a chord.
    /// </summary>
    public interface IChord : ISaveModelItem, ICloneable
    {
        /// <summary>
        /// Gets or sets the chord start node id.
        /// </summary>
        int ChordStartNodeId { get; set; }

        /// <summary>
        /// Gets or sets the chord end node id.
        /// </summary>
        int ChordEndNodeId { get; set; }

        /// <summary>
        /// gets the chord elements.
        /// </summary>
        List<IShapeElement> Elements { get; }

        /// <summary>
        /// gets the chord elements ids.
        /// </summary>
        List<int> ElementsIDs { get; }

        /// <summary>
        /// gets or sets the if the properties such as wall thicknesses,
        /// diameter is specified by the user.
        /// </summary>
        bool IsCustomParameters { get; set; }

        /// <summary>
        /// Check if the chord has the nominal properties that are not supported by ISO19902 standard:
        /// cannot find a table with this values.
        /// </summary>
        bool IsConnectionProblematic();

        /// <summary>
        /// Calculates the connection parameters if not set by the user.
        /// </summary>
        /// <param name="model"></param>
        void CalculateParameters(IModel model);

        /// <summary>
        /// The nominal yield / min yield with which the table for the calculations will be acquired.
        /// This value is for the custom diameter and/or thickness calculations.
        /// </summary>
        double CustomFy { get; set; }

        /// <summary>
        /// Section kind of the chord elements.
        /// </summary>
        ChordElementType Type { get; }

        /// <summary>
        /// Marks a chord with a can, which has its own thickness.
        /// </summary>
        bool IsCan { get; set; }

        /// <summary>
        /// This height is equal to the height of the chord element.
        /// </summary>
        double GetHeight();

        /// <summary>
        /// This width is equal to the width of the chord element.
        /// </summary>
        double GetWidth();

        /// <summary>
        /// Tells whether the brace joint properties differ from this chord's.
        /// </summary>
        bool IsDifferentJointProperties(IModel model, IBrace brace);

        /// <summary>
        /// Replaces the chord elements with the given list.
        /// </summary>
        void UpdateChordElements(List<IShapeElement> elements);

        string GetDescription();
    }
}
