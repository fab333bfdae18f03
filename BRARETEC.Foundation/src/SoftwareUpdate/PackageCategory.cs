namespace BRARETEC.Foundation.SoftwareUpdate
{
    /// <summary>
    /// An update package is optional (0) or mandatory (1).
    /// </summary>
    public enum PackageCategory
    {
        Optional,
        Mandatory
    }
}
