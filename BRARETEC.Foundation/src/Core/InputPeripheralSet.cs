/*
 * Identifies an input peripheral set by explicit values 0 to 15. The numbers stay fixed even if
 * members are reordered.
 */
namespace BRARETEC.Foundation.Core
{
    public enum InputPeripheralSet
    {
        Aura = 0,
        Niza = 1,
        VektorTS = 2,
        Kit = 3,
        Keyboard = 4,
        Paax = 5,
        Soho = 6,
        XelBox = 7,
        XelBoxSure = 8,
        ITMaster = 9,
        NizaEQ = 10,
        SohoEQ = 11,
        Bire = 12,
        BireUK = 13,
        KitAffordable = 14,
        Taak = 15
    }
}
