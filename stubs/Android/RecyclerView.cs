// A plain stand-in for Android's RecyclerView (Android.Support.V7.Widget), not Android: a layout
// pass asks the adapter for every item (GetItemViewType, OnCreateViewHolder unless a recycled
// holder of that type is free, OnBindViewHolder) and stacks the item views as children.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.StandIn;
using Android.Views;

namespace Android.Support.V7.Widget
{
    /// <summary>
    /// This stub attaches every item at once and places it itself. Android's RecyclerView hands its
    /// layout to the layout manager and keeps only the items that fit on screen.
    /// </summary>
    public class RecyclerView : ViewGroup
    {
        /// <summary>Height of a row (or of a cell of a grid row) in the stacked layout.</summary>
        private const int RowHeight = 100;

        private readonly List<IOnItemTouchListener> m_touchListeners = new List<IOnItemTouchListener>();
        private readonly List<OnScrollListener> m_scrollListeners = new List<OnScrollListener>();
        private readonly Dictionary<View, ViewHolder> m_holders = new Dictionary<View, ViewHolder>();
        private Adapter m_adapter;
        private LayoutManager m_layout;
        private ItemAnimator m_itemAnimator;
        private bool m_layoutPending;

        public RecyclerView(Context context) : base(context)
        {
        }

        public bool HasFixedSize { get; set; }

        public void SetAdapter(Adapter adapter)
        {
            if (m_adapter != null)
            {
                m_adapter.Observer = null;
            }
            m_adapter = adapter;
            RemoveAllViews();
            m_holders.Clear();
            if (adapter != null)
            {
                adapter.Observer = this;
            }
            RequestLayout();
        }

        public void SetLayoutManager(LayoutManager layout)
        {
            m_layout = layout;
            RequestLayout();
        }

        public void SetItemAnimator(ItemAnimator animator) => m_itemAnimator = animator;

        public ItemAnimator GetItemAnimator() => m_itemAnimator;

        public void AddOnItemTouchListener(IOnItemTouchListener listener) => m_touchListeners.Add(listener);

        public void AddOnScrollListener(OnScrollListener listener) => m_scrollListeners.Add(listener);

        /// <summary>
        /// The position is ignored and nothing moves. Scroll listeners are only told state 0.
        /// Android brings that item into view instead.
        /// </summary>
        public void ScrollToPosition(int position)
        {
            foreach (OnScrollListener listener in m_scrollListeners)
            {
                listener.OnScrollStateChanged(this, 0);
            }
        }

        public View FindChildViewUnder(float x, float y)
        {
            for (int i = ChildCount - 1; i >= 0; i--)
            {
                View child = GetChildAt(i);
                if (x >= child.Left && x < child.Right && y >= child.Top && y < child.Bottom)
                {
                    return child;
                }
            }
            return null;
        }

        public int GetChildLayoutPosition(View child) => m_holders.TryGetValue(child, out ViewHolder holder) ? holder.LayoutPosition : -1;

        /// <summary>A layout pass is posted to the main thread, as the next frame would run it.</summary>
        public override void RequestLayout()
        {
            if (m_layoutPending || DeviceHost.Looper == null)
            {
                return;
            }
            m_layoutPending = true;
            DeviceHost.Looper.Post(() =>
            {
                m_layoutPending = false;
                Layout(Left, Top, Math.Max(Right, Left + Resources.DisplayMetrics.WidthPixels), Bottom);
            });
        }

        /// <summary>Touches go through the item touch listeners first.</summary>
        public override bool DispatchTouchEvent(MotionEvent e)
        {
            foreach (IOnItemTouchListener listener in m_touchListeners.ToList())
            {
                if (listener.OnInterceptTouchEvent(this, e))
                {
                    listener.OnTouchEvent(this, e);
                    return true;
                }
            }
            return base.DispatchTouchEvent(e);
        }

        protected override void OnLayout(bool changed, int left, int top, int right, int bottom)
        {
            if (m_adapter == null || m_layout == null)
            {
                return;
            }
            // Every child goes back to the pool, then each position is bound again.
            var pool = m_holders.Values.GroupBy(h => h.ItemViewType).ToDictionary(g => g.Key, g => new Queue<ViewHolder>(g));
            RemoveAllViews();
            m_holders.Clear();
            int spans = Math.Max(1, m_layout.Spans);
            int width = Math.Max(1, (right - left - PaddingLeft - PaddingRight) / spans);
            int count = m_adapter.ItemCount;
            int column = 0, y = PaddingTop;
            // Each adapter position gets a bound view in this single pass, with rows of the fixed
            // RowHeight. The manager's orientation and reverse flag are never read, so a
            // horizontal list still stacks downward. Android binds only visible items, sizes them
            // by their own measure and follows the manager's direction.
            for (int position = 0; position < count; position++)
            {
                int type = m_adapter.GetItemViewType(position);
                ViewHolder holder = pool.TryGetValue(type, out Queue<ViewHolder> free) && free.Count > 0
                    ? free.Dequeue()
                    : m_adapter.OnCreateViewHolder(this, type);
                holder.ItemViewType = type;
                holder.LayoutPosition = position;
                m_adapter.OnBindViewHolder(holder, position);
                AddView(holder.ItemView);
                m_holders[holder.ItemView] = holder;
                int span = Math.Min(spans, Math.Max(1, m_layout.SpanSize(holder, position)));
                if (column + span > spans)
                {
                    column = 0;
                    y += RowHeight;
                }
                int x = PaddingLeft + column * width;
                holder.ItemView.Layout(x, y, x + span * width, y + RowHeight);
                column += span;
            }
        }

