using System.ComponentModel;
using Common.Interfaces.Enums;

namespace Common.Interfaces.Setup
{
    /// <summary>
    /// A settings object whose annotated properties the view models edit. It raises PropertyChanged
    /// for its properties and keeps an access level per property name. The library's caller
    /// implements it.
    /// </summary>
    public interface ISettings : INotifyPropertyChanged
    {
        /// <summary>
        /// The stored level of the property, or defaultLevel when none is stored.
        /// </summary>
        AccessLevel GetAccessLevel(string propertyName, AccessLevel defaultLevel = AccessLevel.User);

        void SetAccessLevel(string propertyName, AccessLevel level);
    }
}
