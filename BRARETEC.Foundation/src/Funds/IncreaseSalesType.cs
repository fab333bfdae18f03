namespace BRARETEC.Foundation.Funds
{
    /// <summary>
    /// Numbers play-now, premium and express credits from 1, with Total as 4.
    /// </summary>
    public enum IncreaseSalesType
    {
        PlayNowCredits = 1,
        PremiumCredits = 2,
        ExpressCredits = 3,
        Total = 4
    }
}
