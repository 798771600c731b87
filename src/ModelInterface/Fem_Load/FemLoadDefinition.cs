/*
 * Describes a single FEM load and renders it as display text: its kind, its numeric values, an
 * optional phase, its target (the full model or a list of entity IDs) and a coordinate system.
 * AppliedOn, Type and LoadValues turn the private fields into readable strings, and GetEntities
 * filters the ID list by mesh type. All state except Csys and CenterOfRotations is fixed at
 * construction. The value array and ID list are kept by reference, so their contents can still
 * change from outside.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using ModelInterface.Constraint;
using DALTEDOR.Collections.Collections.Entity;
using SharedResources.Properties;

namespace ModelInterface.Fem_Load
{
    public class FemLoadDefinition :EntityIdTitle, IFemLoadDefinition
    {
        /// <summary>
        /// The meaning of each slot depends on _type, and LoadValues reads up to four entries, so
        /// the required length varies by load kind.
        /// </summary>
        private readonly double[] _values;
        private readonly FemLoadType _type;
        private readonly FemLoadEntityType _appliedOn;
        /// <summary>
        /// Entity IDs the load applies to. They are not read when _appliedOn is FullModel, but
        /// otherwise the list must be non-null.
        /// </summary>
        private readonly List<int> _ids;

        /// <summary>
        /// Picks the wording by ID count: "Full Model", a single entity, a comma-separated list for
        /// fewer than ten IDs, or just a count from ten upwards.
        /// </summary>
        public string AppliedOn
        {
            get
            {
                if (_appliedOn == FemLoadEntityType.FullModel)
                    return "Full Model";

                if (_ids.Count == 1)
                {
                    // For a single ID such as 42, the result is "1 ", the lowercased description
                    // of _appliedOn, and " with ID=42".
                    return $"1 {_appliedOn.GetDescription().ToLower()} with ID={_ids.First()}";
                }

                // IDs {3, 7, 12} on nodes give "Nodes: 3, 7, 12", because the separator is skipped
                // after the last ID. Zero IDs also land here and give only the prefix, such as
                // "Nodes: ".
                if (_ids.Count < 10)
                {
                    var returnValue = "";
                    switch (_appliedOn)
                    {
                        case FemLoadEntityType.Point:
                            returnValue += "Points: ";
                            break;
                        case FemLoadEntityType.Curve:
                            returnValue += "Curves: ";
                            break;
                        case FemLoadEntityType.Surface:
                            returnValue += "Surfaces: ";
                            break;
                        case FemLoadEntityType.Node:
                            returnValue += "Nodes: ";
                            break;
                        case FemLoadEntityType.Element:
                            returnValue += "Elements: ";
                            break;
                        default:
                            // Any other entity kind returns an empty string rather than a partial
                            // prefix.
                            return "";
                    }
                    for (var x = 0; x < _ids.Count; x++)
                    {
                        returnValue += _ids[x].ToString() + (x != _ids.Count - 1 ? ", " : "");
                    }
                    return returnValue;
                }


                // With ten or more IDs only the count is shown, e.g. 25 elements give "25
                // elements". An unlisted kind falls back to "entities".
                switch (_appliedOn)
                {
                    case FemLoadEntityType.Point:
                        return $"{_ids.Count} points";
                    case FemLoadEntityType.Curve:
                        return $"{_ids.Count} curves";
                    case FemLoadEntityType.Surface:
                        return $"{_ids.Count} surfaces";
                    case FemLoadEntityType.Node:
                        return $"{_ids.Count} nodes";
                    case FemLoadEntityType.Element:
                        return $"{_ids.Count} elements";
                    default:
                        return $"{_ids.Count} entities";
                }
            }
        }

        public FemLoadEntityType FemloadAppliedType => _appliedOn;
        /// <summary>
        /// Returns the stored ID list itself, not a copy, only when a node load is asked for nodes
        /// or an element load is asked for elements. Every other pairing, such as a point load,
        /// gets a new empty list. Because &amp;&amp; binds tighter than ||, the condition reads as
        /// two separate pairs.
        /// </summary>
        public List<int> GetEntities(MeshType meshType)
        {
            if (_appliedOn == FemLoadEntityType.Node && meshType == MeshType.Node || _appliedOn == FemLoadEntityType.Element && meshType == MeshType.Element)
            {
                return _ids;
            }
            return new List<int>();
        }
        /// <summary>
        /// Starts as a zero-filled three-element array and is not touched by the constructor.
        /// </summary>
        public double[] CenterOfRotations { get; set; } = new double[3];

        /// <summary>
        /// Set only by the constructor. LoadValues appends it when IsNotZero(1e-10) reports it as
        /// non-zero.
        /// </summary>
        private double LoadPhase { get; }
        /// <summary>
        /// Maps the load kind to a localized label from Resources. None yields an empty string,
        /// Temperature and GeometryTemperature share one label, and any unlisted kind yields
        /// "Untitled".
        /// </summary>
        public string Type
        {
            get
            {
                switch (_type)
                {
                    case FemLoadType.None:
                        return "";
                    case FemLoadType.Acceleration:
                        return Resources.Femap_Acceleration;
                    case FemLoadType.RotationAcceleration:
                        return Resources.Femap_RotationalAcceleration;
                    case FemLoadType.Displacement:
                        return Resources.Displacement;
                    case FemLoadType.Force:
                        return Resources.Force;
                    case FemLoadType.Moment:
                        return Resources.Moment;
                    case FemLoadType.RotationVelocity:
                        return Resources.Femap_RotationalVelocity;
                    case FemLoadType.Velocity:
                        return Resources.Femap_Velocity;
                    case FemLoadType.RotationDisplacement:
                        return Resources.Femap_RotationDisplacement;
                    case FemLoadType.ElementalPressure:
                        return Resources.Load_ElementalPressure;
                    case FemLoadType.ElementalLineLoad:
                        return Resources.Load_ElementalLineLoad;
                    case FemLoadType.ForcePerArea:
                        return Resources.Load_ForcePerArea;
                    case FemLoadType.ForceAtNode:
                        return Resources.Load_ForceAtNode;
                    case FemLoadType.MomentPerArea:
                        return Resources.Load_MomentPerArea;
                    case FemLoadType.MomentAtNode:
                        return Resources.Load_MomentAtNode;
                    case FemLoadType.BodyRotationVelocity:
                        return Resources.Load_BodyRotationVelocity;
                    case FemLoadType.BodyTemperature:
                        return Resources.Load_BodyTemperature;
                    case FemLoadType.BodyRotatioAcceleration:
                        return Resources.Load_BodyRotatioAcceleration;
                    case FemLoadType.BodyAcceleration:
                        return Resources.Load_BodyAcceleration;
                    case FemLoadType.ForcePerLength:
                        return Resources.Load_ForcePerLength;
                    case FemLoadType.MomentPerLength:
                        return Resources.Load_MomentPerLength;
                    case FemLoadType.Temperature:
                    case FemLoadType.GeometryTemperature:
                        return Resources.Load_Temperature;
                    case FemLoadType.NodalPressure:
                        return Resources.Load_NodalPressure;
                    case FemLoadType.Bearing:
                        return Resources.Load_Bearing;
                    case FemLoadType.HeatFlux:
                        return Resources.Load_HeatFlux;
                    case FemLoadType.SteamQuality:
                        return Resources.Load_SteamQuality;
                    case FemLoadType.HeatGeneration:
                        return Resources.Load_HeatGeneration;
                    case FemLoadType.Scalar:
                        return Resources.Load_Scalar;
                    case FemLoadType.Radiation:
                        return Resources.Load_Radiation;
                    case FemLoadType.FanCurve:
                        return Resources.Load_FanCurve;
                    case FemLoadType.Humidity:
                        return Resources.Load_Humidity;
                    case FemLoadType.Convection:
                        return Resources.Load_Convection;
                    case FemLoadType.Periodic:
                        return Resources.Load_Periodic;
                    case FemLoadType.FluidHeight:
                        return Resources.Load_FluidHeight;
                    case FemLoadType.UnknownCondition:
                        return Resources.Load_UnknownCondition;
                    case FemLoadType.SlipCondition:
                        return Resources.Load_SlipCondition;
                    case FemLoadType.BoltPreload:
                        return Resources.Load_BoltPreload;
                    default:
                        return "Untitled";
                }
            }
        }
        /// <summary>
        /// Formats _values according to _type: vector-like kinds show three components, scalar
        /// kinds show one, and several kinds show named fields read from fixed slots.
        /// </summary>
        public string LoadValues
        {
            get
            {
                switch (_type)
                {
                    case FemLoadType.Acceleration:
                    case FemLoadType.RotationAcceleration:
                    case FemLoadType.Displacement:
                    case FemLoadType.Force:
                    case FemLoadType.Moment:
                    case FemLoadType.RotationVelocity:
                    case FemLoadType.Velocity:
                    case FemLoadType.RotationDisplacement:
                    case FemLoadType.ForcePerArea:
                    case FemLoadType.ForceAtNode:
                    case FemLoadType.MomentPerArea:
                    case FemLoadType.MomentAtNode:
                    case FemLoadType.BodyRotationVelocity:
                    case FemLoadType.BodyRotatioAcceleration:
                    case FemLoadType.BodyAcceleration:
                    case FemLoadType.ForcePerLength:
                    case FemLoadType.MomentPerLength:
                        // The null and empty guard catches only a zero-length array; a one- or
                        // two-element array still throws. For example, {1, 2, 3} with phase 0
                        // gives "(1; 2; 3)", and with phase 0.5 gives "(1; 2; 3) (phase = 0.5)".
                        return _values != null && _values.Length > 0
                            ? $"({_values[0]}; {_values[1]}; {_values[2]})" +
                              (LoadPhase.IsNotZero(1e-10) ? $" (phase = {LoadPhase})" : "")
                            : "";
                    case FemLoadType.Temperature:
                    case FemLoadType.HeatFlux:
                    case FemLoadType.HeatGeneration:
                    case FemLoadType.BoltPreload:
                        // These kinds index _values directly, with no null check.
                        return $"{_values[0]}";
                    case FemLoadType.GeometryTemperature:
                        // GeometryTemperature keeps its temperature in the third slot, not the
                        // first.
                        return $"{_values[2]}";
                    case FemLoadType.NodalPressure:
                        return LoadPhase.IsNotZero(1e-10) ? $"{_values[0]} phase = {LoadPhase}" : $"{_values[0]}";
                    case FemLoadType.ElementalPressure:
                        // The non-short-circuit | evaluates all three checks, so slots 1 to 3 must
                        // exist. If any of them is non-zero, all four coefficients are shown;
                        // otherwise only slot 0 is, so {5, 0, 0, 0} gives "5".
                        if (_values[1].IsNotZero(1e-10) | _values[2].IsNotZero(1e-10) | _values[3].IsNotZero(1e-10))
                        {
                            return $"C1={_values[0]} C2={_values[1]} C3={_values[2]} C4={_values[3]}" +
                                   (LoadPhase.IsNotZero(1e-10) ? $" (phase = {LoadPhase})" : "");
                        }
                        else
                        {
                            return LoadPhase.IsNotZero(1e-10) ? $"{_values[0]} (phase = {LoadPhase})" : $"{_values[0]}";
                        }
                    case FemLoadType.Bearing:
                        // Slot 0 is shown as the bearing value and slot 3 as its angle; slots 1
                        // and 2 are not displayed.
                        return $"{_values[0]}, angle = {_values[3]}" +
                               (LoadPhase.IsNotZero(1e-10) ? $" (phase = {LoadPhase})" : "");
                    case FemLoadType.ElementalLineLoad:
                        return $"EndA={_values[0]}, EndB={_values[1]}";
                    case FemLoadType.Convection:
                        return $"Coefficient={_values[0]}, Ambient Temperature={_values[2]}";
                    case FemLoadType.Radiation:
                        return $"Emissivity={_values[0]}, Absorptivity={_values[1]}, Temp={_values[2]}, Factor={_values[3]}";
                    case FemLoadType.SteamQuality:
                    case FemLoadType.Scalar:
                    case FemLoadType.FanCurve:
                    case FemLoadType.Humidity:
                    case FemLoadType.Periodic:
                    case FemLoadType.FluidHeight:
                    case FemLoadType.UnknownCondition:
                    case FemLoadType.SlipCondition:
                        // These kinds have no value text.
                        return "";
                    default:
                    {
                        // Fallback for unlisted kinds, including None. It shows three components
                        // like the vector case but never shows the phase.
                        return _values != null && _values.Length > 0 ? $"({_values[0]}; {_values[1]}; {_values[2]})" : "";
                    }
                }
            }
        }

        /// <summary>
        /// Exposes the internal array itself. The field is readonly, but its elements can still be
        /// changed through this reference.
        /// </summary>
        public double[] Values => _values;
        public List<int> Ids => _ids;
        public ICoordinateSystem Csys { get; set; }

        public FemLoadType FemLoadType => _type;

        /// <summary>
        /// Passes the ID, the title and an empty string to the base class, and keeps values and ids
        /// as given, without copying or validating them.
        /// </summary>
        public FemLoadDefinition(int id, string title, double[] values, double loadPhase, FemLoadType type, FemLoadEntityType appliedOn, List<int> ids, ICoordinateSystem csys) : base(id, title, "")
        {
            _values = values;
            _ids = ids;
            _type = type;
            _appliedOn = appliedOn;
            LoadPhase = loadPhase;
            Csys = csys;
        }
    }
}
