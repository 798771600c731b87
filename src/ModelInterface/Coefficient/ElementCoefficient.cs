/*
 * Holds one hydrodynamic or wind coefficient that applies to the elements picked by a selection
 * rule, and turns groups of such coefficients into per-element values for plotting. The value of
 * each coefficient comes from its ValueType: a fixed Value, a default worked out from the
 * element's shape property, the shape's own area, or zero. When several coefficients cover the
 * same element, the one processed later in the array replaces the earlier one. For AreaWave
 * defaults, the Dh Y, Dh Z and marine growth maps are built first from the model's own
 * coefficients, then passed down into the per-coefficient calculation.
 */
using CommonInterfaces;
using Jobs.Enums;
using DALTEDOR.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using ModelInterface.Elements;
namespace ModelInterface.Coefficient
{
    public class ElementCoefficient : ISaveModelItem, ICloneable, IEditable
    {
        public ElementCoefficientType Type { get; set; }
        /// <summary>
        /// The setter checks the new value against the set allowed for the current Type and throws
        /// if it is not in it. Because of this, Type has to be assigned before ValueType whenever
        /// both change.
        /// </summary>
        public ElementCoefficientValueType ValueType
        {
            get { return _valueType; }
            set
            {
                if (GetAllowedElementCoefficientValueType().Contains(value))
                {
                    _valueType = value;
                }
                else
                {
                    throw new Exception($"{nameof(ValueType)} {value} not allowed for {nameof(Type)}:{Type}");
                }
            }
        }
        /// <summary>
        /// Compares type, value kind, value and selection. Value uses IsEqual rather than ==, and
        /// Title is not part of the comparison.
        /// </summary>
        public bool IsSame(ElementCoefficient source)
        {
            return Type == source.Type && ValueType == source.ValueType
                && Value.IsEqual(source.Value) && Selection.Equals(source.Selection);
        }

        #region Fields
        /// <summary>
        /// Starts as Value, which is in the allowed set of every coefficient type, so a new
        /// instance is valid whatever type it is given.
        /// </summary>
        private ElementCoefficientValueType _valueType = ElementCoefficientValueType.Value;
        #endregion Fields

        #region Constructors

        /// <summary>
        /// The coefficient starts with Value 1.0 and ValueType Value. Selection stays null until it
        /// is set, and Save, GetValuesByType and the map builders all dereference it.
        /// </summary>
        public ElementCoefficient(ElementCoefficientType type)
        {
            Type = type;
            Value = 1.0;
        }
        #endregion Constructors

        #region Properties

        public ISelectionRule Selection { get; set; }

        /// <summary>
        /// Coefficient value
        /// </summary>
        public double Value { get; set; }

        public string Title { get; set; }

        #endregion Properties

        #region Methods

        public HashSet<ElementCoefficientValueType> GetAllowedElementCoefficientValueType()
        {
            return GetAllowedElementCoefficientValueType(Type);
        }
        /// <summary>
        /// Gives the short display label for each coefficient type. Any type not listed here throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public static string GetElementCoefficientTypeName(ElementCoefficientType type)
        {
            switch (type)
            {
                case ElementCoefficientType.CwYWind:
                    return "Cw Y";
                case ElementCoefficientType.CwZWind:
                    return "Cw Z";
                case ElementCoefficientType.CdYWave:
                    return "Cd Y";
                case ElementCoefficientType.CdZWave:
                    return "Cd Z";
                case ElementCoefficientType.CmYWave:
                    return "Cm Y";
                case ElementCoefficientType.CmZWave:
                    return "Cm Z";
                case ElementCoefficientType.DhYWave:
                    return "Dh Y";
                case ElementCoefficientType.DhZWave:
                    return "Dh Z";
                case ElementCoefficientType.AreaWave:
                    return "Area";
                case ElementCoefficientType.MarineGrowthThickness:
                    return "Marine Growth Thickness";
                default:
                    throw new ArgumentOutOfRangeException(nameof(type), type, null);
            }
        }
        /// <summary>
        /// Builds a new set on every call. Cw and Cd and Cm types accept only Value. Dh types also
        /// accept Default. AreaWave accepts Value, Default and FromShape. MarineGrowthThickness
        /// accepts Value and None.
        /// </summary>
        public static HashSet<ElementCoefficientValueType> GetAllowedElementCoefficientValueType(
            ElementCoefficientType type)
        {
            switch (type)
            {
                case ElementCoefficientType.CwYWind:
                case ElementCoefficientType.CwZWind:
                case ElementCoefficientType.CdYWave:
                case ElementCoefficientType.CdZWave:
                case ElementCoefficientType.CmYWave:
                case ElementCoefficientType.CmZWave:
                    return new HashSet<ElementCoefficientValueType>(new[] { ElementCoefficientValueType.Value });
                case ElementCoefficientType.DhYWave:
                case ElementCoefficientType.DhZWave:
                    return new HashSet<ElementCoefficientValueType>(new[] { ElementCoefficientValueType.Value, ElementCoefficientValueType.Default });
                case ElementCoefficientType.AreaWave:
                    return new HashSet<ElementCoefficientValueType>(new[] { ElementCoefficientValueType.Value, ElementCoefficientValueType.Default, ElementCoefficientValueType.FromShape });
                case ElementCoefficientType.MarineGrowthThickness:
                    return new HashSet<ElementCoefficientValueType>(new[] { ElementCoefficientValueType.Value, ElementCoefficientValueType.None });
                default:
                    throw new ArgumentOutOfRangeException(nameof(type), type, null);
            }
        }

