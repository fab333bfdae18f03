/*
 * Distinguishes normal profiles from profiles that mark a security level.
 */
namespace BRARETEC.Foundation.AccessControl
{
    public enum ProfileType
    {
        Normal,
        SecurityLevel
    }
}
