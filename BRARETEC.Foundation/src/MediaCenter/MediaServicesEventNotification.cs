namespace BRARETEC.Foundation.MediaCenter
{
    /// <summary>
    /// Requests media services, or cancels an earlier request for them.
    /// </summary>
    public enum MediaServicesEventNotification
    {
        RequestMediaServices,
        CancelRequestMediaServices
    }
}
