/*
 * Keeps process-wide display settings for result values, with one slot per ResultGroup in a set of
 * static arrays indexed by the group's integer value: a number converter, legend mode, legend
 * minimum and maximum, level count and legend number format. FillDefaultSettings, or its two
 * halves, must run before the formatting methods, because NumberFormats starts full of nulls and
 * SetNumberFormats and SetNumberFormatStringConverters edit the existing converters in place. The
 * GetNum family converts values into display units through ProjectSettings when one is set, then
 * formats them with the group's converter. The dictionary getters and setters move these values to
 * and from LegendSettingsData and NumberFormatData, keyed in OrderedCategories order.
 */
using System;
using System.Collections.Generic;
using ModelInterface;
using DALTEDOR.Collections.Enums;
using Common;
using ModelInterface.Elements;
using SharedResources.Properties;
using System.Globalization;

namespace Entity.Settings
{
    public sealed class CategorySettings
    {
        /// <summary>
        /// Seven localized legend mode names, read from the shared resources when the class is
        /// first used.
        /// </summary>
        private static readonly string[] ModesNames =
        {
            Resources.Settings_Automatic, Resources.Settings_MinMax, Resources.Settings_UserDefined,
            Resources.Settings_MaxThreshold, Resources.Settings_MinMaxThreshold, Resources.Settings_MinThreshold,
            Resources.Settings_VisibleMinMax
        };

        /// <summary>
        /// The 19 groups in listing order; orderedIndex arguments index into this array, and every
        /// dictionary getter walks it, so a group missing here is never exported.
        /// </summary>
        public static readonly ResultGroup[] OrderedCategories =
         {
            ResultGroup.Displacements,ResultGroup.Stress, ResultGroup.Strain, ResultGroup.UtilizationFactor,
            ResultGroup.BucklingFactor, ResultGroup.Forces, ResultGroup.Coefficient, ResultGroup.Scientific,
            ResultGroup.General, ResultGroup.Mass, ResultGroup.Dimensions, ResultGroup.Length, ResultGroup.Area,
            ResultGroup.Dimensions3, ResultGroup.MomentOfInertia, ResultGroup.Dimensions6, ResultGroup.Number ,ResultGroup.Moments,
            ResultGroup.Deflection
        };

        /// <summary>
        /// Sizes every per-group array; it matches the length of OrderedCategories, and any
        /// ResultGroup value used as an index must be below it.
        /// </summary>
        public static int CategoriesCount => 19;

        /// <summary>
        /// All per-group arrays are indexed by (int)ResultGroup, not by position in
        /// OrderedCategories; e.g. Minimum[(int)ResultGroup.Stress] holds the stress legend
        /// minimum.
        /// </summary>
        public static double[] Minimum { get; set; } = new double[CategoriesCount];
        public static double[] Maximum { get; set; } = new double[CategoriesCount];
        /// <summary>
        /// Until FillDefaultLegendSettings or SetLegendSetings runs, every entry holds the enum's
        /// zero value.
        /// </summary>
        public static LegendModeNew[] Modes { get; set; } = new LegendModeNew[CategoriesCount];
        /// <summary>
        /// Maps a LegendModeNew index to a mode id; every LegendModeNew member has an entry.
        /// </summary>
        private static readonly int[] LegendModeIds = { 0, 2, 3, 4, 5, 6, 1 };
        /// <summary>
        /// Entries stay null until FillDefaultNumberFormats runs, and the formatting methods
        /// dereference them without a check.
        /// </summary>
        public static NumberStringConverter[] NumberFormats { get; set; } = new NumberStringConverter[CategoriesCount];
        /// <summary>
        /// FillDefaultLegendSettings sets every entry to 12.
        /// </summary>
        public static int[] Levels { get; set; } = new int[CategoriesCount];
        /// <summary>
        /// FillDefaultLegendSettings leaves this array alone; only SetLegendSetings writes it, and
        /// the default legend data copies its current values.
        /// </summary>
        public static int[] LegendNumberFormats { get; set; } = new int[CategoriesCount];

        /// <summary>
        /// When null, every conversion method returns or formats the value unchanged.
        /// </summary>
        public static ISettings ProjectSettings { get; set; }


