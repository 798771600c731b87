/*
 * Holds what every brace in a connection shares: the member element, the angle to the chord
 * (current and original), three classification percentages, end-node data and the checked force.
 * Derived section types supply height and width and extend Clone, Save and LoadData, either
 * calling or replacing the versions here. BraceTypeDescription relies on the static helpers to
 * turn the percentage array into a label. Equality and hashing use only element id, end node id
 * and owner connection id, so two objects for the same brace at the same joint match even when
 * their geometry differs.
 */
using System;
using System.Globalization;
using System.IO;
using DALTEDOR.Collections.Collections.Entity;
using SharedResources.Properties;
using ModelInterface;
using ModelInterface.ConnectionFinders.Braces;
using ModelInterface.ConnectionFinders.Connections;
using ModelInterface.Elements;

namespace DALTEDOR.Model.ConnectionFinders.Brace
{
    /// <summary>
    /// Brace base class.
    /// </summary>
    /// <seealso cref="ISaveModelItem" />
    public abstract class BaseBrace : IBrace, ISaveModelItem, ISaveBase, ICloneable
    {
        #region Private Data
        private int _elementId;
        /// <summary>
        /// Labels indexed like BraceTypesPercentage: position 0 is K, 1 is TY, 2 is X.
        /// </summary>
        private static readonly string[] _braceTypesStrings = { "K", "TY", "X" };

        #endregion

        #region IBrace Implementation
        public abstract double GetHeight();
        public abstract double GetWidth();
        public double[] BraceTypesPercentage { get; set; }
        public string BraceTypeDescription => GetBraceTypeDescription(BraceTypesPercentage);


        /// <summary>
        /// Entries count as present when IsNotZero holds. One present entry returns its bare label,
        /// e.g. {0, 100, 0} gives "TY"; several give each label with its value rounded to two
        /// places, e.g. {40, 0, 60} gives "K (40%) X (60%) " with a trailing space; an all-zero
        /// array gives "Undefined".
        /// </summary>
        public static string GetBraceTypeDescription(double[] braceTypesPercentage)
        {
           
            if (IsSingleTypeByBraceTypesPercentage(braceTypesPercentage))
            {
                for (var i = 0; i <= braceTypesPercentage.Length - 1; i++)
                {
                    if (braceTypesPercentage[i].IsNotZero())
                    {
                        return _braceTypesStrings[i];
                    }
                }
               
            }
            else
            {
                var calcType = "";
                for (var i = 0; i <= braceTypesPercentage.Length - 1; i++)
                {
                    if (braceTypesPercentage[i].IsNotZero())
                    {
                        calcType = calcType + _braceTypesStrings[i] + " (" + Math.Round(braceTypesPercentage[i], 2) + "%) ";
                    }
                }

                if (calcType.Length == 0) calcType += "Undefined";
                return calcType;
            }

            return "Undefined";
        }


        public IBaseConnection OwnerConnection { get; set; }

        public virtual string GetDescription()
        {
           return "";
        }

        private bool IsSingleType => IsSingleTypeByBraceTypesPercentage(BraceTypesPercentage);

        /// <summary>
        /// Counts entries that pass IsNotZero and reports whether exactly one does; an all-zero
        /// array is not single.
        /// </summary>
        private static bool IsSingleTypeByBraceTypesPercentage(double[] braceTypesPercentage)
        {
            var n = 0;
            for (var i = 0; i <= braceTypesPercentage.Length - 1; i++)
            {
                if (braceTypesPercentage[i].IsNotZero())
                {
                    n++;
                }
            }

            return n == 1;
        }

        public int EndNodeId { get; set; }
        public double[] EndNodeOffset { get; set; }

        public double TransformedForceToCheck { get; set; }

        /// <summary>
        /// The attached element's id wins; the stored value is used only while Element is null,
        /// e.g. after LoadData could not resolve the id.
        /// </summary>
        public int ElementId
        {
            get { return Element?.Id ?? _elementId; }
            set { _elementId = value; }
        }

        /// <summary>
        /// Gets or sets the element.
        /// </summary>
        /// <value>
        /// The element.
        /// </value>
        public IShapeElement Element { get; set; }

        /// <summary>
        /// Gets or sets the angle between brace and chord.
        /// </summary>
        /// <value>
        /// The angle.
        /// </value>
        public double BraceAngle { get; set; }

        /// <summary>
        /// Gets the brace angle in radians.
        /// </summary>
        /// <value>
        /// The brace angle in radians.
        /// </value>
        public double BraceAngleInRadians { get { return BraceAngle * Math.PI / 180.0d; } }

        /// <summary>
        /// Gets or sets the original angle between brace and chord.
        /// </summary>
        /// <value>
        /// The angle.
        /// </value>
        public double BraceAngleOriginal { get; set; }

        /// <summary>
        /// Gets the brace angle in radians. Based on original brace angle (No the one used for calculations).
        /// </summary>
        /// <value>
        /// The brace angle in radians.
        /// </value>
        public double BraceAngleOriginalInRadians { get { return BraceAngleOriginal * Math.PI / 180.0d; } }

        #endregion

