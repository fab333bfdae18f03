/*
 * The payload shared by account events: an integer CoreSerial and the affected AccountInfo.
 */
namespace BRARETEC.SharedCashier.PortableTypes.Events
{
    public class AccountNotificationEventPayload
    {
        public int CoreSerial { get; set; }
        public AccountInfo AccountInfo { get;  set; }        
    }
}
