namespace BRARETEC.Foundation.MediaCenter
{
    /// <summary>
    /// Requests audio control, or cancels an earlier request for it.
    /// </summary>
    public enum AudioControlEventNotification
    {
        RequestAudioControl,
        CancelRequestAudioControl
    }
}
