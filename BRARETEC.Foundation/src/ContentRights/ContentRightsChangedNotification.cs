/*
 * Names content-rights status changes, from activation through grace time, expiry, emergency mode
 * and suspension. Zero is None.
 */
namespace BRARETEC.Foundation.ContentRights
{
    public enum ContentRightsChangedNotification
    {
        None,
        Activating,
        Activated,
        Expired,
        GraceTime,
        CloseToExpiration,
        EmergencyMode,
        Suspended
    }
}
