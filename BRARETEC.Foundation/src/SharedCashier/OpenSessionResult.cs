namespace BRARETEC.Foundation.SharedCashier
{
    /// <summary>
    /// Result of opening a session on an account: success, missing or unopened account, conversion
    /// outcomes, balance, lockout, or unpaid.
    /// </summary>
    public enum OpenSessionResult
    {
        Unknown,
        SessionOpenedOk,
        AccountNotExists, 
        AccountIsNotOpen,
        CreditsConverted,
        NotEnoughBalanceToConvertCredits,
        NotEnoughBalance,
        SessionLockedOut,
        AccountIsUnPaid
    }
}
