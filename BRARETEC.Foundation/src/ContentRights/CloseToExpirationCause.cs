/*
 * Says why rights are near expiry: date, plays, activations, or both counts.
 */
namespace BRARETEC.Foundation.ContentRights
{
    public enum CloseToExpirationCause
    {
        Undefined,
        Date,
        Plays,
        Activations,
        PlaysAndActivations
    }
}
