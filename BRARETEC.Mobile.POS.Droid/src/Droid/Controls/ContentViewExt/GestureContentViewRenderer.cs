/*
 * Routes Android touch and generic-motion input from the native view into a GestureDetectorRepeat,
 * which reports recognised gestures back through OnGesture to the Forms element's
 * InvokeGestureEvent. Handlers are attached only when an element with GestureEnabled arrives, and
 * detached when that element leaves.
 */
using BRARETEC.Mobile.POS.Controls;
using BRARETEC.Mobile.POS.Controls.Gestures;
using Android.Views;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using BRARETEC.Mobile.POS.Droid.Controls.ContentViewExt;
using BRARETEC.Mobile.POS.Droid.Controls.Gestures;

[assembly: ExportRenderer(typeof(GestureContentViewExt), typeof(GestureContentViewRenderer))]
namespace BRARETEC.Mobile.POS.Droid.Controls.ContentViewExt
{
    public class GestureContentViewRenderer : ViewRenderer<GestureContentViewExt, Android.Views.View>, IGestureDetectorListener
    {
        private GestureContentViewExt GestureContentView => Element;
        private readonly SimpleOnGestureDetectorListener m_simpleOnGestureDetectorListener;
        private readonly GestureDetectorRepeat m_gestureDetectorRepeat;

        public GestureContentViewRenderer()
        {
            m_simpleOnGestureDetectorListener = new SimpleOnGestureDetectorListener(this);
            // The renderer itself is the gesture listener for both helpers, so every recognised
            // gesture ends in OnGesture.
            m_gestureDetectorRepeat = new GestureDetectorRepeat(m_simpleOnGestureDetectorListener, this);
        }

        public bool OnGesture(GestureEvent gestureEvent)
        {
            GestureContentView.InvokeGestureEvent(gestureEvent);
            // Reports the gesture as handled whatever the element does with it.
            return true;
        }

        protected override void OnElementChanged(ElementChangedEventArgs<GestureContentViewExt> e)
        {
            base.OnElementChanged(e);
            // The two guards cover different cases, attaching (no old element) or detaching (no
            // new element), so this call order is harmless.
            SuscribeGestureListener(e);
            UnSuscribeGestureListener(e);
        }

        private void SuscribeGestureListener(ElementChangedEventArgs<GestureContentViewExt> e)
        {
            // GestureEnabled is read once at attach time, so later changes to it do not add or
            // remove handlers.
            if (e.OldElement != null || !GestureContentView.GestureEnabled)
                return;

            GenericMotion += HandleGenericMotion;
            Touch += HandleTouch;

        }

        private void UnSuscribeGestureListener(ElementChangedEventArgs<GestureContentViewExt> e)
        {
            // Element is already null here, so the flag is read from the element that left.
            if (e.NewElement != null || !e.OldElement.GestureEnabled)
                return;

            GenericMotion -= HandleGenericMotion;
            Touch -= HandleTouch;


        }

        private void HandleTouch(object sender, TouchEventArgs e)
        {
            // Touch and generic motion both feed the same detector.
            m_gestureDetectorRepeat.OnTouchEvent(e.Event);
        }

        private void HandleGenericMotion(object sender, GenericMotionEventArgs e)
        {
            m_gestureDetectorRepeat.OnTouchEvent(e.Event);
        }
    }
}
