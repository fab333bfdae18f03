namespace BRARETEC.Foundation.SoftwareUpdate
{
    /// <summary>
    /// Download priority: foreground 1, normal background 2, or low background 3.
    /// </summary>
    public enum DownloadPriority 
    {
        Foreground = 1,
        NormalBackground = 2,
        LowBackground = 3
    }
}