        public string GetElementCoefficienteTypeName()
        {
            return GetElementCoefficientTypeName(Type);
        }

        /// <summary>
        /// Keeps only the model's coefficients of the given type, then maps each selected element
        /// to the coefficient that covers it.
        /// </summary>
        public static Dictionary<int, ElementCoefficient> GetElementToCoefficientMap(IModel model,
            ElementCoefficientType type)
        {
            var coefficients = model.ElementsCoefficients.Where(c => c.Type == type).ToArray();
            return GetElementToCoefficientToMap(coefficients);
        }

        /// <summary>
        /// Goes through the coefficients in array order, so when two of them select the same
        /// element ID, the later one wins. For example, if coefficient A covers {1,2} and B covers
        /// {2,3}, the result is 1→A, 2→B, 3→B.
        /// </summary>
        public static Dictionary<int, ElementCoefficient> GetElementToCoefficientToMap(ElementCoefficient[] elementsCoefficients)
        {
            var elementsCoefficientsMap = new Dictionary<int, ElementCoefficient>();

            foreach (var c in elementsCoefficients)
            {
                var elementIds = c.Selection.GetEntitiesIDs(MeshType.Element);
                foreach (var elementId in elementIds)
                {
                    if (elementsCoefficientsMap.ContainsKey(elementId))
                    {
                        elementsCoefficientsMap[elementId] = c;
                    }
                    else
                    {
                        elementsCoefficientsMap.Add(elementId, c);
                    }
                }
            }
            return elementsCoefficientsMap;
        }

        /// <summary>
        /// Returns element ID to numeric value for the given coefficients, and a later coefficient
        /// overrides an earlier one on a shared element. The three helper maps stay empty for every
        /// type except AreaWave.
        /// </summary>
        public static Dictionary<int, double> GetPlotValuesByType(IModel model, ElementCoefficient[] currentCoefficients,
            ElementCoefficientType type)
        {
            var dicDhy = new Dictionary<int, double>();
            var dicDhz = new Dictionary<int, double>();
            var dicMgt = new Dictionary<int, double>();
            if (type == ElementCoefficientType.AreaWave)
            {
                // For AreaWave, this first resolves every Dh Y, Dh Z and marine growth coefficient
                // in the model into per-element values by calling itself. A Default area needs
                // these as inputs. The recursive calls are not AreaWave, so they do not recurse
                // again.
                dicDhy = GetPlotValuesByType(model, model.ElementsCoefficients.Where(coef => coef.Type == ElementCoefficientType.DhYWave).ToArray(), ElementCoefficientType.DhYWave);
                dicDhz = GetPlotValuesByType(model, model.ElementsCoefficients.Where(coef => coef.Type == ElementCoefficientType.DhZWave).ToArray(), ElementCoefficientType.DhZWave);
                dicMgt = GetPlotValuesByType(model, model.ElementsCoefficients.Where(coef => coef.Type == ElementCoefficientType.MarineGrowthThickness).ToArray(), ElementCoefficientType.MarineGrowthThickness);
            }
            var elementsValueMap = new Dictionary<int, double>();
            foreach (var coefficient in currentCoefficients)
            {
                // The two out arrays line up by index, so elementvalues[j] belongs to
                // elementIds[j].
                coefficient.GetValuesByType(model, out int[] elementIds, out double[] elementvalues, dicDhy, dicDhz, dicMgt);
                for (var j = 0; j < elementIds.Length; j++)
                {
                    var elementId = elementIds[j];
                    var value = elementvalues[j];
                    if (elementsValueMap.ContainsKey(elementId))
                    {
                        elementsValueMap[elementId] = value;
                    }
                    else
                    {
                        elementsValueMap.Add(elementId, value);
                    }
                }
            }

            return elementsValueMap;
        }

