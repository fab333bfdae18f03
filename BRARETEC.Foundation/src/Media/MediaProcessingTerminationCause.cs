namespace BRARETEC.Foundation.Media
{
    /// <summary>
    /// Tells whether a media processing job completed or was cancelled.
    /// </summary>
    public enum MediaProcessingTerminationCause
    {
        JobCompleted,
        JobCancelled
    }
}
