/*
 * A money amount paired with a culture string.
 */
namespace BRARETEC.SharedCashier.PortableTypes
{
    public class ShortcutPurchase
    {
        public string Culture { get; set; }

        public decimal Money { get; set; }
    }
}
