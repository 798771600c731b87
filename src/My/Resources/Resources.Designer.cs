using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Resources;
using System.Runtime.CompilerServices;

namespace My.Resources
{
    [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [DebuggerNonUserCode]
    [CompilerGenerated]
    internal class Resources
    {
        private static ResourceManager resourceMan;

        private static CultureInfo resourceCulture;

        internal Resources()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    resourceMan = new ResourceManager("DALTEDOR.Model.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        internal static Bitmap _next
        {
            get
            {
                object obj = ResourceManager.GetObject("_next", resourceCulture);
                return (Bitmap)obj;
            }
        }

        internal static Bitmap _Select
        {
            get
            {
                object obj = ResourceManager.GetObject("_Select", resourceCulture);
                return (Bitmap)obj;
            }
        }

        internal static string AltitudeRangeError => ResourceManager.GetString("AltitudeRangeError", resourceCulture);

        internal static Bitmap bad_points_only
        {
            get
            {
                object obj = ResourceManager.GetObject("bad_points_only", resourceCulture);
                return (Bitmap)obj;
            }
        }

        internal static string BuoyancyAdd => ResourceManager.GetString("BuoyancyAdd", resourceCulture);

        internal static string BuoyancyEdit => ResourceManager.GetString("BuoyancyEdit", resourceCulture);

        internal static Bitmap clear_selection
        {
            get
            {
                object obj = ResourceManager.GetObject("clear_selection", resourceCulture);
                return (Bitmap)obj;
            }
        }

        internal static Bitmap collapse
        {
            get
            {
                object obj = ResourceManager.GetObject("collapse", resourceCulture);
                return (Bitmap)obj;
            }
        }

        internal static Bitmap ComponentAdd
        {
            get
            {
                object obj = ResourceManager.GetObject("ComponentAdd", resourceCulture);
                return (Bitmap)obj;
            }
        }

        internal static Bitmap ComponentExport
        {
            get
            {
                object obj = ResourceManager.GetObject("ComponentExport", resourceCulture);
                return (Bitmap)obj;
            }
        }

        internal static Bitmap ComponentFromGroup
        {
            get
            {
                object obj = ResourceManager.GetObject("ComponentFromGroup", resourceCulture);
                return (Bitmap)obj;
            }
        }

        internal static Bitmap ComponentImport
        {
            get
            {
                object obj = ResourceManager.GetObject("ComponentImport", resourceCulture);
                return (Bitmap)obj;
            }
        }

        internal static Bitmap ComponentList
        {
            get
            {
                object obj = ResourceManager.GetObject("ComponentList", resourceCulture);
                return (Bitmap)obj;
            }
        }

        internal static Bitmap ComponentRemove
        {
            get
            {
                object obj = ResourceManager.GetObject("ComponentRemove", resourceCulture);
                return (Bitmap)obj;
            }
        }

        internal static Bitmap Components
        {
            get
            {
                object obj = ResourceManager.GetObject("Components", resourceCulture);
                return (Bitmap)obj;
            }
        }

        internal static Bitmap ComponentToGroup
        {
            get
            {
                object obj = ResourceManager.GetObject("ComponentToGroup", resourceCulture);
                return (Bitmap)obj;
            }
        }

        internal static Bitmap ComponentUpdate
        {
            get
            {
                object obj = ResourceManager.GetObject("ComponentUpdate", resourceCulture);
                return (Bitmap)obj;
            }
        }

        internal static Bitmap copy16x16
        {
            get
            {
                object obj = ResourceManager.GetObject("copy16x16", resourceCulture);
                return (Bitmap)obj;
            }
        }

        internal static Bitmap delete_16x16
        {
            get
            {
                object obj = ResourceManager.GetObject("delete_16x16", resourceCulture);
                return (Bitmap)obj;
            }
        }

        internal static Bitmap details1
        {
            get
            {
                object obj = ResourceManager.GetObject("details1", resourceCulture);
                return (Bitmap)obj;
            }
        }

        internal static Bitmap dimensions_16x16
        {
            get
            {
                object obj = ResourceManager.GetObject("dimensions-16x16", resourceCulture);
                return (Bitmap)obj;
            }
        }

        internal static Bitmap down
        {
            get
            {
                object obj = ResourceManager.GetObject("down", resourceCulture);
                return (Bitmap)obj;
            }
        }

        internal static string EarthquakeAdd => ResourceManager.GetString("EarthquakeAdd", resourceCulture);

        internal static string EarthquakeEdit => ResourceManager.GetString("EarthquakeEdit", resourceCulture);

        internal static string EmptyTextBox => ResourceManager.GetString("EmptyTextBox", resourceCulture);

        internal static string ErrorTitle => ResourceManager.GetString("ErrorTitle", resourceCulture);

        internal static Bitmap expand
        {
            get
            {
                object obj = ResourceManager.GetObject("expand", resourceCulture);
                return (Bitmap)obj;
            }
        }

        internal static Bitmap ExportToGroup
        {
            get
            {
                object obj = ResourceManager.GetObject("ExportToGroup", resourceCulture);
                return (Bitmap)obj;
            }
        }

        internal static Bitmap favourite_icon
        {
            get
            {
                object obj = ResourceManager.GetObject("favourite_icon", resourceCulture);
                return (Bitmap)obj;
            }
        }

        internal static string FunctionsAndProperties => ResourceManager.GetString("FunctionsAndProperties", resourceCulture);

        internal static string GroupItemCountError => ResourceManager.GetString("GroupItemCountError", resourceCulture);

        internal static Bitmap icon_excel
        {
            get
            {
                object obj = ResourceManager.GetObject("icon_excel", resourceCulture);
                return (Bitmap)obj;
            }
        }

        internal static Bitmap icon_preview
        {
            get
            {
                object obj = ResourceManager.GetObject("icon_preview", resourceCulture);
                return (Bitmap)obj;
            }
        }

        internal static string IncorectPropertyPlotParameters => ResourceManager.GetString("IncorectPropertyPlotParameters", resourceCulture);

        internal static string InvalidNumberFormat => ResourceManager.GetString("InvalidNumberFormat", resourceCulture);

        internal static Bitmap LightOff
        {
            get
            {
                object obj = ResourceManager.GetObject("LightOff", resourceCulture);
                return (Bitmap)obj;
            }
        }

        internal static Bitmap LightOn
        {
            get
            {
                object obj = ResourceManager.GetObject("LightOn", resourceCulture);
                return (Bitmap)obj;
            }
        }

        internal static string LoadSetCreateError => ResourceManager.GetString("LoadSetCreateError", resourceCulture);

        internal static Icon Logo32x32
        {
            get
            {
                object obj = ResourceManager.GetObject("Logo32x32", resourceCulture);
                return (Icon)obj;
            }
        }

        internal static Bitmap Logo4Report
        {
            get
            {
                object obj = ResourceManager.GetObject("Logo4Report", resourceCulture);
                return (Bitmap)obj;
            }
        }

        internal static string ModelDataFuncs => ResourceManager.GetString("ModelDataFuncs", resourceCulture);

        internal static string MsgBoxErorrTitle => ResourceManager.GetString("MsgBoxErorrTitle", resourceCulture);

        internal static Bitmap nonzero
        {
            get
            {
                object obj = ResourceManager.GetObject("nonzero", resourceCulture);
                return (Bitmap)obj;
            }
        }

        internal static string NumberHasToBePositive => ResourceManager.GetString("NumberHasToBePositive", resourceCulture);

        internal static string NumberZeroError => ResourceManager.GetString("NumberZeroError", resourceCulture);

        internal static Bitmap open_16x16
        {
            get
            {
                object obj = ResourceManager.GetObject("open_16x16", resourceCulture);
                return (Bitmap)obj;
            }
        }

        internal static string OwnWeightAdd => ResourceManager.GetString("OwnWeightAdd", resourceCulture);

        internal static string OwnWeightEdit => ResourceManager.GetString("OwnWeightEdit", resourceCulture);

        internal static Bitmap paste2
        {
            get
            {
                object obj = ResourceManager.GetObject("paste2", resourceCulture);
                return (Bitmap)obj;
            }
        }

        internal static Bitmap pencil_16x16
        {
            get
            {
                object obj = ResourceManager.GetObject("pencil_16x16", resourceCulture);
                return (Bitmap)obj;
            }
        }

        internal static Bitmap plot_16x16
        {
            get
            {
                object obj = ResourceManager.GetObject("plot_16x16", resourceCulture);
                return (Bitmap)obj;
            }
        }

        internal static Bitmap PlotBeamMemberLength
        {
            get
            {
                object obj = ResourceManager.GetObject("PlotBeamMemberLength", resourceCulture);
                return (Bitmap)obj;
            }
        }

        internal static Bitmap PlotsIcon
        {
            get
            {
                object obj = ResourceManager.GetObject("PlotsIcon", resourceCulture);
                return (Bitmap)obj;
            }
        }

        internal static string PlotSignature => ResourceManager.GetString("PlotSignature", resourceCulture);

        internal static Bitmap plus_16x16
        {
            get
            {
                object obj = ResourceManager.GetObject("plus_16x16", resourceCulture);
                return (Bitmap)obj;
            }
        }

        internal static Bitmap Preview_OnlySelected
        {
            get
            {
                object obj = ResourceManager.GetObject("Preview_OnlySelected", resourceCulture);
                return (Bitmap)obj;
            }
        }

        internal static Bitmap Restore_view
        {
            get
            {
                object obj = ResourceManager.GetObject("Restore_view", resourceCulture);
                return (Bitmap)obj;
            }
        }

        internal static Bitmap save_16x16
        {
            get
            {
                object obj = ResourceManager.GetObject("save_16x16", resourceCulture);
                return (Bitmap)obj;
            }
        }

        internal static Bitmap scientific6
        {
            get
            {
                object obj = ResourceManager.GetObject("scientific6", resourceCulture);
                return (Bitmap)obj;
            }
        }

        internal static string DraviRenDemoVersion => ResourceManager.GetString("DraviRenDemoVersion", resourceCulture);

        internal static string DraviRenDemoVersion1 => ResourceManager.GetString("DraviRenDemoVersion1", resourceCulture);

        internal static Bitmap SelectAdd
        {
            get
            {
                object obj = ResourceManager.GetObject("SelectAdd", resourceCulture);
                return (Bitmap)obj;
            }
        }

        internal static Bitmap SelectBy
        {
            get
            {
                object obj = ResourceManager.GetObject("SelectBy", resourceCulture);
                return (Bitmap)obj;
            }
        }

        internal static Bitmap SelectElement
        {
            get
            {
                object obj = ResourceManager.GetObject("SelectElement", resourceCulture);
                return (Bitmap)obj;
            }
        }

        internal static Bitmap SelectMaterials
        {
            get
            {
                object obj = ResourceManager.GetObject("SelectMaterials", resourceCulture);
                return (Bitmap)obj;
            }
        }

        internal static Bitmap SelectPoint
        {
            get
            {
                object obj = ResourceManager.GetObject("SelectPoint", resourceCulture);
                return (Bitmap)obj;
            }
        }

        internal static Bitmap SelectPointOfInterest
        {
            get
            {
                object obj = ResourceManager.GetObject("SelectPointOfInterest", resourceCulture);
                return (Bitmap)obj;
            }
        }

        internal static Bitmap SelectProperty
        {
            get
            {
                object obj = ResourceManager.GetObject("SelectProperty", resourceCulture);
                return (Bitmap)obj;
            }
        }

        internal static Bitmap SelectRemove
        {
            get
            {
                object obj = ResourceManager.GetObject("SelectRemove", resourceCulture);
                return (Bitmap)obj;
            }
        }

        internal static string SnowAdd => ResourceManager.GetString("SnowAdd", resourceCulture);

        internal static string SnowEdit => ResourceManager.GetString("SnowEdit", resourceCulture);

        internal static string StormAdd => ResourceManager.GetString("StormAdd", resourceCulture);

        internal static string StormEdit => ResourceManager.GetString("StormEdit", resourceCulture);

        internal static string Substitutions => ResourceManager.GetString("Substitutions", resourceCulture);

        internal static string TemperatureAdd => ResourceManager.GetString("TemperatureAdd", resourceCulture);

        internal static string TemperatureEdit => ResourceManager.GetString("TemperatureEdit", resourceCulture);

        internal static string UnexpectedError => ResourceManager.GetString("UnexpectedError", resourceCulture);

        internal static Bitmap up
        {
            get
            {
                object obj = ResourceManager.GetObject("up", resourceCulture);
                return (Bitmap)obj;
            }
        }

        internal static string WarningTitle => ResourceManager.GetString("WarningTitle", resourceCulture);

        internal static Bitmap White_Logo
        {
            get
            {
                object obj = ResourceManager.GetObject("White_Logo", resourceCulture);
                return (Bitmap)obj;
            }
        }

        internal static string WindAdd => ResourceManager.GetString("WindAdd", resourceCulture);

        internal static string WindEdit => ResourceManager.GetString("WindEdit", resourceCulture);
    }
}
