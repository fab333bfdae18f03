/*
 * Lists the touch gesture and press kinds a control can report.
 */
namespace BRARETEC.Mobile.POS.Controls.Gestures
{
	public enum GestureEvent
    {
        None,
        SingleTap,
        DoubleTap,
        LongPress,
        DownTap,
        Repeat,
        DownEvent,
        ReleaseEvent
    }
}
