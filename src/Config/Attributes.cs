using System;
using System.Collections.Generic;
using System.Globalization;
using Common.Interfaces.Enums;
using Common.Interfaces.Setup;

namespace Common.Config.Attributes
{
    /// <summary>
    /// Takes the available values from another property of the settings, typed IList&lt;object&gt;.
    /// </summary>
    public class AvailableValuesPropertyAttribute : Attribute
    {
        public AvailableValuesPropertyAttribute(string propertyName)
        {
            PropertyName = propertyName;
        }

        public string PropertyName { get; }
    }

    /// <summary>
    /// Derived by a caller to compute the available values from its settings.
    /// </summary>
    public abstract class AvailableValuesResolverAttribute : Attribute
    {
        public abstract IEnumerable<object> GetValues(ISettings settings);
    }

    public class AvailableValuesListAttribute : Attribute
    {
        private readonly object[] m_values;

        public AvailableValuesListAttribute(params object[] values)
        {
            m_values = values;
        }

        /// <summary>
        /// A new list on each call.
        /// </summary>
        public List<object> GetValues(ISettings settings) => new List<object>(m_values);
    }

    /// <summary>
    /// Values from Min to Max by Step; attribute arguments cannot be decimal, so they are given
    /// as double.
    /// </summary>
    public class AvailableValuesRangeAttribute : Attribute
    {
        public AvailableValuesRangeAttribute(double min, double max, double step = 0)
        {
            Min = (decimal)min;
            Max = (decimal)max;
            Step = (decimal)step;
        }

        public decimal Min { get; }

        public decimal Max { get; }

        public decimal Step { get; }

        /// <summary>
        /// Null when the range has no step to count by.
        /// </summary>
        public List<object> GetValues(ISettings settings)
        {
            if (Step <= 0)
                return null;

            var values = new List<object>();
            for (decimal value = Min; value <= Max; value += Step)
                values.Add(value);
            return values;
        }
    }

    public class ExcludedValuesAttribute : Attribute
    {
        private readonly object[] m_values;

        public ExcludedValuesAttribute(params object[] values)
        {
            m_values = values;
        }

        public IList<object> GetValues(ISettings settings) => m_values;
    }

    /// <summary>
    /// Display names paired by position with the available values.
    /// </summary>
    public class AvailableValueNamesAttribute : Attribute
    {
        public AvailableValueNamesAttribute(params string[] names)
        {
            Values = names;
        }

        public IEnumerable<string> Values { get; }
    }

    public class IndexAttribute : Attribute
    {
        public IndexAttribute(int index)
        {
            Index = index;
        }

        public int Index { get; }
    }

    public class GroupAttribute : Attribute
    {
        public GroupAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    /// <summary>
    /// A string.Format pattern for the value, such as "{0} ms".
    /// </summary>
    public class FormatAttribute : Attribute
    {
        public FormatAttribute(string format)
        {
            Format = format;
        }

        public string Format { get; }
    }

    public class MinWidthAttribute : Attribute
    {
        public MinWidthAttribute(double minWidth)
        {
            MinWidth = minWidth;
        }

        public double MinWidth { get; }
    }

    public class MinHeightAttribute : Attribute
    {
        public MinHeightAttribute(double minHeight)
        {
            MinHeight = minHeight;
        }

        public double MinHeight { get; }
    }

    /// <summary>
    /// The level of an entry: a forced level ignores the settings store, otherwise it is the
    /// fallback when the store holds none.
    /// </summary>
    public class AccessLevelAttribute : Attribute
    {
        public AccessLevelAttribute(AccessLevel level, bool forced = false)
        {
            Level = level;
            Forced = forced;
        }

        public AccessLevel Level { get; }

        public bool Forced { get; }
    }

    /// <summary>
    /// The UIElement type shown as the editor, in place of the one chosen by property type.
    /// </summary>
    public class ViewAttribute : Attribute
    {
        public ViewAttribute(Type viewType)
        {
            ViewType = viewType;
        }

        public Type ViewType { get; }
    }

    /// <summary>
    /// Shows the editor while the bool settings property at Path is true, or false when inversed.
    /// </summary>
    public class VisibilityBindingAttribute : Attribute
    {
        public VisibilityBindingAttribute(string path, bool inversed = false)
        {
            Path = path;
            Inversed = inversed;
        }

        public string Path { get; }

        public bool Inversed { get; }
    }

    /// <summary>
    /// Enables the editor while the bool settings property at Path is true, or false when inversed.
    /// </summary>
    public class EnabledBindingAttribute : Attribute
    {
        public EnabledBindingAttribute(string path, bool inversed = false)
        {
            Path = path;
            Inversed = inversed;
        }

        public string Path { get; }

        public bool Inversed { get; }
    }

    /// <summary>
    /// Bounds of a date entry; attribute arguments cannot be DateTime, so they are strings parsed
    /// with the invariant culture, and a null string leaves that bound open.
    /// </summary>
    public class DateTimeValuesAttribute : Attribute
    {
        public DateTimeValuesAttribute(string min = null, string max = null)
        {
            Min = min == null ? null : DateTime.Parse(min, CultureInfo.InvariantCulture);
            Max = max == null ? null : DateTime.Parse(max, CultureInfo.InvariantCulture);
        }

        public DateTime? Min { get; }

        public DateTime? Max { get; }
    }

    /// <summary>
    /// Marks a property that is not shown and that a group reset leaves alone.
    /// </summary>
    public class DoNotShowAttribute : Attribute
    {
    }

    /// <summary>
    /// The value a group reset assigns to the property.
    /// </summary>
    public class DefaultAttribute : Attribute
    {
        public DefaultAttribute(object value)
        {
            Value = value;
        }

        public object Value { get; }
    }
}
