namespace BRARETEC.Foundation.SystemMessage
{
    /// <summary>
    /// Operation on messages: none, add, remove one, or remove all.
    /// </summary>
    public enum SystemMessageFunction
    {
        None,
        Add,
        Remove,
        RemoveAll
    }
}
