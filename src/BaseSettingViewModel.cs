/*
 * Wraps one reflected property of a settings object as a bindable item for a settings screen. The
 * constructor reads the property's attributes to fix its display name, group, format, size limits,
 * access level and list of allowed values. It then subscribes to the settings object and an
 * optional access manager, so their changes are raised again as this item's Value, FormattedValue,
 * AvailableValues, AccessLevels and ShowAccessLevel notifications. Value reads and writes the
 * property through reflection, and View is built on first use by a view factory. Subclasses narrow
 * Value for DateTime and numeric properties, or replace the view with a button that resets every
 * shown property of the same group.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using Common.Config.Attributes;
using Common.Interfaces.Access;
using Common.Interfaces.Enums;
using Common.Interfaces.Setup;
using Common.SettingsUi.Views;
using Seldavex.MvvmTools.Commands;
using Seldavex.MvvmTools.Converters;
using Seldavex.MvvmTools.Helpers.Implementations;
using Seldavex.MvvmTools.Services;

namespace Common.SettingsUi.ViewModels
{
    /// <summary>
    /// Base for per-property setting items: subclasses change Value, View or AvailableValues, while
    /// all of them share the constructor's attribute processing.
    /// </summary>
    public class BaseSettingViewModel : PropertyChangeHelper, ISettingViewModel
    {
        /// <summary>
        /// The property on m_settings that this item edits; every base read and write of Value goes
        /// through it.
        /// </summary>
        protected readonly PropertyInfo m_propertyInfo;
        protected readonly ISettings m_settings;

        private UIElement m_view;
        protected int m_index;
        protected readonly string m_name;
        protected readonly string m_group;
        /// <summary>
        /// Holds the group name before localization, so Reset can compare it with the raw
        /// GroupAttribute names of other properties; m_group holds the localized text.
        /// </summary>
        protected readonly string m_globalGroup;
        /// <summary>
        /// Stays null when no values attribute applies and the property is not an enum;
        /// AvailableValues then returns null.
        /// </summary>
        protected IEnumerable<object> m_availableValues;
        /// <summary>
        /// Maps each available value to its display text; null unless AvailableValueNamesAttribute
        /// is present.
        /// </summary>
        protected IDictionary<object, string> m_availableValueNames;
        /// <summary>
        /// Name of a sibling settings property that supplies the value list; a change of that
        /// property reloads the list.
        /// </summary>
        protected string m_availableValuesPropertyName;
        protected AccessLevel m_accessLevel;
        protected readonly bool m_canShowLevels;
        protected double? m_minWidth;
        protected double? m_minHeight;

        protected readonly IAccessManager m_accessManager;

        protected string m_format;

        /// <summary>
        /// The name must match a public property of the settings object's runtime type, since the
        /// chained constructor reads attributes from the PropertyInfo found here.
        /// </summary>
        public BaseSettingViewModel(string propertyName, ISettings settings, IList<ResourceManager> resourceManagers = null, bool canShowLevels = true)
            : this(settings.GetType().GetProperty(propertyName), settings, resourceManagers, canShowLevels)
        {
        }

        public BaseSettingViewModel(PropertyInfo propertyInfo, ISettings settings, IList<ResourceManager> resourceManagers = null, bool canShowLevels = true)
        {
            m_propertyInfo = propertyInfo;
            m_settings = settings;
            m_canShowLevels = canShowLevels;
            // Subscribed first; the handler only compares against m_propertyInfo and
            // m_availableValuesPropertyName, and both are checked at call time.
            m_settings.PropertyChanged += OnSettingsPropertyChanged;

            // The display name is the Description text if present, otherwise the property name;
            // ResolveResource then uses that text as a resource key.
            DescriptionAttribute descriptionAttribute = m_propertyInfo.GetCustomAttribute<DescriptionAttribute>(true);
            if (descriptionAttribute != null)
                m_name = descriptionAttribute.Description;
            else
                m_name = m_propertyInfo.Name;
            ResolveResource(resourceManagers, ref m_name);

            // Sources are tried in a fixed precedence: sibling property, resolver, list, range,
            // then enum values; only the first one found is used.
            AvailableValuesPropertyAttribute availableValuesPropertyAttribute = m_propertyInfo.GetCustomAttribute<AvailableValuesPropertyAttribute>(true);
            if (availableValuesPropertyAttribute != null)
            {
                m_availableValuesPropertyName = availableValuesPropertyAttribute.PropertyName;
                // The result is ignored, so a missing sibling property, or one whose type is not
                // IList<object>, leaves m_availableValues null.
                UpdateAvailableValuesFromProperty();
            }
            else
            {
                var availableValuesResolverAttribute = m_propertyInfo.GetCustomAttribute<AvailableValuesResolverAttribute>(true);
                if (availableValuesResolverAttribute != null)
                    m_availableValues = availableValuesResolverAttribute.GetValues(m_settings);
                else
                {
                    var availableValuesListAttribute = m_propertyInfo.GetCustomAttribute<AvailableValuesListAttribute>(true);
                    if (availableValuesListAttribute != null)
                        m_availableValues = availableValuesListAttribute.GetValues(m_settings);
                    else
                    {
                        var availableValuesRangeAttribute = m_propertyInfo.GetCustomAttribute<AvailableValuesRangeAttribute>(true);
                        if (availableValuesRangeAttribute != null)
                            m_availableValues = availableValuesRangeAttribute.GetValues(m_settings);
                        else if (m_propertyInfo.PropertyType.IsEnum)
                        {
                            // Enum.GetValues yields the constants sorted by their underlying
                            // value, so that is the order shown.
                            var entries = new List<object>();
                            m_availableValues = entries;
                            foreach (object val in Enum.GetValues(m_propertyInfo.PropertyType))
                                entries.Add(val);
                        }
                    }
                }
            }

            // Exclusions apply only when the values ended up as an IList<object>; the enum branch
            // builds a List<object> so it qualifies, while other sources depend on what their
            // attribute returns. Removal works on a copy, so the source list stays whole.
            if (m_availableValues is IList<object> availableValuesList)
            {
                ExcludedValuesAttribute excludedValuesAttribute = m_propertyInfo.GetCustomAttribute<ExcludedValuesAttribute>();
                if (excludedValuesAttribute != null)
                {
                    // Removal happens on a fresh copy, so the list returned by the attribute or
                    // the sibling property is never changed.
                    m_availableValues = availableValuesList = new List<object>(availableValuesList);
                    IList<object> excludedValues = excludedValuesAttribute.GetValues(m_settings);
                    // Remove matches with Equals and drops only the first match, so a value listed
                    // twice in the source survives once; excluded values not in the list are
                    // ignored.
                    if (excludedValues != null)
                        foreach (object value in excludedValues)
                            availableValuesList.Remove(value);
                }
            }

            AvailableValueNamesAttribute availableValueNamesAttribute = m_propertyInfo.GetCustomAttribute<AvailableValueNamesAttribute>(true);
            if (availableValueNamesAttribute != null)
            {
                IEnumerable<string> valueNames = availableValueNamesAttribute.Values;
                // Zip pairs names with values by position and stops at the shorter sequence: three
                // names over two values give two entries. This needs a non-null value list, and
                // ToDictionary throws on a duplicate or null value.
                m_availableValueNames = valueNames.Zip(m_availableValues, (name, avail) => (name, avail)).ToDictionary(x => x.avail, x => x.name);
            }

            // Without IndexAttribute the index stays 0.
            IndexAttribute indexAttribute = m_propertyInfo.GetCustomAttribute<IndexAttribute>(true);
            if (indexAttribute != null)
                m_index = indexAttribute.Index;

            GroupAttribute groupAttribute = m_propertyInfo.GetCustomAttribute<GroupAttribute>(true);
            if (groupAttribute != null)
            {
                m_group = groupAttribute.Name;
                // Copied before ResolveResource replaces m_group with its localized text.
                m_globalGroup = m_group;
                ResolveResource(resourceManagers, ref m_group);
            }

            if (propertyInfo.IsDefined(typeof(FormatAttribute), true))
            {
                FormatAttribute format = m_propertyInfo.GetCustomAttribute<FormatAttribute>(true);
                m_format = format.Format;
            }

            MinWidthAttribute minWidth = propertyInfo.GetCustomAttribute<MinWidthAttribute>(true);
            if (minWidth != null)
                m_minWidth = minWidth.MinWidth;

            MinHeightAttribute minHeight = propertyInfo.GetCustomAttribute<MinHeightAttribute>(true);
            if (minHeight != null)
                m_minHeight = minHeight.MinHeight;

            // A forced level is used as given; otherwise the settings object decides, and it
            // receives the attribute's level along with the property name.
            AccessLevelAttribute accessLevelAttribute = propertyInfo.GetCustomAttribute<AccessLevelAttribute>(true);
            if (accessLevelAttribute != null)
            {
                if (accessLevelAttribute.Forced)
                {
                    m_accessLevel = accessLevelAttribute.Level;
                }
                else
                {
                    m_accessLevel = m_settings.GetAccessLevel(propertyInfo.Name, accessLevelAttribute.Level);
                }
            }
            else
            {
                m_accessLevel = m_settings.GetAccessLevel(propertyInfo.Name);
            }

            // The access manager is optional; without it ShowAccessLevel is false and AccessLevels
            // is null.
            m_accessManager = SeldavexServiceProvider.ResolveOrDefault<IAccessManager>();
            if (m_accessManager != null)
            {
                m_accessManager.PropertyChanged += OnAccessManagerPropertyChanged;
            }
        }

        /// <summary>
        /// Returns false only when no sibling name is set or no such property exists. It returns
        /// true even when the property type is not IList&lt;object&gt; and the list was left as it
        /// was, so the change handler still raises AvailableValues.
        /// </summary>
        private bool UpdateAvailableValuesFromProperty()
        {
            if (string.IsNullOrEmpty(m_availableValuesPropertyName))
                return false;

            PropertyInfo availableValuesPropertyInfo = m_settings.GetType().GetProperty(m_availableValuesPropertyName);
            if (availableValuesPropertyInfo == null)
                return false;

            // IList<T> is invariant, so a List<object> property passes this check but a
            // List<string> property does not.
            if (typeof(IList<object>).IsAssignableFrom(availableValuesPropertyInfo.PropertyType))
                m_availableValues = (IList<object>)availableValuesPropertyInfo.GetValue(m_settings, null);

            return true;
        }

        /// <summary>
        /// Each manager is asked in order, with the current text as the key; the first non-empty
        /// result replaces name and ends the search, otherwise name stays as it was.
        /// </summary>
        private bool ResolveResource(IList<ResourceManager> resourceManagers, ref string name)
        {
            if (resourceManagers != null)
            {
                foreach (ResourceManager cultureResourceManager in resourceManagers)
                {
                    string localizedName = cultureResourceManager.GetString(name);
                    if (!string.IsNullOrEmpty(localizedName))
                    {
                        name = localizedName;
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Called once, through the View getter. A ViewAttribute names the view type directly;
        /// otherwise the factory chooses one from the property's type.
        /// </summary>
        private UIElement CreateView()
        {
            UIElement view;

            ViewAttribute viewAttribute = m_propertyInfo.GetCustomAttribute<ViewAttribute>(true);
            if (viewAttribute != null)
                view = SettingViewFactory.GetSettingsView(this, viewAttribute.ViewType);
            else
                view = SettingViewFactory.GetSettingsView(this, m_propertyInfo.PropertyType);

            VisibilityBindingAttribute visibilityBindingAttribute = m_propertyInfo.GetCustomAttribute<VisibilityBindingAttribute>(true);
            if (visibilityBindingAttribute != null)
            {
                // The binding path is resolved against the settings object, not this view model,
                // so a sibling settings property can hide this item.
                BindingOperations.SetBinding(view, UIElement.VisibilityProperty, new Binding(visibilityBindingAttribute.Path)
                {
                    Converter = new VisibilityConverter(visibilityBindingAttribute.Inversed),
                    Source = m_settings,
                });
            }

            EnabledBindingAttribute enabledBindingAttribute = m_propertyInfo.GetCustomAttribute<EnabledBindingAttribute>(true);
            if (enabledBindingAttribute != null)
            {
                // Without Inversed no converter is set, so the bound property must itself supply
                // the enabled state; with Inversed, BoolConverter is given true.
                BindingOperations.SetBinding(view, UIElement.IsEnabledProperty, new Binding(enabledBindingAttribute.Path)
                {
                    Converter = enabledBindingAttribute.Inversed ? new BoolConverter(true) : null,
                    Source = m_settings,
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                    Mode = BindingMode.OneWay,
                });
            }

            return view;
        }

        /// <summary>
        /// Changes to the edited property are raised under ValuePropertyName, which subclasses can
        /// override, together with FormattedValue, since both are derived from the same stored
        /// value.
        /// </summary>
        private void OnSettingsPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            if (args.PropertyName == m_propertyInfo.Name)
            {
                OnPropertyChanged(ValuePropertyName);
                OnPropertyChanged(nameof(FormattedValue));
            }
            else if (m_availableValuesPropertyName != null && args.PropertyName == m_availableValuesPropertyName)
            {
                if (UpdateAvailableValuesFromProperty())
                    OnPropertyChanged(nameof(AvailableValues));
            }
        }

        /// <summary>
        /// Translates access-manager property names into the names this item exposes to bindings.
        /// </summary>
        private void OnAccessManagerPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            switch (args.PropertyName)
            {
                case nameof(IAccessManager.AvailableAccessLevels):
                    OnPropertyChanged(nameof(AccessLevels));
                    break;
                case nameof(IAccessManager.CanEditAccessLevels):
                    OnPropertyChanged(nameof(ShowAccessLevel));
                    break;
            }
        }

        /// <summary>
        /// Uses the virtual Value, so subclass conversions apply. For example, the format "{0:F2}"
        /// with the value 3.14159 gives "3.14" in the current culture; without a format the value's
        /// own ToString is used.
        /// </summary>
        public virtual string FormattedValue => string.Format(m_format ?? "{0}", Value);

        protected virtual string ValuePropertyName => nameof(Value);

        public virtual IEnumerable<object> AvailableValues => m_availableValues;

        public IDictionary<object, string> AvailableValueNames => m_availableValueNames;

        public virtual object Value
        {
            get { return m_propertyInfo.GetValue(m_settings, null); }
            set
            {
                // Equals compares the boxed values, so writing a value equal to the current one
                // never calls the settings setter.
                if (Equals(value, Value))
                    return;

                m_propertyInfo.SetValue(m_settings, value, null);
            }
        }

        /// <summary>
        /// The == operator on the interface compares references, so only the very instance passed
        /// to the constructor matches.
        /// </summary>
        public bool Contains(ISettings settings)
        {
            return settings == m_settings;
        }

        public virtual int Index => m_index;

        public virtual string Name => m_name;

        /// <summary>
        /// Built once and cached; later changes to attributes or bindings do not rebuild it.
        /// </summary>
        public virtual UIElement View => m_view ?? (m_view = CreateView());

        public virtual string Group => m_group;

        public double? MinWidth => m_minWidth;

        public double? MinHeight => m_minHeight;

        public virtual PropertyInfo PropertyInfo => m_propertyInfo;

        public virtual AccessLevel AccessLevel
        {
            get { return m_accessLevel; }
            set
            {
                if (value == m_accessLevel)
                    return;

                m_accessLevel = value;

                // The new level is stored in the settings object before the change is raised, so
                // listeners that read it back see the stored level.
                m_settings.SetAccessLevel(m_propertyInfo.Name, m_accessLevel);
                OnPropertyChanged(nameof(AccessLevel));
            }
        }

        public virtual bool ShowAccessLevel
        {
            get
            {
                // Both conditions must hold: this item allows levels to be shown, and an access
                // manager exists and allows editing.
                return (m_canShowLevels && (m_accessManager?.CanEditAccessLevels ?? false));
            }
        }

        public virtual IList<AccessLevel> AccessLevels
        {
            get
            {
                return m_accessManager?.AvailableAccessLevels;
            }
        }
    }

    /// <summary>
    /// Accepts only DateTime or DateTime? properties; Min and Max come from DateTimeValuesAttribute
    /// and are otherwise null.
    /// </summary>
    public class DateTimeSettingViewModel : BaseSettingViewModel
    {
        private DateTime? m_min;
        private DateTime? m_max;

        public DateTimeSettingViewModel(PropertyInfo propertyInfo, ISettings source, bool canShowLevels, IList<ResourceManager> resourceManagers = null)
            : base(propertyInfo, source, resourceManagers, canShowLevels)
        {
            if (propertyInfo.PropertyType != typeof(DateTime) && propertyInfo.PropertyType != typeof(DateTime?))
                throw new ArgumentException("propertyInfo must have a propertyType that is DateTime");

            if (m_propertyInfo.IsDefined(typeof(DateTimeValuesAttribute), true))
            {
                DateTimeValuesAttribute dateTimeValuesAttribute = m_propertyInfo.GetCustomAttribute<DateTimeValuesAttribute>(true);
                m_min = dateTimeValuesAttribute.Min;
                m_max = dateTimeValuesAttribute.Max;
            }
        }

        /// <summary>
        /// Hides the base Value with a typed one for bindings on this class; base members such as
        /// FormattedValue still call the base Value. Both share the name "Value", so the change
        /// notification matches.
        /// </summary>
        public new DateTime? Value
        {
            get { return (DateTime?)m_propertyInfo.GetValue(m_settings, null); }
            set
            {
                if (value == Value)
                    return;

                // Null on a non-nullable DateTime property keeps the stored date, since SetValue on
                // such a property would assign default(DateTime).
                if (!value.HasValue && m_propertyInfo.PropertyType == typeof(DateTime))
                    return;

                m_propertyInfo.SetValue(m_settings, value, null);
            }
        }

        /// <summary>
        /// Plain setters that raise no change notification.
        /// </summary>
        public DateTime? Min { get { return m_min; } set { m_min = value; } }

        public DateTime? Max { get { return m_max; } set { m_max = value; } }
    }

    /// <summary>
    /// Numeric setting item that clamps the value to a range and rounds it to a step; m_type
    /// selects the CLR type read and written, which the int and double subclasses change.
    /// </summary>
    public class DecimalSettingViewModel : BaseSettingViewModel
    {
        /// <summary>
        /// Without AvailableValuesRangeAttribute the range covers all decimals and the step stays
        /// 0, which turns rounding off.
        /// </summary>
        private readonly decimal m_min;
        private readonly decimal m_max;
        private readonly decimal m_step;
        /// <summary>
        /// Subclass constructors set this only after this constructor has finished, so code run
        /// during construction sees decimal.
        /// </summary>
        protected Type m_type;

        public DecimalSettingViewModel(PropertyInfo propertyInfo, ISettings source, bool canShowLevels, IList<ResourceManager> resourceManagers = null)
            : base(propertyInfo, source, resourceManagers, canShowLevels)
        {
            m_type = typeof(decimal);
            if (m_propertyInfo.IsDefined(typeof(AvailableValuesRangeAttribute), true))
            {
                AvailableValuesRangeAttribute availableValuesRangeAttribute = m_propertyInfo.GetCustomAttribute<AvailableValuesRangeAttribute>(true);
                m_min = availableValuesRangeAttribute.Min;
                m_max = availableValuesRangeAttribute.Max;
                m_step = availableValuesRangeAttribute.Step;
            }
            else
            {
                m_min = decimal.MinValue;
                m_max = decimal.MaxValue;
            }
        }

        /// <summary>
        /// Unboxing to decimal? works only while m_type is decimal, which is why the int and double
        /// subclasses hide this with their own type.
        /// </summary>
        public decimal? NumberValue
        {
            get { return (decimal?)Value; }
            set
            {
                Value = value;
            }
        }

        /// <summary>
        /// A null or empty-string value reads as 0 of m_type; any other value goes through
        /// Convert.ChangeType. For example, the string "2.5" with m_type decimal gives 2.5m, parsed
        /// with the current culture.
        /// </summary>
        protected virtual object GetPropertyValue()
        {
            object propValue = m_propertyInfo.GetValue(m_settings, null);
            if (propValue == null || propValue is string s && string.IsNullOrEmpty(s))
                return Convert.ChangeType(0, m_type);
            return Convert.ChangeType(propValue, m_type);
        }

        /// <summary>
        /// Called only with a value present, since the Value setter always supplies one.
        /// </summary>
        protected virtual void SetPropertyValue(decimal? value)
        {
            m_propertyInfo.SetValue(m_settings, Convert.ChangeType(value, m_type), null);
        }

        public override object Value
        {
            get
            {
                return GetPropertyValue();
            }
            set
            {
                // Compared with the converted current value, so the boxed types must match: int 5
                // against a stored int 5 returns early, but decimal 5m against it does not.
                if (Equals(value, Value))
                    return;

                // Null and empty strings become 0, so dValue always has a value and the branch
                // below always runs.
                decimal? dValue = value == null || (value is string s && string.IsNullOrEmpty(s))
                    ? default(decimal)
                    : (decimal)Convert.ChangeType(value, typeof(decimal));

                if (dValue.HasValue)
                {
                    // Clamping happens before step rounding. With min 0, max 10 and step 0.5, the
                    // input 12.3 clamps to 10 and stays 10. The input 3.3 gives 6.6, which rounds
                    // to 7 and becomes 3.5, while 3.25 gives 6.5, which rounds to even 6 and
                    // becomes 3.0. If a bound is not a multiple of the step, rounding can move the
                    // value past that bound.
                    if (dValue.Value < m_min)
                        dValue = m_min;
                    if (dValue.Value > m_max)
                        dValue = m_max;
                    if (m_step != 0)
                    {
                        dValue = Math.Round(dValue.Value / m_step) * m_step;
                    }

                    // Converted to m_type here; for int any fraction left after rounding goes to
                    // the nearest integer, halves to the even one, and a value outside the int
                    // range throws.
                    SetPropertyValue(dValue);
                }
            }
        }
    }

    /// <summary>
    /// Reads and writes the property as int; range, step and clamping are inherited from the
    /// decimal logic.
    /// </summary>
    public class IntSettingViewModel : DecimalSettingViewModel
    {
        public IntSettingViewModel(PropertyInfo propertyInfo, ISettings source, bool canShowLevels, IList<ResourceManager> resourceManagers = null)
            : base(propertyInfo, source, canShowLevels, resourceManagers)
        {
            m_type = typeof(int);

            if (propertyInfo.PropertyType != typeof(int) && propertyInfo.PropertyType != typeof(int?))
                throw new ArgumentException("propertyInfo must have a propertyType that is Int32");
        }

        /// <summary>
        /// Value already returns a boxed int here, so the cast unboxes directly; the setter hands a
        /// boxed int, or null, back to the decimal logic.
        /// </summary>
        public new int? NumberValue
        {
            get { return (int?)Value; }
            set
            {
                Value = value;
            }
        }
    }

    /// <summary>
    /// Same as the int variant, but reads and writes the property as double.
    /// </summary>
    public class DoubleSettingViewModel : DecimalSettingViewModel
    {
        public DoubleSettingViewModel(PropertyInfo propertyInfo, ISettings source, bool canShowLevels, IList<ResourceManager> resourceManagers = null)
            : base(propertyInfo, source, canShowLevels, resourceManagers)
        {
            m_type = typeof(double);

            if (propertyInfo.PropertyType != typeof(double) && propertyInfo.PropertyType != typeof(double?))
                throw new ArgumentException("propertyInfo must have a propertyType that is double");
        }

        public new double? NumberValue
        {
            get { return (double?)Value; }
            set
            {
                Value = value;
            }
        }
    }

    /// <summary>
    /// Shows a reset button instead of an editor; its command restores every shown property in this
    /// item's group.
    /// </summary>
    public class ResetButtonSettingViewModel : BaseSettingViewModel
    {
        private UIElement m_rbView;

        public ResetButtonSettingViewModel(PropertyInfo propertyInfo, ISettings source, bool canShowLevels = true, IList<ResourceManager> resourceManagers = null)
            : base(propertyInfo, source, resourceManagers, canShowLevels)
        {
            ResetCommand = new ManualCommand(Reset);
        }

        /// <summary>
        /// Scans all public properties of the settings type and skips those marked DoNotShow or
        /// without a GroupAttribute. Properties whose raw group name equals m_globalGroup, this one
        /// included, get their DefaultAttribute value, or else the type's default. For example, an
        /// int without a default becomes 0 and a string becomes null.
        /// </summary>
        private void Reset()
        {
            PropertyInfo[] properties = m_settings.GetType().GetProperties();

            foreach (PropertyInfo prop in properties.Where(n => !n.IsDefined(typeof(DoNotShowAttribute), true)))
            {
                if (prop.IsDefined(typeof(GroupAttribute), true))
                {
                    GroupAttribute attribute = prop.GetCustomAttribute<GroupAttribute>(true);
                    if (attribute.Name == m_globalGroup)
                    {
                        if (prop.IsDefined(typeof(DefaultAttribute), true))
                        {
                            prop.SetValue(m_settings, prop.GetCustomAttribute<DefaultAttribute>().Value);
                        }
                        else
                        {
                            object value = prop.PropertyType.IsValueType ? Activator.CreateInstance(prop.PropertyType) : null;
                            prop.SetValue(m_settings, value);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Uses its own cache, so the base view factory is never consulted for this item.
        /// </summary>
        public override UIElement View => m_rbView ?? (m_rbView = new GroupResetView(this));

        public ICommand ResetCommand { get; }
    }
}
