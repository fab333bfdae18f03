namespace BRARETEC.Foundation.MediaCenter
{
    /// <summary>
    /// Requests the Somexfon licence, or cancels that request.
    /// </summary>
    public enum LicenceSomexfonEventNotification
    {
        RequestLicenceSomexfon,
        CancelRequestLicenceSomexfon
    }
}