        /// <summary>
        /// Gets the brace angle description.
        /// </summary>
        /// <value>
        /// The angle description.
        /// </value>
        public string BraceAngleDescription
        {
            get
            {
                // Convert.ToInt32 rounds to the nearest integer, so the angle is kept to six
                // decimals, e.g. 45.1234567 becomes 45123456.7, then 45123457, then "45.123457";
                // angles whose scaled value exceeds the Int32 range throw OverflowException.
                return (Convert.ToInt32(BraceAngle * 1000000) / 1000000.0).ToString(CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Derived classes override this with their section kind; the base reports None, which
        /// Brace.Create rejects.
        /// </summary>
        public virtual BraceElementType Type => BraceElementType.None;

        #region CTor

        protected BaseBrace(IShapeElement element, double angle, IBaseConnection ownerConnection)
        {
            BraceTypesPercentage = new double[3];
            Element = element;
            // A null element leaves the stored id at 0, which the getter then returns.
            ElementId = element != null ? element.Id : 0;

            BraceAngle = angle;
            // The original angle starts equal to the given angle, so the input value stays
            // available after BraceAngle changes.
            BraceAngleOriginal = angle;
            OwnerConnection = ownerConnection;
        }
        protected BaseBrace() 
        {
            BraceTypesPercentage = new double[3];
        }
        #endregion

        public virtual object Clone()
        {
            // The non-public parameterless constructor of the runtime type runs, so the clone
            // starts with its own zero percentage array to copy into.
            var clone = (BaseBrace)Activator.CreateInstance(GetType(), true);
            // The element is shared by reference; only the arrays are copied.
            clone.Element = Element;
            clone.ElementId = ElementId;
            clone.TransformedForceToCheck = TransformedForceToCheck;
            clone.EndNodeId = EndNodeId;
            clone.BraceAngleOriginal = BraceAngleOriginal;
            for (var i = 0; i <= BraceTypesPercentage.Length - 1; i++)
            {
                clone.BraceTypesPercentage[i] = BraceTypesPercentage[i];
            }

            if (EndNodeOffset == null) return clone;
            {
                clone.EndNodeOffset = new double[EndNodeOffset.Length];
                for (var i = 0; i <= EndNodeOffset.Length - 1; i++)
                    clone.EndNodeOffset[i] = EndNodeOffset[i];
                return clone;
            }
        }

        /// <summary>
        /// Layout: element id, angle, one double per percentage entry, original angle, force, end
        /// node id, then a flag and, when true, the offset count and values. Element must be set,
        /// since its Id is written rather than ElementId.
        /// </summary>
        public virtual bool Save(BinaryWriter binaryWriter)
        {
            binaryWriter.Write(Element.Id);
            binaryWriter.Write(BraceAngle);
            for (var i = 0; i <= BraceTypesPercentage.Length - 1; i++)
            {
                binaryWriter.Write(BraceTypesPercentage[i]);
            }

            binaryWriter.Write(BraceAngleOriginal);
            binaryWriter.Write(TransformedForceToCheck);
            binaryWriter.Write(EndNodeId);
            if (EndNodeOffset == null)
            {
                binaryWriter.Write(false);
            }
            else
            {
                binaryWriter.Write(true);
                binaryWriter.Write(EndNodeOffset.Length);
                for (var i = 0; i <= EndNodeOffset.Length - 1; i++)
                    binaryWriter.Write(EndNodeOffset[i]);
            }

            return true;
        }

        /// <summary>
        /// Reads the Save layout back in the same order.
        /// </summary>
        public virtual bool LoadData(BinaryReader bReader, IModel model)
        {
            ElementId = bReader.ReadInt32();
            // Null when the id is missing from the model or the element is not an IShapeElement;
            // ElementId still holds the id just read.
            Element = model.Elements.GetById(ElementId) as IShapeElement;
            BraceAngle = bReader.ReadDouble();
            // Reads one value per classification from zero through Cross, which must match the
            // entry count Save wrote from the array length.
            for (BraceClassificationType i = 0; i <= BraceClassificationType.Cross; i++)
            {
                BraceTypesPercentage[(int)i] = bReader.ReadDouble();
            }
            BraceAngleOriginal = bReader.ReadDouble();
            TransformedForceToCheck = bReader.ReadDouble();
            EndNodeId = bReader.ReadInt32();
            // The flag tells whether an offset array follows; when false, EndNodeOffset keeps its
            // current value.
            var isPlate = bReader.ReadBoolean();
            if (isPlate)
            {
                var count = bReader.ReadInt32();
                EndNodeOffset = new double[count];
                for (var i = 0; i < EndNodeOffset.Length; i++)
                {
                    EndNodeOffset[i] = bReader.ReadDouble();
                }
            }

            return true;
        }

        public override bool Equals(object obj)
        {
            var otherBrace = obj as BaseBrace;
            if (otherBrace == null) return false;
            // Null owner connections on both sides compare as equal here.
            return ElementId == otherBrace.ElementId && EndNodeId == otherBrace.EndNodeId && OwnerConnection?.Id == otherBrace.OwnerConnection?.Id;
        }

        public override int GetHashCode()
        {
            // Joins the three ids as text, e.g. connection 3, element 12 and node 5 give "3125";
            // equal braces build the same text, and a missing connection counts as 0.
            return $"{OwnerConnection?.Id ?? 0}{ElementId}{EndNodeId}".GetHashCode();
        }

        public override string ToString()
        {
            return $"Brace (#{ElementId})";
        }
    }
}
