namespace Common.Interfaces.Enums
{
    /// <summary>
    /// Who may see or edit a setting, lowest first.
    /// </summary>
    public enum AccessLevel
    {
        User,
        Service,
        Administrator,
    }
}
