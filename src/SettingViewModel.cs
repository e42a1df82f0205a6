/*
 * Adds three variants of the setting item. SettingViewModel uses the base behavior unchanged.
 * StaticSettingViewModel builds a fixed value list from supplied values plus attribute or enum
 * values. DynamicSettingViewModel exposes an observable collection built over a caller's
 * collection, optionally with a placeholder in front and a value converter. Both list variants can
 * show a placeholder string for null: reading null returns the placeholder, and writing the
 * placeholder stores null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Resources;
using Common.Config.Attributes;
using Common.Interfaces.Setup;
using Seldavex.MvvmTools.Collections;
using Seldavex.MvvmTools.Collections.Interfaces;

namespace Common.SettingsUi.ViewModels
{
    public class SettingViewModel : BaseSettingViewModel
    {
        public SettingViewModel(PropertyInfo propertyInfo, ISettings source, IList<ResourceManager> resourceManagers = null, bool canShowLevels = true)
            : base(propertyInfo, source, resourceManagers, canShowLevels)
        { }
    }

    public class StaticSettingViewModel<T> : BaseSettingViewModel
    {
        private readonly string m_nullString;

        /// <summary>
        /// Replaces whatever value list the base constructor resolved. The order is the
        /// placeholder, then the supplied values, then attribute-list or enum values. For example,
        /// nullString "(none)", values A, B and an enum C, D give "(none)", A, B, C, D. Exclusions
        /// apply only in the enum branch, but they remove matches from the whole list.
        /// </summary>
        public StaticSettingViewModel(string propertyName, ISettings source, bool canShowLevels, IList<ResourceManager> resourceManagers = null, IEnumerable<T> values = null, string nullString = null)
            : base(propertyName, source, resourceManagers, canShowLevels)
        {
            var availableValues = (values == null) ? new List<object>() : new List<object>(values.Cast<object>());
            m_availableValues = availableValues;

            if (nullString != null) availableValues.Insert(0, nullString);
            m_nullString = nullString;

            if (m_propertyInfo.IsDefined(typeof(AvailableValuesListAttribute), true))
            {
                AvailableValuesListAttribute availableValuesListAttribute = m_propertyInfo.GetCustomAttribute<AvailableValuesListAttribute>(true);
                // Each element of the attribute's list is cast to T, so any element of another
                // type throws here.
                foreach (T val in availableValuesListAttribute.GetValues(source))
                    availableValues.Add(val);
            }
            else if (m_propertyInfo.PropertyType.IsEnum)
            {
                foreach (T val in Enum.GetValues(m_propertyInfo.PropertyType))
                    availableValues.Add(val);
                if (m_propertyInfo.IsDefined(typeof(ExcludedValuesAttribute), true))
                {
                    ExcludedValuesAttribute excludedValuesAttribute = m_propertyInfo.GetCustomAttribute<ExcludedValuesAttribute>();
                    foreach (T val in excludedValuesAttribute.GetValues(m_settings))
                        availableValues.Remove(val);
                }
            }
        }

        /// <summary>
        /// Overrides the base Value, so the null-string mapping also applies through the base type
        /// and in FormattedValue.
        /// </summary>
        public override object Value
        {
            get
            {
                object value = m_propertyInfo.GetValue(m_settings, null);
                if (value == null)
                    return m_nullString;
                return value;
            }

            set
            {
                // The placeholder is mapped to null before comparing, and Value maps a stored null
                // back, so choosing the placeholder stores null.
                if (Equals(value, m_nullString))
                    value = null;

                if (Equals(value, Value))
                    return;

                m_propertyInfo.SetValue(m_settings, value);
            }
        }
    }

    public class DynamicSettingViewModel<T> : BaseSettingViewModel
        where T : class
    {
        /// <summary>
        /// Hides the base field, so base code such as UpdateAvailableValuesFromProperty keeps using
        /// the base list; AvailableValues is overridden to return this one instead.
        /// </summary>
        protected new readonly IObservableCollection<object> m_availableValues;
        private readonly string m_nullString;

        public DynamicSettingViewModel(string propertyName, ISettings propertySource, bool canShowAccessLevels, IList<ResourceManager> resourceManagers = null, IObservableCollection<T> values = null, string nullString = null)
            : base(propertyName, propertySource, resourceManagers, canShowAccessLevels)
        {
            m_nullString = nullString;

            if (m_propertyInfo.IsDefined(typeof(AvailableValuesListAttribute), true))
            {
                m_availableValues = new ObservableCollection<object>();
                // The attribute branch copies the attribute's values once into a new collection,
                // with the placeholder first, and does not use the supplied values.
                if (nullString != null) m_availableValues.Add(nullString);
                AvailableValuesListAttribute availableValuesListAttribute = m_propertyInfo.GetCustomAttribute<AvailableValuesListAttribute>(true);
                foreach (T val in availableValuesListAttribute.GetValues(propertySource))
                    m_availableValues.Add(val);
            }
            else
            {
                // Otherwise the supplied collection is wrapped, with a one-item collection holding
                // the placeholder merged in front.
                if (nullString == null)
                    m_availableValues = new CastObservableCollection<T, object>(values);
                else
                    m_availableValues = new MergingObservableCollection<object>(new ObservableCollection<object> { nullString }, new CastObservableCollection<T, object>(values));
                if (m_propertyInfo.PropertyType.IsEnum)
                {
                    // For enum properties the wrapper just built is discarded, so the supplied
                    // values and the placeholder are not shown.
                    m_availableValues = new ObservableCollection<object>();
                    foreach (T val in Enum.GetValues(m_propertyInfo.PropertyType))
                        m_availableValues.Add(val);
                    if (m_propertyInfo.IsDefined(typeof(ExcludedValuesAttribute), true))
                    {
                        ExcludedValuesAttribute excludedValuesAttribute = m_propertyInfo.GetCustomAttribute<ExcludedValuesAttribute>();
                        foreach (T val in excludedValuesAttribute.GetValues(m_settings))
                            m_availableValues.Remove(val);
                    }
                }
            }
        }

        public IValueConverter<T> ValueConverter { get; set; }

        public override object Value
        {
            get
            {
                // Reads the raw stored value through the base getter, then maps null to the
                // placeholder before the converter is applied, so the converter never sees null.
                object value = base.Value;
                if (value == null)
                    return m_nullString;
                if (ValueConverter == null)
                    return value;
                return ValueConverter.ToValue(value);
            }

            set
            {
                // The placeholder becomes null before conversion, so FromValue receives either
                // null or a T; any other object fails the cast.
                if (Equals(value, m_nullString))
                    value = null;
                base.Value = (ValueConverter == null) ? value : ValueConverter.FromValue((T)value);
            }
        }

        public override IEnumerable<object> AvailableValues => m_availableValues;
    }
}
