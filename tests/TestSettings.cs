/*
 * Test fixtures for a settings UI. TestSettings keeps every property value in one dictionary keyed
 * by the calling property's name and raises PropertyChanged on each set. Its attributes exercise
 * grouping, formatting, value lists, ranges, exclusions, access levels and defaults.
 * CountResolverAttribute derives available values from the Count setting, Events records change
 * names from a source, TestAccessManager raises access-manager changes on demand, and
 * DictionaryResources answers resource lookups from a supplied dictionary.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Resources;
using System.Runtime.CompilerServices;
using Common.Config.Attributes;
using Common.Interfaces.Access;
using Common.Interfaces.Enums;
using Common.Interfaces.Setup;

namespace Common.SettingsUi.Tests
{
    public enum Mode { Off, Low, High }

    /// <summary>
    /// The caller's part: settings whose setters raise PropertyChanged and that keep access levels
    /// per property name.
    /// </summary>
    public class TestSettings : ISettings
    {
        /// <summary>
        /// Backing store for every property; a property never set has no entry and reads as its
        /// type's default.
        /// </summary>
        private readonly Dictionary<string, object> m_values = new Dictionary<string, object>();

        public event PropertyChangedEventHandler PropertyChanged;

        public Dictionary<string, AccessLevel> Levels { get; } = new Dictionary<string, AccessLevel>();

        /// <summary>
        /// Property names with no entry in Levels fall back to defaultLevel, which is User unless
        /// the caller passes another.
        /// </summary>
        public AccessLevel GetAccessLevel(string propertyName, AccessLevel defaultLevel = AccessLevel.User)
            => Levels.TryGetValue(propertyName, out AccessLevel level) ? level : defaultLevel;

        public void SetAccessLevel(string propertyName, AccessLevel level) => Levels[propertyName] = level;

        /// <summary>
        /// CallerMemberName fills in the property's own name, so each getter reads its own entry. A
        /// missing entry gives default(T), for example 0 for Count and null for When, and a stored
        /// value of another type makes the cast throw.
        /// </summary>
        private T Get<T>([CallerMemberName] string name = null) => m_values.TryGetValue(name, out object value) ? (T)value : default;

        private void Set(object value, [CallerMemberName] string name = null)
        {
            // The value is stored before the event is raised, so handlers that read the property
            // see the new value; the event is raised even when the value is unchanged.
            m_values[name] = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        [Description("TitleKey"), Group("GeneralKey"), Index(3), Format("<{0}>")]
        public string Title { get => Get<string>(); set => Set(value); }

        public string Plain { get => Get<string>(); set => Set(value); }

        [AvailableValuesProperty(nameof(Choices)), ExcludedValues("x")]
        public string Chosen { get => Get<string>(); set => Set(value); }

        public List<object> Choices { get => Get<List<object>>(); set => Set(value); }

        [CountResolver, AvailableValuesList("list"), AvailableValuesRange(1, 2, 1)]
        public object Resolved { get => Get<object>(); set => Set(value); }

        [AvailableValuesList("a", "b", "c"), ExcludedValues("b"), AvailableValuesRange(1, 2, 1)]
        public object Listed { get => Get<object>(); set => Set(value); }

        [AvailableValuesRange(1, 2, 0.5)]
        public decimal Ratio { get => Get<decimal>(); set => Set(value); }

        [ExcludedValues(Mode.Low), AvailableValueNames("Off!", "High!")]
        public Mode Mode { get => Get<Mode>(); set => Set(value); }

        [AccessLevel(AccessLevel.Service)]
        public string Guarded { get => Get<string>(); set => Set(value); }

        [AccessLevel(AccessLevel.Administrator, true)]
        public string Locked { get => Get<string>(); set => Set(value); }

        [DateTimeValues("2020-01-31")]
        public DateTime? When { get => Get<DateTime?>(); set => Set(value); }

        public DateTime Since { get => Get<DateTime>(); set => Set(value); }

        [AvailableValuesRange(0, 100, 5)]
        public int? Percent { get => Get<int?>(); set => Set(value); }

        [Group("Reset")]
        public double Factor { get => Get<double>(); set => Set(value); }

        [Group("Reset"), Default(7)]
        public int Count { get => Get<int>(); set => Set(value); }

        [Group("Reset")]
        public string Label { get => Get<string>(); set => Set(value); }

        [Group("Reset"), DoNotShow, Default(9)]
        public int Hidden { get => Get<int>(); set => Set(value); }

        [Group("Other"), Default(1)]
        public int Elsewhere { get => Get<int>(); set => Set(value); }

        [AvailableValuesList("x", "y")]
        public string Pick { get => Get<string>(); set => Set(value); }
    }

    /// <summary>
    /// Values computed from the settings: 0 up to the Count setting.
    /// </summary>
    public class CountResolverAttribute : AvailableValuesResolverAttribute
    {
        public override IEnumerable<object> GetValues(ISettings settings)
        {
            // Only works with TestSettings, since any other ISettings fails the cast. The bound is
            // inclusive: Count 2 yields 0, 1, 2, Count 0 yields only 0, and a negative Count
            // yields nothing. Values are produced lazily, so they reflect Count at enumeration
            // time.
            for (int i = 0; i <= ((TestSettings)settings).Count; i++)
                yield return i;
        }
    }

    public static class Events
    {
        /// <summary>
        /// The names of the property changes the source raises from now on.
        /// </summary>
        public static List<string> Raised(INotifyPropertyChanged source)
        {
            var names = new List<string>();
            // Only changes raised after this call are recorded, and the handler stays attached, so
            // the list keeps growing for the source's lifetime.
            source.PropertyChanged += (sender, args) => names.Add(args.PropertyName);
            return names;
        }
    }

    public class TestAccessManager : IAccessManager
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public IList<AccessLevel> AvailableAccessLevels { get; set; }

        public bool CanEditAccessLevels { get; set; }

        /// <summary>
        /// Lets a test send a change notification without changing any property; nothing happens
        /// when there is no subscriber.
        /// </summary>
        public void Raise(string propertyName) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    public class DictionaryResources : ResourceManager
    {
        private readonly Dictionary<string, string> m_strings;

        public DictionaryResources(Dictionary<string, string> strings)
        {
            // Keeps the caller's dictionary itself, so later edits to it show up in lookups.
            m_strings = strings;
        }

        /// <summary>
        /// Names missing from the dictionary give null.
        /// </summary>
        public override string GetString(string name) => m_strings.GetValueOrDefault(name);
    }
}
