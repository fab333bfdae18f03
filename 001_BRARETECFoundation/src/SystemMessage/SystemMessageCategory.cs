namespace BRARETEC.Foundation.SystemMessage
{
    public enum SystemMessageCategory
    {
        Critical,
        Error,
        Warning,
        Information
    }
}