        public static int GetLegendModeId(ResultGroup category)
        {
            // The ResultGroup value is used as the index into Modes.
            var index = (int)Modes[(int)category];
            // E.g. a mode whose integer value is 1 maps to id 2, and value 6 maps to id 1.
            return LegendModeIds[index];
        }

        public static string GetResultGroupName(ResultGroup resultGroup)
        {
            // Covers all 19 groups in OrderedCategories; some names come from report, property or
            // general resource strings rather than the ResultGroup_ set. Any other value yields an
            // empty string.
            switch (resultGroup)
            {
                case ResultGroup.BucklingFactor:
                    return Resources.ResultGroup_BucklingFactor;
                case ResultGroup.Coefficient:
                    return Resources.ResultGroup_Coefficient;
                case ResultGroup.Dimensions:
                    return Resources.ResultGroup_Dimensions;
                case ResultGroup.Displacements:
                    return Resources.ResultGroup_Displacements;
                case ResultGroup.Deflection:
                    return Resources.ResultGroup_Deflection;
                case ResultGroup.Forces:
                    return Resources.ResultGroup_Forces;
                case ResultGroup.General:
                    return Resources.ResultGroup_General;
                case ResultGroup.Scientific:
                    return Resources.ResultGroup_Scientific;
                case ResultGroup.Strain:
                    return Resources.ResultGroup_Strain;
                case ResultGroup.Stress:
                    return Resources.ResultGroup_Stress;
                case ResultGroup.UtilizationFactor:
                    return Resources.ResultGroup_UtilizationFactor;
                case ResultGroup.Length:
                    return Resources.Report_Length;
                case ResultGroup.Mass:
                    return Resources.Report_Mass;
                case ResultGroup.Area:
                    return Resources.Prop_Area;
                case ResultGroup.MomentOfInertia:
                    return Resources.MomentOfInertia;
                case ResultGroup.Dimensions3:
                    return Resources.ResultGroup_Dimensions3;
                case ResultGroup.Dimensions6:
                    return Resources.ResultGroup_Dimensions6;
                case ResultGroup.Number:
                    return Resources.NumberString;
                case ResultGroup.Moments:
                    return Resources.ResultGroup_Moments;
                default:
                    return "";
            }
        }

        public static string GetModeName(ResultGroup resultGroup)
        {
            // Uses the GetDescription extension on the group's stored mode.
            return Modes[(int)resultGroup].GetDescription();
        }

        public static void FillDefaultNumberFormats(AppName applicationName)
        {
            // Every slot first gets the generic (2, 2) converter, then nine groups are overridden;
            // these values mirror GetDefaultNumberConverter, so a change to one default belongs in
            // both.
            for (int i = 0; i < NumberFormats.Length; i++)
            {
                NumberFormats[i] = new NumberStringConverter(2, 2);
            }

            // Stress takes its power digits from the application: 3 for HSS, 6 otherwise.
            NumberFormats[(int)ResultGroup.Stress] = new NumberStringConverter(2, 1, true, GetStressDigitsForPower(applicationName), true);
            NumberFormats[(int)ResultGroup.Forces] = new NumberStringConverter(1);
            // Dimensions digits also depend on the application: 0 for HSS, 3 otherwise.
            NumberFormats[(int)ResultGroup.Dimensions] = new NumberStringConverter(GetDimensionsDigits(applicationName));
            NumberFormats[(int)ResultGroup.Scientific] = new NumberStringConverter(2, 1, false, -1, true);
            NumberFormats[(int)ResultGroup.Length] = new NumberStringConverter(2);
            NumberFormats[(int)ResultGroup.Mass] = new NumberStringConverter(1);
            NumberFormats[(int)ResultGroup.Number] = new NumberStringConverter(0);
            NumberFormats[(int)ResultGroup.Moments] = new NumberStringConverter(1);
            NumberFormats[(int)ResultGroup.Deflection] = new NumberStringConverter(3);
        }

