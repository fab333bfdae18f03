namespace BRARETEC.Foundation.SharedCashier
{
    /// <summary>
    /// Code length: Three has value 0 and Four has value 1, not the digit counts.
    /// </summary>
    public enum JukeboxCodeDigits
    {
        Three,
        Four
    }
}
