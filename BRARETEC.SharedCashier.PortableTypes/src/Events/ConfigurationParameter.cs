/*
 * Configuration areas with distinct power-of-two values, so they can be combined bitwise.
 */
namespace BRARETEC.SharedCashier.PortableTypes.Events
{
    public enum ConfigurationParameter
    {
        None = 0x00,
        PredefinedPrices = 0x01,
        VenueAreas = 0x02,
        PointOfSaleMode = 0x04
    }
}
