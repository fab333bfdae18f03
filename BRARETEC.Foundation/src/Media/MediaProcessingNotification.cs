namespace BRARETEC.Foundation.Media
{
    /// <summary>
    /// Reports media processing progress: started, finished, or processing an item.
    /// </summary>
    public enum MediaProcessingNotification
    {
        ProcessStarted,
        ProcesssFinished,
        ProcessingItem
    }
}
