/*
 * Numbers counter kinds from 1: money, plays, downloads, coins, collections, and virtual money.
 */
namespace BRARETEC.Foundation.Core
{
    public enum CounterType
    {
        Money = 1,
        Plays = 2,
        Downloaded = 3,
        Coins = 4,
        CollectedMoney = 5,
        CollectedOwnerCommission = 6,
        VirtualMoney = 7,
    }
}
