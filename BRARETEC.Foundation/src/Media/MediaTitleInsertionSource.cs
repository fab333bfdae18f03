namespace BRARETEC.Foundation.Media
{
    /// <summary>
    /// Says where a title was inserted from. Zero means not specified.
    /// </summary>
    public enum MediaTitleInsertionSource 
    {
        NotSpecified = 0,
        FromDownlink = 1,
        FromOSC = 2,
        FromExpressCatalog = 3,
        FromProfile = 4,
    }
}
