/*
 * Lists the three item layouts: linear, grid or staggered.
 */
namespace BRARETEC.Mobile.POS.Controls.GridViewExt
{
    public enum Presentation
    {
        Linear,
        Grid,
        Staggered
    }
}
