namespace BRARETEC.Foundation.Media
{
    /// <summary>
    /// Names media import phases. Sound, video and karaoke each have a searching step and an adding
    /// step.
    /// </summary>
    public enum ImportPhase
    {
        ImportingMediaFiles,
        SearchingSoundFiles,
        AddingSoundFilesToList,
        SearchingVideoFiles,
        AddingVideoFilesToList,
        SearchingKaraokeFiles,
        AddingKaraokeFilesToList,
        CompletingAlbumsInfo,
        CompletingTitlesInfo,
        SearchingImageFiles
    }
}
