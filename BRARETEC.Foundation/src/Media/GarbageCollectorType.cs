namespace BRARETEC.Foundation.Media
{
    /// <summary>
    /// Chooses garbage collection by limit (1) or by disk space (2). Zero is unnamed.
    /// </summary>
    public enum GarbageCollectorType
    {
        ByLimit = 1,
        ByDiskSpace = 2
    }
}
