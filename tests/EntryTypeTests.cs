/*
 * Checks the typed entries. The date, decimal, int and double entries refuse other property types
 * and adjust what they write. The choice entries, which take a property name, build their choices
 * from a list or from enum members less exclusions, with an optional null string first. xUnit
 * builds a new instance per test, so each test gets a fresh TestSettings.
 */
using System;
using System.Collections.Specialized;
using Common.SettingsUi.ViewModels;
using Seldavex.MvvmTools.Collections;
using Xunit;

namespace Common.SettingsUi.Tests
{
    public class EntryTypeTests
    {
        private readonly TestSettings m_settings = new TestSettings();

        private static System.Reflection.PropertyInfo Property(string name) => typeof(TestSettings).GetProperty(name);

        [Fact]
        public void Date_entry_is_typed_bounded_and_refuses_other_types()
        {
            var entry = new DateTimeSettingViewModel(Property(nameof(TestSettings.When)), m_settings, true);

            entry.Value = new DateTime(2021, 5, 1);

            Assert.Equal(new DateTime(2021, 5, 1), m_settings.When);
            Assert.Equal(new DateTime(2020, 1, 31), entry.Min);
            Assert.Null(entry.Max);

            // Clearing a date that cannot be null keeps the stored date.
            var since = new DateTimeSettingViewModel(Property(nameof(TestSettings.Since)), m_settings, true);
            since.Value = new DateTime(2021, 5, 1);
            since.Value = null;
            Assert.Equal(new DateTime(2021, 5, 1), m_settings.Since);
            Assert.Throws<ArgumentException>(() => new DateTimeSettingViewModel(Property(nameof(TestSettings.Plain)), m_settings, true));
        }

        [Fact]
        public void Decimal_entry_clamps_to_the_range_and_rounds_to_the_step()
        {
            var entry = new DecimalSettingViewModel(Property(nameof(TestSettings.Ratio)), m_settings, true);

            // Ratio's choices are 1, 1.5 and 2. So 1.3 rounds to the nearest step, 1.5; 5 clamps
            // to the top, 2; and 0 written through NumberValue clamps to the bottom, 1.
            entry.Value = 1.3m;
            Assert.Equal(1.5m, m_settings.Ratio);
            entry.Value = 5m;
            Assert.Equal(2m, m_settings.Ratio);
            entry.NumberValue = 0m;
            Assert.Equal(1m, m_settings.Ratio);
        }

        [Fact]
        public void Int_entry_reads_null_as_zero_and_stores_text_input_as_int()
        {
            var entry = new IntSettingViewModel(Property(nameof(TestSettings.Percent)), m_settings, true);
            Assert.Equal(0, entry.NumberValue);

            // The string is parsed and the stored int is 40, not 42, so the entry adjusts the
            // number before writing it.
            entry.Value = "42";

            Assert.Equal(40, m_settings.Percent);
        }

        [Fact]
        public void Double_entry_without_range_stores_input_unrounded_and_empty_input_as_zero()
        {
            var entry = new DoubleSettingViewModel(Property(nameof(TestSettings.Factor)), m_settings, true);

            // With no range there is nothing to round to, so 2.75 is kept; an empty string stores
            // 0.
            entry.Value = 2.75;
            Assert.Equal(2.75, m_settings.Factor);
            entry.Value = "";
            Assert.Equal(0, m_settings.Factor);
        }

        [Fact]
        public void Numeric_entries_refuse_other_property_types()
        {
            Assert.Throws<ArgumentException>(() => new IntSettingViewModel(Property(nameof(TestSettings.Factor)), m_settings, true));
            Assert.Throws<ArgumentException>(() => new DoubleSettingViewModel(Property(nameof(TestSettings.Percent)), m_settings, true));
        }

        [Fact]
        public void Fixed_choices_start_with_the_null_string_which_writes_null()
        {
            m_settings.Label = "a";
            BaseSettingViewModel entry = new StaticSettingViewModel<string>(nameof(TestSettings.Label), m_settings, true, values: new[] { "a", "b" }, nullString: "(none)");

            // The null string heads the list, before the fixed values. Choosing it writes null,
            // and a null value formats back as the null string.
            Assert.Equal(new object[] { "(none)", "a", "b" }, entry.AvailableValues);
            entry.Value = "(none)";
            Assert.Null(m_settings.Label);
            Assert.Equal("(none)", entry.FormattedValue);
        }

        [Fact]
        public void Fixed_and_live_choices_take_list_or_enum_members_less_exclusions()
        {
            // Given a list, the fixed entry puts it ahead of the choices the live entry finds for
            // the same property, "x" and "y". For Mode, both entries take the enum members less
            // exclusions.
            Assert.Equal(new object[] { "b", "x", "y" }, new StaticSettingViewModel<string>(nameof(TestSettings.Pick), m_settings, true, values: new[] { "b" }).AvailableValues);
            Assert.Equal(new object[] { Mode.Off, Mode.High }, new StaticSettingViewModel<Mode>(nameof(TestSettings.Mode), m_settings, true).AvailableValues);
            Assert.Equal(new object[] { "x", "y" }, new DynamicSettingViewModel<string>(nameof(TestSettings.Pick), m_settings, true).AvailableValues);
            Assert.Equal(new object[] { Mode.Off, Mode.High }, new DynamicSettingViewModel<object>(nameof(TestSettings.Mode), m_settings, true).AvailableValues);
        }

        [Fact]
        public void Live_choices_follow_the_callers_collection_after_the_null_string()
        {
            var values = new ObservableCollection<string> { "a" };
            var entry = new DynamicSettingViewModel<string>(nameof(TestSettings.Label), m_settings, true, values: values, nullString: "(none)");
            // AvailableValues is a live view: one Add to the caller's collection raises one
            // change, and the new item follows the null string.
            int changes = 0;
            ((INotifyCollectionChanged)entry.AvailableValues).CollectionChanged += (sender, args) => changes++;

            values.Add("b");

            Assert.Equal(new object[] { "(none)", "a", "b" }, entry.AvailableValues);
            Assert.Equal(1, changes);
        }

        [Fact]
        public void Live_value_is_converted_both_ways_and_null_shows_the_null_string()
        {
            // ToValue maps the stored value to the shown one, and FromValue does the reverse. So
            // "b" is stored as "B" and read back as "b", while the null string stores null.
            var entry = new DynamicSettingViewModel<string>(nameof(TestSettings.Label), m_settings, true, nullString: "(none)") { ValueConverter = new UpperCaseConverter() };

            entry.Value = "b";
            Assert.Equal("B", m_settings.Label);
            Assert.Equal("b", entry.Value);
            entry.Value = "(none)";
            Assert.Null(m_settings.Label);
            Assert.Equal("(none)", entry.Value);
        }

        /// <summary>
        /// Lower-cases what is read and upper-cases what is written, passing null through, so the
        /// test can tell which way a value went.
        /// </summary>
        private class UpperCaseConverter : IValueConverter<string>
        {
            public string ToValue(object value) => ((string)value)?.ToLowerInvariant();

            public object FromValue(string value) => value?.ToUpperInvariant();
        }
    }
}
