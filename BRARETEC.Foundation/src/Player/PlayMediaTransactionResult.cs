namespace BRARETEC.Foundation.Player
{
    /// <summary>
    /// Play request outcome: none, enqueued, not enough credits, not authorized, or repetition
    /// control applied.
    /// </summary>
    public enum PlayMediaTransactionResult
    {
        None,
        SuccessEnqueued,
        NotEnoughCredits,
        NotAuthorizedForPlayBack,
        RepetitionsControlApplied
    }
}
