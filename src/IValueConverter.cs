namespace Common.SettingsUi.ViewModels
{
    /// <summary>
    /// Converts between the value stored in a settings property and the T an entry shows.
    /// </summary>
    public interface IValueConverter<T>
    {
        T ToValue(object value);

        object FromValue(T value);
    }
}
