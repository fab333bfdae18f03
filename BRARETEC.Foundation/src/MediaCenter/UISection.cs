namespace BRARETEC.Foundation.MediaCenter
{
    /// <summary>
    /// Names UI sections. POS is 4, skipping 3 after the first three.
    /// </summary>
    public enum UISection
    {
        ContentSelling,
        ControlPanel,
        TeamViewer,
        POS = 4
    }
}
