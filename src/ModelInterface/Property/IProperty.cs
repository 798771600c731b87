/*
 * Declares the section-property contracts for FEM elements. The base property has a type, an
 * optional material, and a field array with a name, result group, unit type and display value for
 * each index. It also answers stress-result and point-of-interest queries that depend on element
 * topology. Line, plate and shaped variants add section dimensions, plate thicknesses and fibres,
 * and end shapes for beams. FemPropertyType enumerates the property kinds with their display text.
 */
using System;
using System.ComponentModel;
using CommonInterfaces;
using DALTEDOR.Collections.Collections.Entity;
using ModelInterface.Entity_Comparer;
using ModelInterface.Material;
using ModelInterface.Shape;

namespace ModelInterface.Property
{
    /// <summary>
    /// None is -1, so it lies outside every valid kind. First and Last mark the range 0 to 29;
    /// First shares 0 with Beam and Last shares 29 with DofSpringToGround. These pairs are equal
    /// values, and turning one into text may give either name.
    /// </summary>
    public enum FemPropertyType
    {
        None = -1,
        [Description("Beam")]
        Beam = 0,
        [Description("Beam")]
        First = 0,
        [Description("Plate")]
        Plate = 1,
        [Description("Solid")]
        Solid = 2,
        [Description("Bar")]
        Bar = 3,
        [Description("Rod")]
        Rod = 4,
        [Description("Tube")]
        Tube = 5,
        [Description("Laminate")]
        Laminate = 6,
        [Description("Mass")]
        Mass = 7,
        [Description("Membrane")]
        Membrane = 8,
        [Description("Plane Strain")]
        PlaneStrain = 9,
        [Description("Shear")]
        ShearPanel = 10,
        [Description("Bending")]
        BendingOnly = 11,
        [Description("Rigid")]
        Rigid = 12,
        [Description("Curved Tube")]
        CurvedTube = 13,
        [Description("Curved Beam")]
        CurvedBeam = 14,
        [Description("Spring_Damper")]
        SpringDamper = 15,
        [Description("DOF Spring")]
        DofSpring = 16,
        [Description("GAP")]
        Gap = 17,
        [Description("Line Plot Only")]
        LinePlotOnly = 18,
        [Description("Axisymmetric")]
        Axisymmetric = 19,
        [Description("Axisymmetric Shell")]
        AxisymmetricShell = 20,
        [Description("Mass Matrix")]
        MassMatrix = 21,
        [Description("Plane Plot Only")]
        PlanePlotOnly = 22,
        [Description("Slide Line")]
        SlideLine = 23,
        [Description("Weld Fastener")]
        WeldFastener = 24,
        [Description("Stiffeness Matrix")]
        StiffenessMatrix = 25,
        [Description("Link")]
        Link = 26,
        [Description("Solid Laminate")]
        SolidLaminate = 27,
        /// <summary>
        /// SpringDamperToGround and DofSpringToGround carry no Description, so code that reads that
        /// attribute finds none for them.
        /// </summary>
        SpringDamperToGround = 28,
        DofSpringToGround = 29,
        [Description("Link")]
        Last = 29,
        /// <summary>
        /// Simcenter-only kinds, outside First..Last.
        /// </summary>
        CYBAR = 30,
        CREEP = 31,
    }

    public interface ILineProperty : IProperty
    {
        double Height { get; }
        double Width { get; }
        double Area { get; }
        double Perimetr { get; }
    }

    public interface INonStructuralMass
    {
        double NonStructuralMass { get; }
    }

    public interface IPlateProperty : IProperty, IThickness
    {
        double T2 { get; }
        double T3 { get; }
        double T4 { get; }
        double TopFiber { get; }
        double BottomFiber { get; }
    }

    public interface IProperty : IEntityIdTitle, ISave, ISaveBase, IEntityComparer<IProperty>, IGetElementsFromModel, IEditable, ICloneable
    {
        bool IsLineProperty { get; }
        FemPropertyType Type { get; }
        IMaterial Material { get; set; }
        int StressResultCount { get; }
        /// <summary>
        /// The point-of-interest count and existence checks take an ElementTopology, so their
        /// answers depend on the topology of the element that uses the property.
        /// </summary>
        int PointOfInterestCount(ElementTopology topology);
        int MaxPointOfInterest { get; }
        DaltedorElementTopology DaltedorTopology { get; }
        bool IsPointOfInterestExist(ElementTopology topology, int pointOfInterest);
        int ConvetStressDirectionToIndex(StressDirection direction);
        bool IsStressAvaible(StressDirection direction);
        StressDirection ConvertStressIndexToDirection(int index);
        int Color { get; set; }
        bool HasMaterial { get; }
        /// <summary>
        /// Fields is a flat array read by index; GetFieldName, GetFieldResultGroup,
        /// GetFieldUnitType, GetFieldValue and FieldCanBeSkipped each take an index into these
        /// fields, and FieldCount reports how many there are.
        /// </summary>
        double[] Fields { get; set; }
        string GetFieldName(int index);
        ResultGroup GetFieldResultGroup(int index);
        UnitsType GetFieldUnitType(int index);
        int FieldCount { get; }
        PropertyDimension Dimension { get; }
        bool FieldCanBeSkipped(int i);
        string GetFieldValue(int i);
    }

    /// <summary>
    /// Keeps end shapes A and B in three forms (current, original and mapped), with separate
    /// tapered flags for the current and mapped forms.
    /// </summary>
    public interface IShapedProperty : ILineProperty
    {
        IShape ShapeA { get; set; }
        IShape ShapeB { get; set; }
        IShape ShapeAOriginal { get; set; }
        IShape ShapeBOriginal { get; set; }
        IShape ShapeAMapped { get; set; }
        IShape ShapeBMapped { get; set; }
        bool Tapered { get; }
        bool TaperedMapped { get; }
        ShapeYOrientation OrientationDirection { get; }
        double YAxisSide { get; }
        double ZAxisSide { get; }
        double CtopMajor();
        double CbotMajor();
        double CtopMinor();
        double CbotMinor();
        MajorAxis GetVerticalAxis();
        float DoubleSymmetric();
    }
}
