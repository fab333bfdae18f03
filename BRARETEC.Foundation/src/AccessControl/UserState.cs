/*
 * Lists user states: not authenticated, authenticated, expired, or blocked.
 */
namespace BRARETEC.Foundation.AccessControl
{
    public enum UserState
    {
        NoAuthenticated,
        Authenticated,
        Expired,
        Blocked
    }
}
