using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Common.SettingsUi.ViewModels;

namespace Common.SettingsUi.Views
{
    /// <summary>
    /// Builds the editor of one entry, bound to the entry as its DataContext.
    /// </summary>
    public static class SettingViewFactory
    {
        private const string ValuePath = nameof(BaseSettingViewModel.Value);

        /// <summary>
        /// A type that is itself an element is created as the editor; otherwise the editor follows
        /// the property type: a check box, a date picker, a combo box for enums and non-numeric
        /// choices, else a text box, whose string the numeric entries convert.
        /// </summary>
        public static UIElement GetSettingsView(BaseSettingViewModel viewModel, Type type)
        {
            Type valueType = Nullable.GetUnderlyingType(type) ?? type;
            FrameworkElement view;

            if (typeof(FrameworkElement).IsAssignableFrom(type))
                view = (FrameworkElement)Activator.CreateInstance(type);
            else if (valueType == typeof(bool))
                view = Bind(new CheckBox(), ToggleButton.IsCheckedProperty, ValuePath);
            else if (valueType == typeof(DateTime))
                view = Bind(new DatePicker(), DatePicker.SelectedDateProperty, ValuePath);
            else if (valueType.IsEnum || (viewModel.AvailableValues != null && !IsNumber(valueType)))
            {
                var comboBox = new ComboBox();
                if (viewModel.AvailableValueNames != null)
                {
                    comboBox.DisplayMemberPath = "Value";
                    comboBox.SelectedValuePath = "Key";
                    Bind(comboBox, ItemsControl.ItemsSourceProperty, nameof(BaseSettingViewModel.AvailableValueNames));
                    Bind(comboBox, Selector.SelectedValueProperty, ValuePath);
                }
                else
                {
                    Bind(comboBox, ItemsControl.ItemsSourceProperty, nameof(BaseSettingViewModel.AvailableValues));
                    Bind(comboBox, Selector.SelectedItemProperty, ValuePath);
                }
                view = comboBox;
            }
            else
                view = Bind(new TextBox(), TextBox.TextProperty, ValuePath);

            view.DataContext = viewModel;
            return view;
        }

        private static bool IsNumber(Type type) => type == typeof(int) || type == typeof(double) || type == typeof(decimal);

        private static FrameworkElement Bind(FrameworkElement element, DependencyProperty property, string path)
        {
            element.SetBinding(property, path);
            return element;
        }
    }
}
