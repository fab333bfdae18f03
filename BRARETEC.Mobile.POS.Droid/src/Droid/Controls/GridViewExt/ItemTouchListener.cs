/*
 * Turns touches on a RecyclerView into gestures on single items. Touches that reach
 * OnInterceptTouchEvent are fed into a GestureDetector that uses this object as its listener. Each
 * gesture it recognizes finds the child under the touch, gets that child's layout position, asks
 * CanItemTouch, and only then calls OnItemTouch. A nested scroll listener keeps m_isScrolling up
 * to date, and IsEnabled combines that flag with the item animator and layout state to ignore
 * touches while the list is moving. Intercept always returns false, so the RecyclerView and its
 * children still get every event.
 */
using System;
using Android.Content;
using Android.Support.V7.Widget;
using Android.Util;
using Android.Views;
using Java.Lang;
using BRARETEC.Mobile.POS.Controls.Gestures;
using Exception = Java.Lang.Exception;
namespace BRARETEC.Mobile.POS.Droid.Controls.GridViewExt
{
    public class ItemTouchListener : GestureDetector.SimpleOnGestureListener, RecyclerView.IOnItemTouchListener
    {
        private IItemTouchListener m_itemTouchListener;
        private readonly RecyclerView m_recyclerView;

        private GestureDetector m_gestureDetector;

        private bool m_isScrolling;

        /// <summary>
        /// With no item animator this is always true. On API 18 and above, touches are accepted
        /// only when the list is not in layout, the animator is idle and the list is not scrolling.
        /// On 17 and below, an idle animator or scrolling is enough. For example, scrolling with an
        /// idle animator gives false on API 21 but true on API 16.
        /// </summary>
        private bool IsEnabled
        {
            get
            {
                var isEnabled = true;
                Android.Support.V7.Widget.RecyclerView.ItemAnimator itemAnimator = m_recyclerView.GetItemAnimator();
                if (null != itemAnimator)
                {                   
                    isEnabled = (!itemAnimator.IsRunning || m_isScrolling);
                    if ((int)Android.OS.Build.VERSION.SdkInt > 17)
                    {
                        isEnabled = (!m_recyclerView.IsInLayout &&
                                        !itemAnimator.IsRunning && !m_isScrolling);
                    }
                }

                return isEnabled;
            }
        }

        public ItemTouchListener(RecyclerView recyclerView, IItemTouchListener itemTouchListener)
        {
            // Both arguments are required, and a null one raises Java's IllegalArgumentException.
            if ((null == recyclerView) || (null == itemTouchListener))
                throw new IllegalArgumentException("RecyclerView and Listener arguments can not be null");
            m_isScrolling = false;
            m_recyclerView = recyclerView;
            m_itemTouchListener = itemTouchListener;
            // Because SimpleOnGestureListener also handles double taps, the detector uses this
            // object for double taps as well. OnSingleTapConfirmed therefore fires only after the
            // double-tap timeout has passed with no second tap.
            m_gestureDetector = new GestureDetector(recyclerView.Context, this);
            recyclerView.AddOnScrollListener(new RecyclerViewScrollDetector(this));
        }

        /// <summary>
        /// The pressed and selected marks set here are cleared only in SendEventTouchToViewPosition
        /// when a gesture on that child is accepted.
        /// </summary>
        public override void OnShowPress(MotionEvent e)
        {
            View childViewUnder = GetChildViewUnder(e);
            if (null != childViewUnder)
            {
                childViewUnder.Pressed = true;
                childViewUnder.Selected = true;
            }
        }

        public override bool OnSingleTapConfirmed(MotionEvent motionEvent)
        {
            return SendEventTouchToViewPosition(motionEvent, GestureEvent.SingleTap);
        }

        public override bool OnDoubleTap(MotionEvent motionEvent)
        {
            return SendEventTouchToViewPosition(motionEvent, GestureEvent.DoubleTap);
        }

        /// <summary>
        /// The return value does not matter here because OnLongPress returns void.
        /// </summary>
        public override void OnLongPress(MotionEvent motionEvent)
        {
            SendEventTouchToViewPosition(motionEvent, GestureEvent.LongPress);
        }

        /// <summary>
        /// Every down that reaches the detector is reported as DownTap, before any tap, double tap
        /// or long press is recognized from the same touch.
        /// </summary>
        public override bool OnDown(MotionEvent motionEvent)
        {
            return SendEventTouchToViewPosition(motionEvent, GestureEvent.DownTap);
        }

        public bool OnInterceptTouchEvent(RecyclerView recyclerView, MotionEvent motionEvent)
        {
            // When disabled, the event never reaches the detector, so no gesture can start or go
            // on from it.
            if(IsEnabled)
                m_gestureDetector.OnTouchEvent(motionEvent);

            // Returning false never takes over the touch stream, so the RecyclerView does not call
            // the empty OnTouchEvent below.
            return false;
        }

        public void OnTouchEvent(RecyclerView recyclerView, MotionEvent motionEvent)
        {
        }

        public void OnRequestDisallowInterceptTouchEvent(bool disallowIntercept)
        {
        }

        /// <summary>
        /// Returns false when no child is under the touch or when CanItemTouch refuses the
        /// position. A refused touch also leaves any pressed or selected state from OnShowPress in
        /// place.
        /// </summary>
        private bool SendEventTouchToViewPosition(MotionEvent motionEvent, GestureEvent gestureEvent)
        {
            View childViewUnder = GetChildViewUnder(motionEvent);
            if (null == childViewUnder)
                return false;
            int childLayoutPosition = m_recyclerView.GetChildLayoutPosition(childViewUnder);
            if (m_itemTouchListener.CanItemTouch(m_recyclerView, childLayoutPosition))
            {
                m_itemTouchListener.OnItemTouch(m_recyclerView, childViewUnder, childLayoutPosition, gestureEvent);
                childViewUnder.Pressed = false;
                childViewUnder.Selected = false;
                return true;
            }
            return false;

        }

        private View GetChildViewUnder(MotionEvent e)
        {
            View findChildViewUnder = m_recyclerView.FindChildViewUnder(e.GetX(), e.GetY());
            if (null == findChildViewUnder)
                return null;
            return findChildViewUnder;
        }


        private class RecyclerViewScrollDetector : RecyclerView.OnScrollListener
        {
            private readonly ItemTouchListener m_itemTouchListener;

            public RecyclerViewScrollDetector(ItemTouchListener itemTouchListener)
            {
                m_itemTouchListener = itemTouchListener;
            }

            public override void OnScrollStateChanged(RecyclerView recyclerView, int newState)
            {
                base.OnScrollStateChanged(recyclerView, newState);
                // 0 is RecyclerView's idle scroll state. Dragging and settling both count as
                // scrolling, and while scrolling IsEnabled turns false on API 18 and above.
                m_itemTouchListener.m_isScrolling = newState != 0;
            }
        }

        /// <summary>
        /// CanItemTouch is called first for the layout position, and OnItemTouch runs only when it
        /// returns true.
        /// </summary>
        public interface IItemTouchListener
        {
            void OnItemTouch(RecyclerView recyclerView, View clickedView, int position, GestureEvent gestureEvent);
            bool CanItemTouch(RecyclerView recyclerView, int position);
        }
    }
}
