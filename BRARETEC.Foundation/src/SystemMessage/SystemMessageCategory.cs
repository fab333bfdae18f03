namespace BRARETEC.Foundation.SystemMessage
{
    public enum SystemMessageCategory
    {
        Critical,
        Error,
        Warning,
        Information,
        Emergency,
        LifeAlert,
        Service,
        // Not zero: the empty message (a new SystemMessageInfo) must not read as None.
        None
    }
}
