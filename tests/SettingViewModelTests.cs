/*
 * Checks SettingViewModel against TestSettings. It covers name, group, index and format, two-way
 * value binding with its events, choices less exclusions, enum display names, and the group reset.
 * Resource managers are searched in list order, and a key whose text is empty falls through to the
 * next manager.
 */
using System.Collections.Generic;
using System.Resources;
using Common.SettingsUi.ViewModels;
using Xunit;

namespace Common.SettingsUi.Tests
{
    public class SettingViewModelTests
    {
        private readonly TestSettings m_settings = new TestSettings();

        private SettingViewModel Entry(string propertyName, IList<ResourceManager> resourceManagers = null)
            => new SettingViewModel(typeof(TestSettings).GetProperty(propertyName), m_settings, resourceManagers);

        [Fact]
        public void Describes_the_entry_from_attributes_and_the_first_non_empty_resource()
        {
            // The first manager holds TitleKey as an empty string, so the second manager's "Title"
            // is used.
            var resourceManagers = new List<ResourceManager>
            {
                new DictionaryResources(new Dictionary<string, string> { ["TitleKey"] = "" }),
                new DictionaryResources(new Dictionary<string, string> { ["TitleKey"] = "Title", ["GeneralKey"] = "General", ["Plain"] = "Plain text" }),
            };
            m_settings.Title = "abc";

            SettingViewModel title = Entry(nameof(TestSettings.Title), resourceManagers);

            Assert.Equal("Title", title.Name);
            Assert.Equal("General", title.Group);
            Assert.Equal(3, title.Index);
            Assert.Equal("<abc>", title.FormattedValue);
            // Without managers the name falls back to the property name. With managers, the
            // property name is itself looked up as a key.
            Assert.Equal("Plain text", Entry(nameof(TestSettings.Plain), resourceManagers).Name);
            Assert.Equal("Plain", Entry(nameof(TestSettings.Plain)).Name);
        }

        [Fact]
        public void Value_edits_the_settings_and_follows_their_changes()
        {
            SettingViewModel entry = Entry(nameof(TestSettings.Plain));
            List<string> raised = Events.Raised(entry);

            entry.Value = "set";
            Assert.Equal("set", m_settings.Plain);
            m_settings.Plain = "changed";
            Assert.Equal("changed", entry.Value);
            // Each change, made through the entry or in the settings, raises Value and then
            // FormattedValue, so two changes give four events.
            Assert.Equal(new[] { "Value", "FormattedValue", "Value", "FormattedValue" }, raised);

            // An unchanged value is not written again.
            entry.Value = "changed";
            Assert.Equal(4, raised.Count);
        }

        [Fact]
        public void Choices_come_from_the_named_property_less_exclusions_and_follow_it()
        {
            m_settings.Choices = new List<object> { "a", "x" };
            SettingViewModel entry = Entry(nameof(TestSettings.Chosen));
            // "x" is dropped from the entry's choices while the settings' own list keeps it, so
            // the filtering works on a copy.
            Assert.Equal(new object[] { "a" }, entry.AvailableValues);
            Assert.Equal(new object[] { "a", "x" }, m_settings.Choices);
            List<string> raised = Events.Raised(entry);

            // Assigning a new list is followed by exactly one AvailableValues change on the entry.
            m_settings.Choices = new List<object> { "b", "c" };

            Assert.Equal(new object[] { "b", "c" }, entry.AvailableValues);
            Assert.Equal(new[] { nameof(entry.AvailableValues) }, raised);
        }

        [Fact]
        public void Choices_take_the_first_source_present_less_exclusions()
        {
            m_settings.Count = 2;

            Assert.Equal(new object[] { 0, 1, 2 }, Entry(nameof(TestSettings.Resolved)).AvailableValues);
            Assert.Equal(new object[] { "a", "c" }, Entry(nameof(TestSettings.Listed)).AvailableValues);
            // Ratio's choices are the decimals 1 to 2 by 0.5, as a range attribute yields them.
            Assert.Equal(new object[] { 1m, 1.5m, 2m }, Entry(nameof(TestSettings.Ratio)).AvailableValues);
        }

        [Fact]
        public void Enum_choices_drop_exclusions_and_pair_names_by_position()
        {
            SettingViewModel entry = Entry(nameof(TestSettings.Mode));

            Assert.Equal(new object[] { Mode.Off, Mode.High }, entry.AvailableValues);
            // Names pair by position with the values left after exclusion.
            Assert.Equal(new Dictionary<object, string> { [Mode.Off] = "Off!", [Mode.High] = "High!" }, entry.AvailableValueNames);
        }

        [Fact]
        public void Reset_restores_the_shown_properties_of_the_untranslated_group()
        {
            m_settings.Count = 3;
            m_settings.Label = "x";
            m_settings.Factor = 2.5;
            m_settings.Hidden = 3;
            m_settings.Elsewhere = 3;
            var resourceManagers = new List<ResourceManager> { new DictionaryResources(new Dictionary<string, string> { ["Reset"] = "Defaults" }) };
            var reset = new ResetButtonSettingViewModel(typeof(TestSettings).GetProperty(nameof(TestSettings.Label)), m_settings, true, resourceManagers);

            reset.ResetCommand.Execute(null);

            // Count, Label and Factor go back to their defaults, with Count at 7. Hidden and
            // Elsewhere keep 3, because only the shown properties of Label's group are reset.
            Assert.Equal(7, m_settings.Count);
            Assert.Null(m_settings.Label);
            Assert.Equal(0, m_settings.Factor);
            Assert.Equal(3, m_settings.Hidden);
            Assert.Equal(3, m_settings.Elsewhere);
        }
    }
}
