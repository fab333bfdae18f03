/*
 * Enumerates outcomes of an authentication attempt: success, a generic failure, and specific
 * refusal reasons.
 */
namespace BRARETEC.Foundation.AccessControl
{
    public enum AuthenticationResult
    {
        Fail,
        Successful,
        UserNoFound,
        WrongPassword,
        ExpiredUser,
        BlockedUser,
        NoAuthenticatedUser
    }
}
