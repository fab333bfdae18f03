/*
 * Says whether emergency mode was turned on manually or automatically.
 */
namespace BRARETEC.Foundation.ContentRights
{
    public enum EmergencyMode
    {
        ManuallyActivated,
        AutomaticallyActivated
    }
}
