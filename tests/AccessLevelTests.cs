/*
 * Checks how an entry's access level is read from and written to the settings, and how a
 * registered IAccessManager decides whether levels are shown. The manager lives in the static
 * SeldavexServiceProvider, so Dispose registers null again to keep it from reaching other tests.
 * With no manager registered, an entry shows no levels and has no list of them.
 */
using System;
using System.Collections.Generic;
using Common.Interfaces.Access;
using Common.Interfaces.Enums;
using Common.SettingsUi.ViewModels;
using Seldavex.MvvmTools.Services;
using Xunit;

namespace Common.SettingsUi.Tests
{
    /// <summary>
    /// The only tests that register an access manager; they run one after another and unregister it.
    /// </summary>
    public class AccessLevelTests : IDisposable
    {
        private readonly TestSettings m_settings = new TestSettings();

        public void Dispose() => SeldavexServiceProvider.Register<IAccessManager>(null);

        /// <summary>
        /// Passing false for canShowLevels hides the levels even when a manager allows editing, as
        /// the second test checks.
        /// </summary>
        private SettingViewModel Entry(string propertyName, bool canShowLevels = true)
            => new SettingViewModel(typeof(TestSettings).GetProperty(propertyName), m_settings, null, canShowLevels);

        [Fact]
        public void Level_is_read_from_the_settings_unless_forced_and_written_back()
        {
            // With nothing stored, Guarded reads Service. Once levels are stored, Locked still
            // reads Administrator despite its stored User, so its level is forced and ignores the
            // store.
            Assert.Equal(AccessLevel.Service, Entry(nameof(TestSettings.Guarded)).AccessLevel);
            m_settings.Levels[nameof(TestSettings.Guarded)] = AccessLevel.Administrator;
            m_settings.Levels[nameof(TestSettings.Locked)] = AccessLevel.User;
            Assert.Equal(AccessLevel.Administrator, Entry(nameof(TestSettings.Guarded)).AccessLevel);
            Assert.Equal(AccessLevel.Administrator, Entry(nameof(TestSettings.Locked)).AccessLevel);

            SettingViewModel plain = Entry(nameof(TestSettings.Plain));
            List<string> raised = Events.Raised(plain);
            plain.AccessLevel = AccessLevel.Service;

            Assert.Equal(AccessLevel.Service, m_settings.Levels[nameof(TestSettings.Plain)]);
            Assert.Equal(new[] { nameof(plain.AccessLevel) }, raised);
        }

        [Fact]
        public void Registered_access_manager_decides_what_is_shown_and_its_changes_are_raised()
        {
            Assert.False(Entry(nameof(TestSettings.Plain)).ShowAccessLevel);
            Assert.Null(Entry(nameof(TestSettings.Plain)).AccessLevels);
            var manager = new TestAccessManager { CanEditAccessLevels = true, AvailableAccessLevels = new[] { AccessLevel.User, AccessLevel.Service } };
            SeldavexServiceProvider.Register<IAccessManager>(manager);

            SettingViewModel entry = Entry(nameof(TestSettings.Plain));
            Assert.True(entry.ShowAccessLevel);
            Assert.False(Entry(nameof(TestSettings.Plain), canShowLevels: false).ShowAccessLevel);
            Assert.Same(manager.AvailableAccessLevels, entry.AccessLevels);

            List<string> raised = Events.Raised(entry);
            // Each manager change is passed on as a change of the entry property it feeds:
            // AvailableAccessLevels becomes AccessLevels, and CanEditAccessLevels becomes
            // ShowAccessLevel.
            manager.Raise(nameof(IAccessManager.AvailableAccessLevels));
            manager.Raise(nameof(IAccessManager.CanEditAccessLevels));
            Assert.Equal(new[] { nameof(entry.AccessLevels), nameof(entry.ShowAccessLevel) }, raised);
        }
    }
}