        /// <summary>
        /// Produces one value per selected element. ValueType Value repeats the constant. Default
        /// and FromShape calculate from shapes. Any other kind, such as None, gives zeros.
        /// </summary>
        private void GetValuesByType(
            IModel model,
            out int[] elementIds,
            out double[] elementvalues,
            Dictionary<int, double> dhy,
            Dictionary<int, double> dhz,
            Dictionary<int, double> mgt)
        {

            elementIds = Selection.Items();
            switch (ValueType)
            {
                case ElementCoefficientValueType.Value:
                    elementvalues = Enumerable.Repeat(Value, elementIds.Length).ToArray();
                    break;
                case ElementCoefficientValueType.Default:
                    elementvalues = GetDefaultValues(model, elementIds, dhy, dhz, mgt);
                    break;
                case ElementCoefficientValueType.FromShape:
                    elementvalues = GetFromShapeValues(model, elementIds);
                    break;
                default:
                    elementvalues = Enumerable.Repeat(0.0, elementIds.Length).ToArray();
                    break;
            }
        }

        /// <summary>
        /// Gets default coefficient values
        /// </summary>
        /// <returns>Array of default values. Size is the same as input ids size.</returns>
        private double[] GetDefaultValues(IModel model, int[] ids, Dictionary<int, double> dhy, Dictionary<int, double> dhz, Dictionary<int, double> mgt)
        {
            // Values are added in the order that GetEntities returns elements, and the caller
            // pairs them with the selection IDs by index. Elements that are not IShapeElement get
            // 0.
            var elements = model.Elements.GetEntities(ids);
            var values = new List<double>();
            switch (Type)
            {
                case ElementCoefficientType.DhYWave:
                    foreach (var element in elements)
                    {
                        if (!(element is IShapeElement ele))
                        {
                            values.Add(0);
                            continue;
                        }

                        values.Add(ele.Property.ShapeA.Ydistance);
                    }
                    return values.ToArray();
                case ElementCoefficientType.DhZWave:
                    foreach (var element in elements)
                    {
                        if (!(element is IShapeElement ele))
                        {
                            values.Add(0);
                            continue;
                        }

                        values.Add(ele.Property.ShapeA.Zdistance);
                    }
                    return values.ToArray();
                case ElementCoefficientType.AreaWave:
                    foreach (var element in elements)
                    {
                        if (!(element is IShapeElement ele))
                        {
                            values.Add(0);
                            continue;
                        }

                        // An element missing from a helper map counts as 0 for that input.
                        double mgtValue = mgt.ContainsKey(element.Id) ? mgt[element.Id] : 0;
                        double dhyValue = dhy.ContainsKey(element.Id) ? dhy[element.Id] : 0;
                        double dhzValue = dhz.ContainsKey(element.Id) ? dhz[element.Id] : 0;
                        // The effective diameter is the Dh Y, Dh Z diagonal plus marine growth on
                        // both sides, and the area is that of a circle with this diameter. For
                        // example, dhy 0.3, dhz 0.4 and mgt 0.05 give 0.5 + 0.1 = 0.6, so the area
                        // is π·0.36/4 ≈ 0.283.
                        double tempValue = Math.Sqrt(dhyValue * dhyValue + dhzValue * dhzValue) + 2 * mgtValue;
                        double area = Math.PI * tempValue * tempValue / 4;
                        values.Add(area);
                    }
                    return values.ToArray();
                default:
                    return Enumerable.Repeat(0.0, ids.Length).ToArray();
            }
        }

