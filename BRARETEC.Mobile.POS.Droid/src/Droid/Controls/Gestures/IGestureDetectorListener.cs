/*
 * Lets a native gesture detector hand each recognised gesture back to its owner.
 */
using Android.Views;
using BRARETEC.Mobile.POS.Controls.Gestures;

namespace BRARETEC.Mobile.POS.Droid.Controls.Gestures
{
    public interface IGestureDetectorListener
    {
        bool OnGesture(GestureEvent gestureEvent);
    }
}