        public static void FillDefaultLegendSettings(AppName applicationName)
        {
            // All groups are reset to Automatic, a 0 to 0 range and 12 levels before three groups
            // get fixed ranges.
            for (int i = 0; i < Modes.Length; i++)
            {
                Modes[i] = LegendModeNew.Automatic;
            }

            for (int i = 0; i < Minimum.Length; i++)
            {
                Minimum[i] = 0;
            }

            for (int i = 0; i < Maximum.Length; i++)
            {
                Maximum[i] = 0;
            }

            for (int i = 0; i < Levels.Length; i++)
            {
                Levels[i] = 12;
            }

            // Stress, buckling factor and utilization factor get MinMax ranges from 0: stress up
            // to 240e6 (240e3 for HSS), the two factors up to 1.2. GetDefauldLegendSettingsData
            // builds the same values.
            Modes[(int)ResultGroup.Stress] = LegendModeNew.MinMax;
            Minimum[(int)ResultGroup.Stress] = 0;
            Maximum[(int)ResultGroup.Stress] = GetLegendStressFormat(applicationName);
            Modes[(int)ResultGroup.BucklingFactor] = LegendModeNew.MinMax;
            Minimum[(int)ResultGroup.BucklingFactor] = 0;
            Maximum[(int)ResultGroup.BucklingFactor] = 1.2;
            Modes[(int)ResultGroup.UtilizationFactor] = LegendModeNew.MinMax;
            Minimum[(int)ResultGroup.UtilizationFactor] = 0;
            Maximum[(int)ResultGroup.UtilizationFactor] = 1.2;
        }

        public static void FillDefaultSettings(AppName applicationName)
        {
            // Number formats are filled before legend settings; neither half reads the other's
            // state.
            FillDefaultNumberFormats(applicationName);
            FillDefaultLegendSettings(applicationName);
        }

        /// <summary>
        /// Returns the stress legend maximum rather than a format: 240e3 for HSS and 240e6 for
        /// Steel, Aluminum and any other application.
        /// </summary>
        private static double GetLegendStressFormat(AppName applicationName)
        {
            switch (applicationName)
            {
                case AppName.Steel:
                    return 240e6;
                case AppName.HSS:
                    return 240e3;
                case AppName.Aluminum:
                    return 240e6;
                default:
                    return 240e6;
            }
        }

        private static int GetStressDigitsForPower(AppName applicationName)
        {
            switch (applicationName)
            {
                case AppName.Steel:
                    return 6;
                case AppName.HSS:
                    return 3;
                case AppName.Aluminum:
                    return 6;
                default:
                    return 6;
            }
        }

        private static int GetDimensionsDigits(AppName applicationName)
        {
            switch (applicationName)
            {
                case AppName.Steel:
                    return 3;
                case AppName.HSS:
                    return 0;
                case AppName.Aluminum:
                    return 3;
                default:
                    return 3;
            }
        }

        public static NumberStringConverter GetNumberFormat(ResultGroup category)
        {
            // Returns the live converter object, so changes made through it affect all later
            // formatting for that group.
            return NumberFormats[(int)category];
        }

        public static string GetNum(double num, ResultGroup category)
        {
            // Formats the value as given, with no display-unit conversion; GetDisplayNumFormat
            // converts first.
            return Math.Abs(num) >= (double)decimal.MaxValue
                ? NumberFormats[(int)category].Convert(num)
                : NumberFormats[(int)category].Convert(num);
        }

        /// <summary>
        /// Convert values to current display unit
        /// </summary>
        public static double GetDisplayNum(double num, ResultGroup category)
        {
            // Without project settings the value passes through unchanged.
            if (ProjectSettings != null)
                num = ProjectSettings.GetValueInDisplayUnits(num, category);
            return num;
        }

        public static string GetDisplayNumFormat(double num, ResultGroup category)
        {
            // Converts to display units first, then formats with the group's converter.
            if (ProjectSettings != null)
                num = ProjectSettings.GetValueInDisplayUnits(num, category);

            return Math.Abs(num) >= (double)decimal.MaxValue
                ? NumberFormats[(int)category].Convert(num)
                : NumberFormats[(int)category].Convert(num);
        }

