/*
 * Login outcomes; only the first two values are explicit, so the rest run from 2 to 6.
 */
namespace BRARETEC.SharedCashier.PortableTypes
{
    public enum AuthenticationStatus
    {
        UnknownError = 0,
        Authenticated = 1,
        InvalidUserName,
        UserIsLockedOut,
        InvalidCredentials,
        AuthenticatedNotActive,
        AuthenticatedPasswordReset
    }
}
