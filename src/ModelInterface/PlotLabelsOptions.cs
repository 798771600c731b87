/*
 * Holds a plot's label settings: what to label, a value filter, a font size, and for each of the
 * X, Y and Z section directions whether sections are included and how many coordinates to use.
 * ToString builds a short description, and IsEqual compares every setting. SaveData and LoadData
 * write and read all fields, including the filter's four values, in one fixed order.
 * GetSectionsCoordinateAmount maps a section type to the matching coordinate count.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Common;
using Common.Enums;
using DALTEDOR.FEMInterface;
using SharedResources.Properties;

namespace ModelInterface
{
    public class PlotLabelsOptions
    {
        public PlotLabelType LabelType { get; set; }
        public LimitFilter LabelFilter { get; set; } = new LimitFilter();
        public FemFontSize FontSize { get; set; } = FemFontSize.Pt8;

        public bool IncludeSectionsX { get; set; }
        public bool IncludeSectionsY { get; set; }
        public bool IncludeSectionsZ { get; set; }

        /// <summary>
        /// Each count starts at 1, so a default instance asks for one coordinate in every
        /// direction.
        /// </summary>
        public int SectionXCoordinatesAmount { get; set; } = 1;
        public int SectionYCoordinatesAmount { get; set; } = 1;
        public int SectionZCoordinatesAmount { get; set; } = 1;

        public PlotLabelsOptions()
        {

        }
        /// <summary>
        /// The filter is kept by reference; Clone passes in a copy instead.
        /// </summary>
        public PlotLabelsOptions(PlotLabelType labelType, LimitFilter filter, FemFontSize fontSize, bool includeSectionsX, int sectionXCoordinatesAmount, bool includeSectionsY, int sectionYCoordinatesAmount, bool includeSectionsZ, int sectionZCoordinatesAmount)
        {
            LabelType = labelType;
            LabelFilter = filter;
            FontSize = fontSize;
            IncludeSectionsX = includeSectionsX;
            IncludeSectionsY = includeSectionsY;
            IncludeSectionsZ = includeSectionsZ;
            SectionXCoordinatesAmount = sectionXCoordinatesAmount;
            SectionYCoordinatesAmount = sectionYCoordinatesAmount;
            SectionZCoordinatesAmount = sectionZCoordinatesAmount;
        }
        public PlotLabelsOptions Clone()
        {
            return new PlotLabelsOptions(LabelType, LabelFilter.Clone(), FontSize, IncludeSectionsX, SectionXCoordinatesAmount, IncludeSectionsY, SectionYCoordinatesAmount, IncludeSectionsZ, SectionZCoordinatesAmount);
        }

        /// <summary>
        /// A label type with sections X and Z gives its description, then " - ", the sections
        /// resource text and "X Z". With no label type and no sections, the result is the resource
        /// text for none.
        /// </summary>
        public override string ToString()
        {
            StringBuilder b=new StringBuilder();
            if(LabelType!=PlotLabelType.None)
                b.Append(LabelType.GetDescription()??"");
            if (IncludeSectionsX || IncludeSectionsY || IncludeSectionsZ)
            {
                b.Append(" - " + Resources.Report_Sections + " ");
                if(IncludeSectionsX)
                    b.Append("X ");
                if (IncludeSectionsY)
                    b.Append("Y ");
                if (IncludeSectionsZ)
                    b.Append("Z");
            }
            if(b.Length==0)
                b.Append(Resources.PF_None);
            return b.ToString();
        }

        /// <summary>
        /// Reference equality returns early. Otherwise the filter is compared through
        /// LimitFilter.IsEqual, so LabelFilter must be non-null here.
        /// </summary>
        public bool IsEqual(PlotLabelsOptions options)
        {
            if (options == null)
                return false;
            if (Equals(options))
                return true;
            if (!LabelFilter.IsEqual(options.LabelFilter))
                return false;
            if (LabelType != options.LabelType)
                return false;
            if (FontSize != options.FontSize)
                return false;
            if (IncludeSectionsX != options.IncludeSectionsX)
                return false;
            if (IncludeSectionsY != options.IncludeSectionsY)
                return false;
            if (IncludeSectionsZ != options.IncludeSectionsZ)
                return false;
            if (SectionXCoordinatesAmount != options.SectionXCoordinatesAmount)
                return false;
            if (SectionYCoordinatesAmount != options.SectionYCoordinatesAmount)
                return false;
            if (SectionZCoordinatesAmount != options.SectionZCoordinatesAmount)
                return false;

            return true;
        }

        /// <summary>
        /// The filter is written field by field as absolute, minimum, maximum, then type, which is
        /// not its property order. LoadData must read in exactly this sequence.
        /// </summary>
        public void SaveData(System.IO.BinaryWriter bw)
        {
            bw.Write((int)LabelType);
            bw.Write(LabelFilter.Absolute);
            bw.Write(LabelFilter.Minimum);
            bw.Write(LabelFilter.Maximum);
            bw.Write((int)LabelFilter.Type);
            bw.Write((int)FontSize);
            bw.Write(IncludeSectionsX);
            bw.Write(IncludeSectionsY);
            bw.Write(IncludeSectionsZ);
            bw.Write(SectionXCoordinatesAmount);
            bw.Write(SectionYCoordinatesAmount);
            bw.Write(SectionZCoordinatesAmount);
        }

        /// <summary>
        /// Writes into the existing LabelFilter instead of creating a new one, so that object must
        /// already exist.
        /// </summary>
        public void LoadData(System.IO.BinaryReader br)
        {
            LabelType = (PlotLabelType)br.ReadInt32();
            LabelFilter.Absolute = br.ReadBoolean();
            LabelFilter.Minimum = br.ReadDouble();
            LabelFilter.Maximum = br.ReadDouble();
            LabelFilter.Type = (PlotLimit)br.ReadInt32();
            FontSize = (FemFontSize)br.ReadInt32();
            IncludeSectionsX = br.ReadBoolean();
            IncludeSectionsY = br.ReadBoolean();
            IncludeSectionsZ = br.ReadBoolean();
            SectionXCoordinatesAmount = br.ReadInt32();
            SectionYCoordinatesAmount = br.ReadInt32();
            SectionZCoordinatesAmount = br.ReadInt32();
        }

        /// <summary>
        /// Frame uses the X count, Longitudinal the Y count and Deck the Z count. None and Custom
        /// give 1, and any other value throws.
        /// </summary>
        public int GetSectionsCoordinateAmount(SectionType sectionType)
        {
            switch (sectionType)
            {
                case SectionType.None:
                    return 1;
                case SectionType.Frame:
                    return SectionXCoordinatesAmount;
                case SectionType.Longitudinal:
                    return SectionYCoordinatesAmount;
                case SectionType.Deck:
                    return SectionZCoordinatesAmount;
                case SectionType.Custom:
                    return 1;
                default:
                    throw new ArgumentOutOfRangeException(nameof(sectionType), sectionType, null);
            }
        }
    }
}