        public static string GetNum(float num, ResultGroup category)
        {
            // Values that fail IsValue skip conversion and formatting and come back as
            // invariant-culture text.
            if (!num.IsValue()) return num.ToString(CultureInfo.InvariantCulture);

            // The converted double is narrowed back to float before formatting.
            if (ProjectSettings != null)
                num = (float)ProjectSettings.GetValueInDisplayUnits(num, category);

            return NumberFormats[(int)category].Convert(num);
        }

        public static double GetNum(double num, UnitsType unit)
        {
            // Converts by unit type instead of result group and returns a number, not text.
            if (ProjectSettings != null)
                num = ProjectSettings.GetValueInDisplayUnits(num, unit);
            return num;
        }

        public static double GetNum(float num, UnitsType unit)
        {
            // Widened to double and passed to the double overload.
            return GetNum((double)num, unit);
        }

        /// <summary>
        /// Formats a value that belongs to no result group: the General format, no unit conversion.
        /// </summary>
        public static string ConvertAndFixIfZero(double num)
        {
            return ConvertAndFixIfZero(num, ResultGroup.General, true);
        }

        public static string ConvertAndFixIfZero(double num, ResultGroup category, bool isModelUnits = false)
        {
            // Same guard as the float GetNum: values that fail IsValue come back as
            // invariant-culture text.
            if (!num.IsValue()) return num.ToString(CultureInfo.InvariantCulture);

            // isModelUnits true skips the display-unit conversion even when ProjectSettings is
            // set.
            if (!isModelUnits && ProjectSettings != null)
                num = ProjectSettings.GetValueInDisplayUnits(num, category);

            return Math.Abs(num) >= (double)decimal.MaxValue
                ? NumberFormats[(int)category].ConvertAndFixIfZero(num)
                : NumberFormats[(int)category].ConvertAndFixIfZero(num);
        }

        public static NumberStringConverter GetOrderedNumberFormat(int orderedIndex)
        {
            // orderedIndex is a position in OrderedCategories, 0 to 18; e.g. 1 picks Stress, whose
            // converter is then read from its enum slot.
            var category = OrderedCategories[orderedIndex];
            return NumberFormats[(int)category];
        }

        public static string GetOrderedGroupName(int orderedIndex)
        {
            var category = OrderedCategories[orderedIndex];
            return GetResultGroupName(category);
        }

        public static Dictionary<ResultGroup, NumberFormatData> GetDefaultNumberFormats(AppName applicationName)
        {
            var numberFormats = new Dictionary<ResultGroup, NumberFormatData>();
            // Each entry's settings come from a fresh default converter for the application, so
            // current user changes show up only in the example string.
            foreach (var category in OrderedCategories)
            {
                var defaultConverter = GetDefaultNumberConverter(category, applicationName);
                // Type carries the localized Scientific or General resource name, which
                // SetNumberFormats later compares against.
                var scientific = defaultConverter.Scientific ? Resources.ResultGroup_Scientific : Resources.ResultGroup_General;
                var digits4Power = defaultConverter.Digits4Power;
                var digitsAfterDecimalpoint = defaultConverter.DigitsAfterDecimal;
                // Fixed power is reported only for scientific formats; otherwise the power value
                // is the text "-1".
                var fixedPower = scientific == Resources.ResultGroup_Scientific && defaultConverter.FixedPower;
                var powerValue = fixedPower ? defaultConverter.FixedPowerVal.ToString() : "-1";
                // The example text comes from GetNum, so it uses the active converter and display
                // units to render 160e6.
                string num1 = GetNum(160e6f, category);
                numberFormats.Add(category, new NumberFormatData(scientific, digits4Power, digitsAfterDecimalpoint, fixedPower, powerValue, num1));
            }

            return numberFormats;
        }

