namespace BRARETEC.Foundation.SoftwareVersion
{
    /// <summary>
    /// Marks a file as internal or external.
    /// </summary>
    public enum FileTypes
    {
        Internal,
        External
    }
}
