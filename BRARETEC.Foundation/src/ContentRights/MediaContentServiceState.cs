/*
 * Lists a content service's states. Zero is Active, not Unknown, so a default value reads as
 * Active.
 */
namespace BRARETEC.Foundation.ContentRights
{
    public enum MediaContentServiceState
    {
        Active,
        GraceTime,
        Expired,
        Unknown,
        Inactive,
        Suspended
    }
}
