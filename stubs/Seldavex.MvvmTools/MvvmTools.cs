// Stand-in for the maker's Seldavex.MvvmTools toolkit, which cannot be had here: only the members
// that Common.SettingsUi calls, written from those callers.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;

namespace Seldavex.MvvmTools.Helpers.Implementations
{
    public class PropertyChangeHelper : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}

namespace Seldavex.MvvmTools.Services
{
    /// <summary>
    /// One instance registered per type.
    /// </summary>
    public static class SeldavexServiceProvider
    {
        private static readonly Dictionary<Type, object> s_instances = new Dictionary<Type, object>();

        public static void Register<T>(T instance)
        {
            lock (s_instances)
                s_instances[typeof(T)] = instance;
        }

        public static T ResolveOrDefault<T>()
        {
            lock (s_instances)
                return s_instances.TryGetValue(typeof(T), out object instance) ? (T)instance : default;
        }
    }
}

namespace Seldavex.MvvmTools.Commands
{
    /// <summary>
    /// Runs its action; always executable.
    /// </summary>
    public class ManualCommand : ICommand
    {
        private readonly Action m_action;

        public ManualCommand(Action action)
        {
            m_action = action;
        }

        public event EventHandler CanExecuteChanged { add { } remove { } }

        public bool CanExecute(object parameter) => true;

        public void Execute(object parameter) => m_action();
    }
}

namespace Seldavex.MvvmTools.Converters
{
    /// <summary>
    /// true shows the element and false collapses it, swapped when inversed.
    /// </summary>
    public class VisibilityConverter : IValueConverter
    {
        private readonly bool m_inversed;

        public VisibilityConverter(bool inversed)
        {
            m_inversed = inversed;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            => (value is true) != m_inversed ? Visibility.Visible : Visibility.Collapsed;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            => throw new NotSupportedException();
    }

    /// <summary>
    /// Passes a bool through, or its negation when inverse, both ways.
    /// </summary>
    public class BoolConverter : IValueConverter
    {
        private readonly bool m_inverse;

        public BoolConverter(bool inverse)
        {
            m_inverse = inverse;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            => value is bool b ? b != m_inverse : value;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            => Convert(value, targetType, parameter, culture);
    }
}
