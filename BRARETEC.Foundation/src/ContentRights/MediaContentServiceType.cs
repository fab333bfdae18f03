/*
 * Numbers content service types from 1 to 8, with Any at 0xFFFF above them all. No member is zero.
 */
namespace BRARETEC.Foundation.ContentRights
{
    public enum MediaContentServiceType
    {
        Availability = 1,
        MasterServer = 2,
        Restricted = 3,
        Software = 4,
        PrePaid = 5,
        FeatureActivation = 6,
        CommercialPackageCredit = 7,
        CommercialPackageTime = 8,
        Any = 0xFFFF
    }
}
