namespace BRARETEC.Foundation.Diagnostics
{
    /// <summary>
    /// Orders log levels from Error (0) to Debug (3), most severe first.
    /// </summary>
    public enum LogLevel
    {
        Error,
        Warning,
        Information,
        Debug,
    }
}
