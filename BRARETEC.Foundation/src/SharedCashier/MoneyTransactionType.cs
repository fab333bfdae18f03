namespace BRARETEC.Foundation.SharedCashier
{
    /// <summary>
    /// Transaction types count down from 0xFFFF: debit, credit, then recharge at 0xFFFD.
    /// </summary>
    public enum MoneyTransactionType
    {
        Debit = 0xFFFF,
        Credit = 0xFFFE,
        Recharge = 0xFFFD,
    }
}
