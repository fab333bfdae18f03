/*
 * Lists four kinds of user-account change: created, removed, updated, and password changed.
 */
namespace BRARETEC.Foundation.AccessControl
{
    public enum AccessControlNotificationEvent
    {
        UserCreated,
        UserRemoved,
        UserUpdated,
        UserPasswordChanged
    }
}
