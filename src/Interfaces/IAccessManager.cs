using System.Collections.Generic;
using System.ComponentModel;
using Common.Interfaces.Enums;

namespace Common.Interfaces.Access
{
    /// <summary>
    /// Optional source of the access levels an entry can be given; a program registers one with
    /// SeldavexServiceProvider.
    /// </summary>
    public interface IAccessManager : INotifyPropertyChanged
    {
        IList<AccessLevel> AvailableAccessLevels { get; }

        bool CanEditAccessLevels { get; }
    }
}
