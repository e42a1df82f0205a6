using System.Windows;
using Common.Interfaces.Setup;

namespace Common.SettingsUi.ViewModels
{
    /// <summary>
    /// What a panel of settings entries reads of each entry.
    /// </summary>
    public interface ISettingViewModel
    {
        int Index { get; }

        string Name { get; }

        string Group { get; }

        UIElement View { get; }

        bool Contains(ISettings settings);
    }
}
