/*
 * Describes a value filter for plots: a limit type, a minimum, a maximum and an option to compare
 * absolute values. IsValuePassCondition tests one value against the filter. GetIdsNotPassCondition
 * collects the ids whose paired values fail that test, and ToString renders the filter as interval
 * text. Clone, Edit and IsEqual copy or compare all four settings.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using CommonInterfaces;
using SharedResources.Properties;

namespace ModelInterface
{
    public class LimitFilter : ICloneable, IEditable
    {
        public double Minimum { get; set; }
        public double Maximum { get; set; }
        public PlotLimit Type { get; set; }
        public bool Absolute { get; set; }

        public LimitFilter()
        {
        }

        public LimitFilter(PlotLimit type, double minimum, double maximum, bool absolute):this()
        {
            Type = type;
            Minimum = minimum;
            Maximum = maximum;
            Absolute = absolute;
        }

        /// <summary>
        /// Numbers use the invariant culture, so the decimal separator does not follow the user's
        /// locale. For example, Between with 1.5 and 3 and Absolute set gives "[1.5;3]" followed by
        /// a comma and the resource text for absolute.
        /// </summary>
        public override string ToString()
        {
            switch (Type)
            {
                case PlotLimit.None:
                    return Resources.PF_None;
                case PlotLimit.AboveMax:
                    return "[" + Convert.ToString(Maximum, CultureInfo.InvariantCulture) + ";" + Resources.Plot_Infinity + "]" + (Absolute ? ", " + Resources.Plot_Abs : "");
                case PlotLimit.BelowMin:
                    return "[-" + Resources.Plot_Infinity + ";" + Convert.ToString(Minimum, CultureInfo.InvariantCulture) + "]" + (Absolute ? ", "+Resources.Plot_Abs : "");
                case PlotLimit.Between:
                    return "[" + Convert.ToString(Minimum, CultureInfo.InvariantCulture) + ";" + Convert.ToString(Maximum, CultureInfo.InvariantCulture) + "]" + (Absolute ? ", " + Resources.Plot_Abs : "");
                case PlotLimit.Outside:
                    return "[-" + Resources.Plot_Infinity + ";" + Convert.ToString(Minimum, CultureInfo.InvariantCulture) + ") U (" + Convert.ToString(Maximum, CultureInfo.InvariantCulture) + ";" + Resources.Plot_Infinity + "]" + (Absolute ? ", " + Resources.Plot_Abs : "");
                default:
                    return "";
            }
        }

        public LimitFilter Clone()
        {
            var filter = new LimitFilter(Type, Minimum, Maximum, Absolute);
            return filter;
        }

        /// <summary>
        /// A source that is not a LimitFilter becomes null and leaves this filter unchanged.
        /// </summary>
        public void Edit(IEditable source)
        {
            Edit(source as LimitFilter);
        }

        object ICloneable.Clone()
        {
            return Clone();
        }

        /// <summary>
        /// The same reference counts as equal straight away. Otherwise the type, the absolute flag
        /// and both bounds must match, with the bounds compared through the double IsEqual
        /// extension.
        /// </summary>
        public bool IsEqual(LimitFilter toItem)
        {
            if (toItem == null)
                return false;
            if (Equals(toItem))
                return true;
            if (Type != toItem.Type)
                return false;
            if (Absolute != toItem.Absolute)
                return false;
            if (!Minimum.IsEqual(toItem.Minimum))
                return false;
            if (!Maximum.IsEqual(toItem.Maximum))
                return false;

            return true;
        }

        public void Edit(LimitFilter filter)
        {
            if (filter == null)
                return;
            Type = filter.Type;
            Absolute = filter.Absolute;
            Minimum = filter.Minimum;
            Maximum = filter.Maximum;
        }

        public void Edit(PlotLimit type, bool absolute, double min, double max)
        {
            Type = type;
            Absolute = absolute;
            Minimum = min;
            Maximum = max;
        }

        /// <summary>
        /// Between includes both bounds while Outside excludes them, so a value equal to a bound
        /// passes Between and fails Outside. With Absolute set, -5 tested against Between 2..6 uses
        /// 5 and passes. Any other type throws.
        /// </summary>
        public bool IsValuePassCondition(double value)
        {
            switch (Type)
            {
                case PlotLimit.None:
                    return true;
                case PlotLimit.AboveMax:
                    {
                        return (Absolute ? Math.Abs(value) : value) >= Maximum;
                    }
                case PlotLimit.BelowMin:
                    {
                        return (Absolute ? Math.Abs(value) : value) <= Minimum;
                    }
                case PlotLimit.Between:
                    return (Absolute ? Math.Abs(value) : value) >= Minimum && (Absolute ? Math.Abs(value) : value) <= Maximum;
                case PlotLimit.Outside:
                    return (Absolute ? Math.Abs(value) : value) > Maximum || (Absolute ? Math.Abs(value) : value) < Minimum;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Values and ids are paired by index, so ids needs at least as many entries as values. An
        /// empty values list yields an empty array.
        /// </summary>
        public int[] GetIdsNotPassCondition(IReadOnlyList<double> values, IReadOnlyList<int> ids)
        {
            var idsnotFiltered = new List<int>();
            for (int i = 0; i < values.Count; i++)
            {
                if (!IsValuePassCondition(values[i]))
                {
                    idsnotFiltered.Add(ids[i]);
                }
            }
            return idsnotFiltered.ToArray();
        }
    }
}