        public abstract class Adapter : Java.Lang.Object
        {
            internal RecyclerView Observer { get; set; }

            public abstract int ItemCount { get; }

            public abstract ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType);

            public abstract void OnBindViewHolder(ViewHolder holder, int position);

            public virtual int GetItemViewType(int position) => 0;

            public void NotifyDataSetChanged() => Observer?.RequestLayout();

            /// <summary>
            /// Each notify call here ignores its positions and queues a full layout that rebinds
            /// every item. Android updates only the named range and lets the item animator run.
            /// </summary>
            public void NotifyItemChanged(int position) => Observer?.RequestLayout();

            public void NotifyItemInserted(int position) => Observer?.RequestLayout();

            public void NotifyItemRemoved(int position) => Observer?.RequestLayout();

            public void NotifyItemMoved(int fromPosition, int toPosition) => Observer?.RequestLayout();

            public void NotifyItemRangeInserted(int positionStart, int itemCount) => Observer?.RequestLayout();

            public void NotifyItemRangeRemoved(int positionStart, int itemCount) => Observer?.RequestLayout();
        }

        public abstract class ViewHolder : Java.Lang.Object
        {
            protected ViewHolder(View itemView)
            {
                ItemView = itemView ?? throw new Java.Lang.IllegalArgumentException("itemView may not be null");
            }

            public View ItemView { get; }
            public int LayoutPosition { get; internal set; } = -1;
            public int ItemViewType { get; internal set; }
        }

        public abstract class LayoutManager : Java.Lang.Object
        {
            internal virtual int Spans => 1;

            internal virtual int SpanSize(ViewHolder holder, int position) => 1;
        }

        public abstract class ItemAnimator : Java.Lang.Object
        {
            public abstract bool IsRunning { get; }
        }

        public abstract class OnScrollListener : Java.Lang.Object
        {
            public virtual void OnScrollStateChanged(RecyclerView recyclerView, int newState)
            {
            }
        }

        public interface IOnItemTouchListener
        {
            bool OnInterceptTouchEvent(RecyclerView rv, MotionEvent e);
            void OnTouchEvent(RecyclerView rv, MotionEvent e);
            void OnRequestDisallowInterceptTouchEvent(bool disallowIntercept);
        }
    }

    public class LinearLayoutManager : RecyclerView.LayoutManager
    {
        public const int Horizontal = 0;
        public const int Vertical = 1;

        /// <summary>
        /// The reverseLayout argument is dropped here, while Android lays items out from the end
        /// when it is true.
        /// </summary>
        public LinearLayoutManager(Context context, int orientation, bool reverseLayout)
        {
            Orientation = orientation;
        }

        public int Orientation { get; }
    }

    public class GridLayoutManager : LinearLayoutManager
    {
        private SpanSizeLookup m_lookup;

        public GridLayoutManager(Context context, int spanCount, int orientation, bool reverseLayout) : base(context, orientation, reverseLayout)
        {
            SpanCount = spanCount;
        }

        public int SpanCount { get; set; }

        public void SetSpanSizeLookup(SpanSizeLookup spanSizeLookup) => m_lookup = spanSizeLookup;

        internal override int Spans => SpanCount;

        internal override int SpanSize(RecyclerView.ViewHolder holder, int position) => m_lookup?.GetSpanSize(position) ?? 1;

        public abstract class SpanSizeLookup : Java.Lang.Object
        {
            public abstract int GetSpanSize(int position);
        }
    }

    public class StaggeredGridLayoutManager : RecyclerView.LayoutManager
    {
        public const int GapHandlingMoveItemsAround = 2;

        /// <summary>
        /// The orientation argument is dropped, unlike Android, which stores it. GapStrategy below
        /// is kept only as a value and changes no layout.
        /// </summary>
        public StaggeredGridLayoutManager(int spanCount, int orientation)
        {
            SpanCount = spanCount;
        }

        public int SpanCount { get; set; }
        public int GapStrategy { get; set; }

        internal override int Spans => SpanCount;

        internal override int SpanSize(RecyclerView.ViewHolder holder, int position) =>
            holder.ItemView.LayoutParameters is LayoutParams p && p.FullSpan ? SpanCount : 1;

        public class LayoutParams : ViewGroup.LayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height)
            {
            }

            public bool FullSpan { get; set; }
        }
    }

    public class DefaultItemAnimator : RecyclerView.ItemAnimator
    {
        /// <summary>Items are not animated, so no animation is ever running.</summary>
        public override bool IsRunning => false;
    }
}
