namespace BRARETEC.Foundation.SoftwareVersion
{
    /// <summary>
    /// File check result: ok, size conflict, or version conflict.
    /// </summary>
    public enum ConflictedFileTypes
    {
        Ok,
        SizeConflict,
        VersionConflict
    }
}
