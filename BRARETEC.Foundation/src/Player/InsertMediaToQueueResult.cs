namespace BRARETEC.Foundation.Player
{
    /// <summary>
    /// Queue insertion result: ok 1, queue full 2, or unknown 0xFF. Zero is unnamed.
    /// </summary>
    public enum InsertMediaToQueueResult
    {
        Ok = 1,
        QueueFull = 2,
        Unknown = 0xFF
    }
}
