/*
 * Adapts Android's SimpleOnGestureListener to IGestureDetectorListener by turning a single tap up
 * into SingleTap and a down into DownTap, and hands back whatever the custom listener returns.
 */
using Android.Content;
using BRARETEC.Mobile.POS.Controls.Gestures;
using Android.Views;
using Java.Util;

namespace BRARETEC.Mobile.POS.Droid.Controls.Gestures
{
    public class SimpleOnGestureDetectorListener : GestureDetector.SimpleOnGestureListener
    {
        private IGestureDetectorListener m_gestureListener;

     

        public SimpleOnGestureDetectorListener(IGestureDetectorListener gestureListenerCustom)
        {
            m_gestureListener = gestureListenerCustom;
        }

        

        public override bool OnSingleTapUp(MotionEvent e)
        {
            return m_gestureListener.OnGesture(GestureEvent.SingleTap);
        }
        
        
        /// <summary>
        /// The custom listener's result becomes the handled flag the GestureDetector gets for this
        /// down event.
        /// </summary>
        public override bool OnDown(MotionEvent e)
        {
            return m_gestureListener.OnGesture(GestureEvent.DownTap);
        }
    }
}
