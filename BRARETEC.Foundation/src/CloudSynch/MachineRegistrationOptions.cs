/*
 * Chooses how a machine registers: with a new, the current, or a selected location.
 */
namespace BRARETEC.Foundation.CloudSynch
{
    public enum MachineRegistrationOptions
    {
        RegisterNewLocation,
        RegisterWithCurrentLocation,
        RegisterWithSelectedLocation
    }
}