        private static NumberStringConverter GetDefaultNumberConverter(ResultGroup resultGroup, AppName applicationName)
        {
            NumberStringConverter defaultNumberConvert = null;
            // Mirrors FillDefaultNumberFormats: nine groups have their own settings and all others
            // get the (2, 2) converter.
            switch (resultGroup)
            {
                case ResultGroup.Stress:
                    defaultNumberConvert = new NumberStringConverter(2, 1, true, GetStressDigitsForPower(applicationName), true);
                    break;
                case ResultGroup.Forces:
                    defaultNumberConvert = new NumberStringConverter(1);
                    break;
                case ResultGroup.Dimensions:
                    defaultNumberConvert = new NumberStringConverter(GetDimensionsDigits(applicationName));
                    break;
                case ResultGroup.Scientific:
                    defaultNumberConvert = new NumberStringConverter(2, 1, false, -1, true);
                    break;
                case ResultGroup.Length:
                    defaultNumberConvert = new NumberStringConverter(2);
                    break;
                case ResultGroup.Mass:
                    defaultNumberConvert = new NumberStringConverter(1);
                    break;
                case ResultGroup.Number:
                    defaultNumberConvert = new NumberStringConverter(0);
                    break;
                case ResultGroup.Moments:
                    defaultNumberConvert = new NumberStringConverter(1);
                    break;
                case ResultGroup.Deflection:
                    defaultNumberConvert = new NumberStringConverter(3);
                    break;
                default:
                    defaultNumberConvert = new NumberStringConverter(2, 2);
                    break;
            }

            if (defaultNumberConvert == null)
                throw new NullReferenceException("defaultnumberConverter");
            return defaultNumberConvert;
        }

        public static Dictionary<ResultGroup, NumberFormatData> GetNumberFormats()
        {
            var numberFormats = new Dictionary<ResultGroup, NumberFormatData>();
            foreach (var category in OrderedCategories)
            {
                // Same record shape as GetDefaultNumberFormats, but read from the live converters.
                var scientific = NumberFormats[(int)category].Scientific ? Resources.ResultGroup_Scientific : Resources.ResultGroup_General;
                var digitsAfterDecimalpoint = NumberFormats[(int)category].DigitsAfterDecimal;
                var digits4Power = NumberFormats[(int)category].Digits4Power;
                var fixedPower = scientific == Resources.ResultGroup_Scientific && NumberFormats[(int)category].FixedPower;
                var powerValue = fixedPower ? NumberFormats[(int)category].FixedPowerVal.ToString() : "-1";
                string num1 = GetNum(160e6f, category);
                numberFormats.Add(category, new NumberFormatData(scientific, digits4Power, digitsAfterDecimalpoint, fixedPower, powerValue, num1));
            }

            return numberFormats;
        }

        public static Dictionary<ResultGroup, NumberStringConverter> GetNumberFormatStringConverters()
        {
            var numberFormats = new Dictionary<ResultGroup, NumberStringConverter>();
            foreach (var category in OrderedCategories)
            {
                // Pairs with SetNumberFormatStringConverters, which applies edits through Edit
                // onto the existing converters rather than replacing them.
                numberFormats.Add(category, NumberFormats[(int)category].Clone());
            }

            return numberFormats;
        }

        public static void SetNumberFormats(Dictionary<ResultGroup, NumberFormatData> numberFormats)
        {
            // Only groups present in the dictionary change; others keep their converters.
            foreach (var key in numberFormats.Keys)
            {
                // Scientific is set first because FixedPower is derived from it, and it is true
                // only when Type matches the localized Scientific string exactly.
                NumberFormats[(int)key].Scientific = numberFormats[key].Type == Resources.ResultGroup_Scientific;
                NumberFormats[(int)key].Digits4Power = numberFormats[key].Digits4Power;
                NumberFormats[(int)key].DigitsAfterDecimal = numberFormats[key].DigitsAfterDecimalpoint;
                NumberFormats[(int)key].FixedPower = NumberFormats[(int)key].Scientific && numberFormats[key].FixedPowerChecked;
                // int.Parse throws on text that isn't an integer; both getters supply "-1" when no
                // fixed power is set.
                NumberFormats[(int)key].FixedPowerVal = int.Parse(numberFormats[key].PowerValue);
            }
        }

        public static void SetNumberFormatStringConverters(Dictionary<ResultGroup, NumberStringConverter> numberFormats)
        {
            foreach (var key in numberFormats.Keys)
            {
                // Each target converter must already exist, so FillDefaultNumberFormats has to
                // have run.
                NumberFormats[(int)key].Edit(numberFormats[key]);
            }
        }

