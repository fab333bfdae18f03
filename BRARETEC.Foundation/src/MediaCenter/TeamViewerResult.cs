namespace BRARETEC.Foundation.MediaCenter
{
    /// <summary>
    /// Result codes: success 1, not installed 2, and run error 4. Zero and 3 are unnamed.
    /// </summary>
    public enum TeamViewerResult 
    {
        SuccessfulSuccess = 1,
        NotInstalledError = 2,
        RunError = 4
    }
}
