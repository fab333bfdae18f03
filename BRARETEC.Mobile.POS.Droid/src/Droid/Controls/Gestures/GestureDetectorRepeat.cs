/*
 * Wraps Android's GestureDetector so that each raw down is reported to a second listener as
 * DownEvent, and each up or cancel as ReleaseEvent, before normal gesture recognition runs on the
 * same event. The base detector still drives the SimpleOnGestureDetectorListener passed in, which
 * reports taps on its own.
 */
using System;
using Android.Content;
using Android.Views;
using BRARETEC.Mobile.POS.Controls.Gestures;
namespace BRARETEC.Mobile.POS.Droid.Controls.Gestures
{
    public class GestureDetectorRepeat : GestureDetector
    {
        private SimpleOnGestureDetectorListener m_gestureListener;
        private IGestureDetectorListener m_gestureDetectorListener;

        public GestureDetectorRepeat(SimpleOnGestureDetectorListener gestureListener, IGestureDetectorListener gestureDetectorListener) : base(gestureListener)
        {
            m_gestureListener = gestureListener;
            m_gestureDetectorListener = gestureDetectorListener;
        }

        public override bool OnTouchEvent(MotionEvent motionEvent)
        {
           
            switch (motionEvent.Action)
            {
                case MotionEventActions.Down:
                    m_gestureDetectorListener.OnGesture(GestureEvent.DownEvent);
                    break;
                // Cancel is reported as a release too, so a touch that is taken away mid-gesture
                // still ends with ReleaseEvent.
                case MotionEventActions.Up:
                case MotionEventActions.Cancel:
                    m_gestureDetectorListener.OnGesture(GestureEvent.ReleaseEvent);
                    break;
            }



            // The start and end events are sent before the base detector sees the event, so they
            // come before SingleTap or DownTap from the same event.
            return base.OnTouchEvent(motionEvent);
        }
    }
}
