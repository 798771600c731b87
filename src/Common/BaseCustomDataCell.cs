/*
 * Provides the shared styling of table cells (alignment, colour, boldness, four border widths and
 * rotation) and the static factories for the typed cells. Each CreateX method builds a typed cell
 * holding its value and, when given an existing cell, copies that cell's styling onto it through
 * EditBaseCell, so a column can switch value type and keep its look. CreateCell picks an empty
 * typed cell for a ResultColumnType. Clone and Edit form a copy pattern that derived cells
 * override: Clone makes a new cell of the same class, and Edit copies the fields into it.
 */
using System;
using System.Xml.Serialization;

namespace Common
{
    public class BaseCustomDataCell : ICloneable
    {
        public BaseCustomDataCell()
        {
            Color = System.Drawing.Color.FromName("0");
            // Every border starts at width 4, the same width that SetBorder in CustomDataTableRow
            // gives to sides it does not highlight.
            BorderTop = 4;
            BorderBottom = 4;
            BorderRight = 4;
            BorderLeft = 4;
            Align = ValueAlign.Right;
            RotateTransform = 0;
        }
        public static IntNumberCustomDataCell CreateInt(int value, ICustomDataCell sourceCell = null)
        {
            var result = new IntNumberCustomDataCell()
            {
                Value = value
            };

            EditBaseCell(result, sourceCell);

            return result;
        }

        public static TextCustomDataCell CreateString(string value, ICustomDataCell sourceCell = null)
        {
            var result = new TextCustomDataCell()
            {
                Value = value
            };

            EditBaseCell(result, sourceCell);

            return result;
        }

        public static RealNumberCustomDataCell CreateDouble(double value, ICustomDataCell sourceCell = null)
        {
            var result = new RealNumberCustomDataCell()
            {
                Value = value
            };

            EditBaseCell(result, sourceCell);

            return result;
        }

        /// <summary>
        /// Copies colour, alignment, the four borders and rotation from sourceCell; with a null
        /// sourceCell the new cell keeps its constructor defaults.
        /// </summary>
        private static void EditBaseCell(ICustomDataCell targetCell, ICustomDataCell sourceCell)
        {
            if (sourceCell != null)
            {
                targetCell.Color = sourceCell.Color;
                targetCell.Align = sourceCell.Align;
                targetCell.BorderTop = sourceCell.BorderTop;
                targetCell.BorderBottom = sourceCell.BorderBottom;
                targetCell.BorderRight = sourceCell.BorderRight;
                targetCell.BorderLeft = sourceCell.BorderLeft;
                targetCell.RotateTransform = sourceCell.RotateTransform;
            }
        }

        public static BitmapCustomDataCell CreateBitmap(System.Drawing.Bitmap value, ICustomDataCell sourceCell = null)
        {
            var result = new BitmapCustomDataCell()
            {
                Value = value
            };

            EditBaseCell(result, sourceCell);

            return result;
        }

        /// <summary>
        /// Returns an empty cell for the column type; only text cells are left-aligned, while
        /// numeric ones keep the Right default. Any other value, such as the -1 used by bitmap
        /// cells, throws.
        /// </summary>
        public static ICustomDataCell CreateCell(ResultColumnType type)
        {
            switch (type)
            {
                case ResultColumnType.RealNumber:
                    return new RealNumberCustomDataCell();
                case ResultColumnType.IntegerNumber:
                    return new IntNumberCustomDataCell();
                case ResultColumnType.Text:
                    return new TextCustomDataCell()
                    {
                        Align = ValueAlign.Left
                    };
                default:
                    throw new ArgumentOutOfRangeException(nameof(type), type, null);
            }
        }

        public ValueAlign Align { get; set; }

        public System.Drawing.Color Color { get; set; }

        public bool IsBold { get; set; }

        public int BorderTop { get; set; }

        public int BorderBottom { get; set; }


        public int BorderRight { get; set; }


        public int BorderLeft { get; set; }
        public double RotateTransform { get; set; }



        public virtual BaseCustomDataCell Clone()
        {
            BaseCustomDataCell clone = new BaseCustomDataCell();

            clone.Edit(this);

            return clone;
        }

        /// <summary>
        /// Copies every styling field from source, IsBold included; a null source changes nothing.
        /// Derived classes call this before copying their own values.
        /// </summary>
        public virtual void Edit(BaseCustomDataCell source)
        {
            if (source == null)
                return;

            Align = source.Align;
            Color = source.Color;
            IsBold = source.IsBold;
            BorderTop = source.BorderTop;
            BorderBottom = source.BorderBottom;
            BorderRight = source.BorderRight;
            BorderLeft = source.BorderLeft;
            RotateTransform = source.RotateTransform;
        }

        /// <summary>
        /// The ICloneable form routes to the virtual Clone, so it returns the derived type's copy.
        /// </summary>
        object ICloneable.Clone()
        {
            return this.Clone();
        }
    }
}
