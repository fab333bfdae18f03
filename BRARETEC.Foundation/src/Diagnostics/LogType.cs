namespace BRARETEC.Foundation.Diagnostics
{
    /// <summary>
    /// Names the log categories, one per product component.
    /// </summary>
    public enum LogType
    {
        BRARETECCoreNative,
        BRARETECInstallerBuilder,
        BRARETECPlayerNative,
        BRARETECPlayerServices,
        BRARETECServices
    }
}
