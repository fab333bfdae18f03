namespace BRARETEC.Foundation.Payments
{
    /// <summary>
    /// Options use separate bits 1, 2, 4 and 8, so several combine; for example, 0x5 sets two
    /// options.
    /// </summary>
    public enum CreditsVerificationOptions
    {
        None = 0,
        VerifyFundsSystem = 0x1,
        VerifyVirtualMoneySession = 0x2,
        PlayNowApplied = 0x4,
        AutoplayExecution = 0x8
    }
}
