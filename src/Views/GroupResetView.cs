using System.Windows.Controls;
using Common.SettingsUi.ViewModels;

namespace Common.SettingsUi.Views
{
    /// <summary>
    /// A button, captioned with the entry's name, that resets the entry's group.
    /// </summary>
    public class GroupResetView : ContentControl
    {
        public GroupResetView(ResetButtonSettingViewModel viewModel)
        {
            DataContext = viewModel;
            Content = new Button { Content = viewModel.Name, Command = viewModel.ResetCommand };
        }
    }
}
