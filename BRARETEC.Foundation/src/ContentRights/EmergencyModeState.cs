/*
 * Tracks emergency mode as unknown, inactive, active, or expired. Zero is Unknown.
 */
namespace BRARETEC.Foundation.ContentRights
{
    public enum EmergencyModeState
    {
        Unknown,
        Inactive,
        Active,
        Expired
    }
}
