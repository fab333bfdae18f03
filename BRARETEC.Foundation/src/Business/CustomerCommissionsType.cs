/*
 * Says whether a customer commission is a percentage or a fixed rent.
 */
namespace BRARETEC.Foundation.Business
{
    public enum CustomerCommissionsType
    {
        Percentage,
        FixedRent
    }
}