        public static Dictionary<ResultGroup, LegendSettingsData> GetLegendSettingsData()
        {
            var legendSettingsItems = new Dictionary<ResultGroup, LegendSettingsData>();
            foreach (var category in OrderedCategories)
            {
                // Gathers the five per-group arrays into one record per ordered group.
                var mode = Modes[(int)category];
                var min = Minimum[(int)category];
                var max = Maximum[(int)category];
                var numberOfLevels = Levels[(int)category];
                var format = LegendNumberFormats[(int)category];
                legendSettingsItems.Add(category, new LegendSettingsData(mode, min, max, numberOfLevels, format));
            }

            return legendSettingsItems;
        }

        public static Dictionary<ResultGroup, LegendSettingsData> GetDefauldLegendSettingsData(AppName applicationName)
        {
            var legendSettingsItems = new Dictionary<ResultGroup, LegendSettingsData>();
            foreach (var category in OrderedCategories)
            {
                // Defaults match FillDefaultLegendSettings: Automatic, 0 to 0, 12 levels, with
                // fixed ranges for three groups below; the legend format keeps its current value.
                var mode = LegendModeNew.Automatic;
                var min = 0.0;
                var max = 0.0;
                var numberOfLevels = 12;
                var format = LegendNumberFormats[(int)category];
                switch (category)
                {
                    case ResultGroup.BucklingFactor:
                        mode = LegendModeNew.MinMax;
                        min = 0.0;
                        max = 1.2;
                        break;
                    case ResultGroup.Stress:
                        mode = LegendModeNew.MinMax;
                        min = 0.0;
                        max = GetLegendStressFormat(applicationName);
                        break;
                    case ResultGroup.UtilizationFactor:
                        mode = LegendModeNew.MinMax;
                        min = 0.0;
                        max = 1.2;
                        break;
                }


                legendSettingsItems.Add(category, new LegendSettingsData(mode, min, max, numberOfLevels, format));
            }

            return legendSettingsItems;
        }

        public static void SetLegendSetings(Dictionary<ResultGroup, LegendSettingsData> legendSettingsItems)
        {
            // Writes all five fields for each group present; groups not in the dictionary keep
            // their settings.
            foreach (var key in legendSettingsItems.Keys)
            {
                Modes[(int)key] = legendSettingsItems[key].Mode;
                Minimum[(int)key] = legendSettingsItems[key].Min;
                Maximum[(int)key] = legendSettingsItems[key].Max;
                Levels[(int)key] = legendSettingsItems[key].NumberOfLevels;
                LegendNumberFormats[(int)key] = legendSettingsItems[key].LegendFormat;
            }
        }
    }

    /// <summary>
    /// One group's legend settings as passed between CategorySettings and its callers.
    /// </summary>
    public class LegendSettingsData
    {
        public LegendModeNew Mode { get; set; }
        public double Min { get; set; }
        public double Max { get; set; }
        public int NumberOfLevels { get; set; }
        public int LegendFormat { get; set; }

        public LegendSettingsData(LegendModeNew mode, double min, double max, int numberOfLevels, int legendFormat)
        {
            Mode = mode;
            Min = min;
            Max = max;
            NumberOfLevels = numberOfLevels;
            LegendFormat = legendFormat;
        }
    }

    /// <summary>
    /// One group's number format as text and flags; Type is the localized Scientific or General
    /// name and PowerValue is integer text, "-1" when no fixed power is used.
    /// </summary>
    public class NumberFormatData
    {
        public string Type { get; set; }
        public int DigitsAfterDecimalpoint { get; set; }
        public int Digits4Power { get; set; }
        public bool FixedPowerChecked { get; set; }
        public string PowerValue { get; set; }
        public string Example { get; set; }
        /// <summary>
        /// Parameter order puts digits4Power before digitsAfterDecimalpoint, and both getters pass
        /// them that way.
        /// </summary>
        public NumberFormatData(string type, int digits4Power, int digitsAfterDecimalpoint, bool fixedPowerChecked, string powerValue, string example = null)
        {
            Type = type;
            DigitsAfterDecimalpoint = digitsAfterDecimalpoint;
            FixedPowerChecked = fixedPowerChecked;
            PowerValue = powerValue;
            Example = example;
            Digits4Power = digits4Power;
        }
    }
}