        /// <summary>
        /// Gets coefficient values from element shapes
        /// </summary>
        /// <returns>Array of shape values. Size is the same as input ids size.</returns>
        private double[] GetFromShapeValues(IModel model, int[] ids)
        {
            // Only AreaWave has a shape-based value, which is the area of ShapeA. Non-shape
            // elements get 0, and any other type gives zeros for every ID.
            var elements = model.Elements.GetEntities(ids);
            var values = new List<double>();
            switch (Type)
            {
                case ElementCoefficientType.AreaWave:
                    foreach (var element in elements)
                    {
                        if (!(element is IShapeElement ele))
                        {
                            values.Add(0);
                            continue;
                        }

                        var area = ele.Property.ShapeA.Area;
                        values.Add(area);
                    }
                    return values.ToArray();
                default:
                    return Enumerable.Repeat(0.0, ids.Length).ToArray();
            }
        }

        /// <summary>
        /// Instead of coefficient values, this plots a category code for each element. Each value
        /// kind allowed for the type gets the number 1, 2, 3, … in the order the allowed set
        /// enumerates them, and an element gets the code of the last coefficient that selects it.
        /// </summary>
        public static Dictionary<int, double> GetPlotValuesTypes(IModel model, ElementCoefficient[] currentCoefficients, ElementCoefficientType type)
        {
            //Get  all of the elemenCoefficientValueType  for each elementCoefficient
            List<ElementCoefficientValueType> valueTypeList = GetAllowedElementCoefficientValueType(type).ToList();
            Dictionary<ElementCoefficientValueType, double> valueTypeDic = new Dictionary<ElementCoefficientValueType, double>();
            for (int i = 0; i < valueTypeList.Count; i++)
            {
                ElementCoefficientValueType elementCoefficientValueType = valueTypeList[i];
                valueTypeDic.Add(elementCoefficientValueType, i + 1);
            }
            // General  element coefficient

            Dictionary<int, double> elementsValueMap = new Dictionary<int, double>();
            foreach (ElementCoefficient elementCoefficient in currentCoefficients)
            {
                //Filter the ElementType
                if (!valueTypeDic.ContainsKey(elementCoefficient.ValueType)) continue;
                int[] elementIds = elementCoefficient.Selection.Items();
                double value = valueTypeDic[elementCoefficient.ValueType];
                foreach (var elementId in elementIds)
                {
                    if (elementsValueMap.ContainsKey(elementId))
                    {
                        elementsValueMap[elementId] = value;
                    }
                    else
                    {
                        elementsValueMap.Add(elementId, value);
                    }
                }
            }
            return elementsValueMap;
        }
        #endregion Methods

        #region Interface Member Implementations

        /// <summary>
        /// Creates a copy of element coefficient object
        /// </summary>
        /// <returns>Copy of element coefficient object</returns>
        public object Clone()
        {
            // Builds a fresh instance and then copies every field through Edit, so Clone and Edit
            // share one copying path.
            var ret = new ElementCoefficient(Type);
            ret.Edit(this);
            return ret;
        }

        public void Edit(IEditable source)
        {
            var ec = source as ElementCoefficient;
            // The selection is copied through Selection.Clone() instead of sharing the source's
            // reference.
            Selection = ec?.Selection.Clone();
            Title = ec?.Title;
            Value = ec?.Value ?? 0;
            // Type is assigned before ValueType, so the ValueType setter checks against the
            // source's type and not against this instance's old one.
            Type = ec?.Type ?? ElementCoefficientType.CwYWind;
            ValueType = ec?.ValueType ?? ElementCoefficientValueType.Default;
        }

        public bool Save(BinaryWriter binaryWriter)
        {
            // The write order (Value, Title, Type, ValueType, Selection) has to match the read
            // order in LoadData exactly.
            binaryWriter.Write(Value);
            binaryWriter.Write(Title);
            binaryWriter.Write((int)Type);
            binaryWriter.Write((int)ValueType);
            Selection.Save(binaryWriter);
            return true;
        }

        public bool LoadData(BinaryReader binaryReader, IModel model)
        {
            Value = binaryReader.ReadDouble();
            Title = binaryReader.ReadString();
            // Type is read before ValueType, so the setter checks the loaded value kind against
            // the loaded type.
            Type = (ElementCoefficientType)binaryReader.ReadInt32();
            ValueType = (ElementCoefficientValueType)binaryReader.ReadInt32();
            ((ISaveModelItem)Selection).LoadData(binaryReader, model);
            return true;
        }
        #endregion Interface Member Implementations
    }
}
