/*
 * Declares the contracts for a structural model and its recognized connections. Contact regions
 * come from Ansys selections and have source and target ids. Connectors link a master region and a
 * slave region through shared contact properties that carry separate field lists for each solver.
 * A mapped model reports conflicts for plates, welds and beam members, alongside new finders. A
 * structural model exposes the underlying model and its recognition tools, and answers module
 * licence checks.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using DALTEDOR.Collections.Collections.Entity;
using ModelInterface.Beam_Member_Finders;
using ModelInterface.ConnectionFinders;
using ModelInterface.Unit_System;
using ModelInterface.Weld_Finder;

namespace ModelInterface.Model
{
    /// <summary>
    /// Display text comes from the Description attribute, not from the member name; for example,
    /// MeshNodes shows as Nodes and PathSpecific shows as Path (Specific).
    /// </summary>
    public enum AnsysSelectionInfoType
    {
        [Description("Unknown")]
        Unknown = 0,
        [Description("Nodes")]
        MeshNodes = 1,
        [Description("Elements")]
        MeshElements = 2,
        [Description("Path (Specific)")]
        PathSpecific = 3,
        [Description("Surface (Specific)")]
        SurfaceSpecific = 4,
        [Description("From Worksheet (Specific)")]
        WorksheetSpecific = 5,
        [Description("Element Faces")]
        MeshElementFaces = 6,
        [Description("Vertex")]
        Vertex = 7,
        [Description("Edge")]
        Edge = 8,
        [Description("Face")]
        Face = 9,
        [Description("Body")]
        Body = 10,
        [Description("Part")]
        Part = 11,
    }

    /// <summary>
    /// None carries the display text Unknown.
    /// </summary>
    public enum BeamMemberConflictIssue
    {
        [Description("Unknown")]
        None = 0,
        [Description("Submembers Count Changed")]
        SubmembersCountChanged = 1,
        [Description("Submembers Length Changed")]
        SubmembersLengthChanged = 2,
    }

    /// <summary>
    /// The values are 4, 7 and 8, with gaps between them, so they are fixed codes and not
    /// positions. Casting any other int gives a value that has no named member.
    /// </summary>
    public enum ConnectionOutputType
    {
        Curve = 4,
        Node = 7,
        Element = 8,
    }

    public enum ContactType
    {
        Contact = 0,
        Glued = 1,
    }

    public interface IAnsysContactRegion : IEntityIdTitle
    {
        /// <summary>
        /// The source side and the target side each have their own three id arrays and their own
        /// AnsysSelectionInfoType.
        /// </summary>
        IEnumerable<ITitleAndStringValue> PropertiesData { get; }
        int[] SourceElementIds { get; set; }
        int[] SourceIds { get; set; }
        int[] SourceNodeIds { get; set; }
        AnsysSelectionInfoType SourceType { get; set; }
        int[] TargetElementIds { get; set; }
        int[] TargetIds { get; set; }
        int[] TargetNodeIds { get; set; }
        AnsysSelectionInfoType TargetType { get; set; }
    }

    public interface IFemConnectionProperties : IEntityIdTitle
    {
        ContactType Type { get; set; }
        /// <summary>
        /// Each solver has its own list of title/value pairs, and ITitleValue keeps both the text
        /// form and a double form of the value.
        /// </summary>
        IEnumerable<ITitleValue> FieldsNxLinear { get; }
        IEnumerable<ITitleValue> FieldsAnsys { get; }
        IEnumerable<ITitleValue> FieldsNxNonlinear { get; }
        IEnumerable<ITitleValue> FieldsNxExplicit { get; }
        IEnumerable<ITitleValue> FieldsAbaqus { get; }
        IEnumerable<ITitleValue> FieldsMscNastran { get; }
        IEnumerable<ITitleValue> FieldsLsDyna { get; }
        IEnumerable<ITitleValue> FieldsNeiNastran { get; }
        IEnumerable<ITitleValue> FieldsMarc { get; }
        IEnumerable<ITitleValue> All { get; }
    }

    public interface IFemConnectionRegion : IEntityIdTitle
    {
        RegionType Type { get; set; }
        IList<string> FieldsNames { get; }
        /// <summary>
        /// GetFields takes a unit converter, so the field text can depend on the active unit
        /// system, unlike FieldsNames.
        /// </summary>
        IList<string> GetFields(IUnitConverterSystem unitSystem);
        int[] ElementIds { get; set; }
        int[] BorderNodeIds { get; set; }
        int[] AllNodeIds { get; set; }
        double[] BoundsBox { get; set; }
        MeshType MeshType { get; }
        ConnectionOutputType OutputType { get; set; }
    }

    public interface IFemConnector : IEntityIdTitle
    {
        IFemConnectionProperties ConnectionProperties { get; set; }
        IFemConnectionRegion MasterRegion { get; set; }
        IFemConnectionRegion SlaveRegion { get; set; }
        double[] BoundingBox { get; set; }
        double[] GetMinimumBounds();
    }

    public interface IGetCoordinateSystem
    {
        ICoordinateSystem CoordinateSystem { get; set; }
    }

    public interface IMappedModel : IDisposable
    {
        /// <summary>
        /// Each conflict is a triple: a list of items, the kind of issue, and a second list of
        /// items of the same type.
        /// </summary>
        List<Tuple<List<IPanelFinderPlate>, PlateConflictIssue, List<IPanelFinderPlate>>> ConflictPlates { get; }
        List<Tuple<List<IWeld>, WeldConflictIssue, List<IWeld>>> ConflictWelds { get; }
        List<Tuple<List<IBeamMember>, BeamMemberConflictIssue, List<IBeamMember>>> BeamMemberConflicts { get; }
        IBeamMemberFinderMultiple NewBeamMemberFinder { get; }
        IStiffenedPanelFinder NewPanelFinder { get; }
        IWeldFinder NewWeldFinder { get; }
        IConnectionFinder NewConnectionFinder { get; }
    }

    public interface IModuleLicensed
    {
        bool IsModuleLicensed(Common.Converter.LicenseModuleType module);
    }

    public interface IStructuralModel : IModuleLicensed
    {
        IModel Model { get; set; }
        IRecognitionTools RecognitionTools { get; }
    }

    public interface ITitleAndStringValue
    {
        string Title { get; }
        string Value { get; }
    }

    public interface ITitleValue
    {
        string Title { get; set; }
        string Value { get; set; }
        double ValueDouble { get; set; }
    }

    /// <summary>
    /// The issue enums start at 0 and carry their display text through Description.
    /// </summary>
    public enum PlateConflictIssue
    {
        [Description("Stiffener removed")]
        StiffenerNotExist = 0,
        [Description("New stiffener found")]
        StiffenerAdded = 1,
    }

    public enum RegionType
    {
        Contact = 0,
        Fluid = 1,
        Bolt = 2,
        Rotor = 3,
        NonstructuralMass = 4,
    }

    public enum WeldConflictIssue
    {
        [Description("Weld parts removed")]
        WeldPartsCountDecrease = 0,
        [Description("Weld parts added")]
        WeldPartsCountIncrease = 1,
    }
}
