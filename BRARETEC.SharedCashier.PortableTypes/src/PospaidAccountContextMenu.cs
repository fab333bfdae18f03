/*
 * Actions on a postpaid account's context menu, implicitly numbered 0 to 4.
 */
namespace BRARETEC.SharedCashier.PortableTypes
{
    public enum PospaidAccountContextMenu
    {
        Pay,
        PayAndClose,
        ViewCode,
        HideCode,
        DetailsConsumption
    }
}
