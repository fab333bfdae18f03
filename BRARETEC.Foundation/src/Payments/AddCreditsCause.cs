namespace BRARETEC.Foundation.Payments
{
    /// <summary>
    /// Says why credits were added or changed: paid, service, virtual money, remote, cleared, or
    /// expired.
    /// </summary>
    public enum AddCreditsCause
    {
        Paid,
        Service,
        VirtualMoneyCredits,
        RemoteControl,
        CreditsCleared,
        CreditsExpired
    }
}
