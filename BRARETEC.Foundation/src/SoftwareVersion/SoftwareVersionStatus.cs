namespace BRARETEC.Foundation.SoftwareVersion
{
    /// <summary>
    /// Version status takes implicit values 0 and 1, not the 6119 and 6121 of
    /// CoreServicesSoftwareVersion.
    /// </summary>
    public enum SoftwareVersionStatus
    {
        NeedsMigrate,
        VersionInvalid
    }
}
