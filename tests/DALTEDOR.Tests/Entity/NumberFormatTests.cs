/*
 * Tests number-to-text formatting in decimal, scientific and power-of-three form, and the
 * per-category display defaults of each application edition. The constructor switches the thread
 * culture to invariant and Dispose restores it, so the expected strings use a dot as the decimal
 * separator. CategorySettings is static, so its state carries from one test to the next.
 */
using System;
using System.Globalization;
using System.Threading;
using Entity.Settings;
using ModelInterface;
using Xunit;
using AppName = Entity.Settings.AppName;

namespace DALTEDOR.Tests.EntityTests
{
    public class NumberFormatTests : IDisposable
    {
        /// <summary>
        /// The field initialiser runs before the constructor body replaces the culture, so this
        /// holds the caller's culture for Dispose.
        /// </summary>
        private readonly CultureInfo _culture = Thread.CurrentThread.CurrentCulture;

        public NumberFormatTests() => Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;

        /// <summary>
        /// xUnit disposes each test class instance after its test, which restores the culture even
        /// when the test fails.
        /// </summary>
        public void Dispose() => Thread.CurrentThread.CurrentCulture = _culture;

        [Fact]
        public void NumberStringConverter_DecimalScientificAndFixedPower()
        {
            Assert.Equal("3.14", new NumberStringConverter(2).Convert(3.14159));
            Assert.Equal("0.00", new NumberStringConverter(2, 2).Convert(0.0));
            // In scientific form with two decimals, 12346 shows as 1.23e+04.
            Assert.Equal("1.23e+04", new NumberStringConverter(2, 2, false, 3, true).Convert(12346.0));
            // With these arguments the exponent is a multiple of 3: 12346 = 12.346e+3, shown as
            // 12.35e+3.
            Assert.Equal("12.35e+3", new NumberStringConverter(2, 1, true, 3, true).ConvertAndFixIfZero(12346.0));
            // A value that shows as zero falls back to scientific form; zero itself is "0".
            Assert.Equal("1.000e-05", new NumberStringConverter(2).ConvertAndFixIfZero(0.00001));
            Assert.Equal("0", new NumberStringConverter(2).ConvertAndFixIfZero(0.0));
            // This argument combination is rejected at construction.
            Assert.Throws<ArgumentOutOfRangeException>(() => new NumberStringConverter(2, 0, false, 3, true));
        }

        [Fact]
        public void CategorySettings_DefaultsPerEditionAndGroup()
        {
            CategorySettings.FillDefaultSettings(AppName.HSS);
            // The HSS defaults format stress with two decimals and a power-of-three exponent.
            // Maximum and Levels come from the same defaults.
            Assert.Equal("250.00e+3", CategorySettings.ConvertAndFixIfZero(250e3, ResultGroup.Stress));
            Assert.Equal(240e3, CategorySettings.Maximum[(int)ResultGroup.Stress]);
            Assert.Equal(12, CategorySettings.Levels[(int)ResultGroup.Forces]);

            CategorySettings.FillDefaultSettings(AppName.Steel);
            Assert.Equal("250.00e+6", CategorySettings.ConvertAndFixIfZero(250e6, ResultGroup.Stress));
            // Dimensions keep three decimals (0.0126 becomes "0.013"), and the Number group shows
            // 7.2 as "7".
            Assert.Equal("0.013", CategorySettings.ConvertAndFixIfZero(0.0126, ResultGroup.Dimensions));
            Assert.Equal("7", CategorySettings.GetNum(7.2, ResultGroup.Number));
            // No group: the General format without unit conversion.
            Assert.Equal("1234.57", CategorySettings.ConvertAndFixIfZero(1234.5678));
            Assert.Equal("1234.57", 1234.5678.ConvertAndFixIfZero(ResultGroup.None));
            // OrderedCategories has one entry per category.
            Assert.Equal(CategorySettings.CategoriesCount, CategorySettings.OrderedCategories.Length);
        }

        [Fact]
        public void CategorySettings_EveryLegendModeHasAnId()
        {
            // Each mode maps to its own id: MinThreshold to 6, VisibleMinMax to 1 and UserDefined
            // to 3.
            CategorySettings.Modes[(int)ResultGroup.Stress] = LegendModeNew.MinThreshold;
            Assert.Equal(6, CategorySettings.GetLegendModeId(ResultGroup.Stress));
            CategorySettings.Modes[(int)ResultGroup.Stress] = LegendModeNew.VisibleMinMax;
            Assert.Equal(1, CategorySettings.GetLegendModeId(ResultGroup.Stress));
            // Each group answers with its own mode, not with that of another group's number.
            CategorySettings.Modes[(int)ResultGroup.Strain] = LegendModeNew.UserDefined;
            Assert.Equal(3, CategorySettings.GetLegendModeId(ResultGroup.Strain));
            // Refills the static defaults after Modes was changed, so other tests start from the
            // Steel settings.
            CategorySettings.FillDefaultSettings(AppName.Steel);
        }
    }
}
