namespace BRARETEC.Foundation.Reports
{
    /// <summary>
    /// Counter record kinds: executions, split into free, paid, autoplay and spots, plus overplays,
    /// cancellations, album selections and imports.
    /// </summary>
    public enum MediaCounterRecordType
    {
        MediaExecutions,
        FreeExecutions,
        PaidExecutions,
        AutoplayExecutions,
        OverPlays,
        Cancelations,
        SpotsExecutions,
        EntireAlbumSelections,
        ImportedTitles
    }
}
