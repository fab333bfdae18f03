namespace BRARETEC.Foundation.Media
{
    /// <summary>
    /// Says why content is imported: media import, recovery, or spots import, numbered from 1.
    /// </summary>
    public enum ImportMediaContentCause
    {
        MediaImport = 1,
        MediaRecovering = 2,
        SpotsImport = 3
    }
}
