/*
 * Renders the shared GridViewExt control as an Android RecyclerView. When an element is attached,
 * CreateRecyclerView builds a layout manager from Presentation (grid, linear or staggered), a
 * touch listener, and either the flat GridViewAdapter or, for grouped data, the
 * GroupedGridViewAdapter; later ItemsSource changes are handed to that same adapter. Column count
 * and padding are recomputed by UpdateLayoutManager at creation and on every size change, because
 * the count for centered content depends on the element's width. Row touches become the element's
 * item touch events, header rows excluded, and a change of device orientation rebuilds the whole
 * native view.
 */
using Xamarin.Forms.Platform.Android;
using System;
using System.Collections;
using System.ComponentModel;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Runtime;
using Android.Support.V7.Widget;
using Android.Text;
using Android.Views;
using BRARETEC.Mobile.POS.Controls.Gestures;
using BRARETEC.Mobile.POS.Controls.GridViewExt;
using BRARETEC.Mobile.POS.Droid.Controls.GridViewExt;
using static BRARETEC.Mobile.POS.Droid.Controls.GridViewExt.ItemTouchListener;
using BRARETEC.Mobile.POS.Droid.Helper;
using BRARETEC.Mobile.POS.Exceptions;
using Java.Lang;
using Exception = System.Exception;
using BRARETEC.Mobile.POS.Infrastructure;

[assembly: Xamarin.Forms.ExportRenderer(typeof(GridViewExt), typeof(GridViewRenderer))]
namespace BRARETEC.Mobile.POS.Droid.Controls.GridViewExt
{
    public class GridViewRenderer : ViewRenderer<BRARETEC.Mobile.POS.Controls.GridViewExt.GridViewExt, RecyclerView>,
        IItemTouchListener
    {
        #region Fields

        /// <summary>
        /// Created anew by each CreateRecyclerView call; the layout manager and adapter fields
        /// belong to the current one.
        /// </summary>
        private RecyclerView m_recyclerView;
        private RecyclerView.LayoutManager m_layoutManager;
        /// <summary>
        /// Typed as the base adapter; code that needs a specific kind casts it according to
        /// Element.IsGrouped.
        /// </summary>
        private RecyclerView.Adapter m_adapter;
        /// <summary>
        /// Last orientation seen; it starts as the enum's default value, so the first configuration
        /// change whose orientation differs from it also rebuilds the view.
        /// </summary>
        private Orientation m_orientation;

        #endregion

        #region UI Events

        protected override void OnConfigurationChanged(Android.Content.Res.Configuration newConfig)
        {
            base.OnConfigurationChanged(newConfig);
            if (newConfig.Orientation != m_orientation) //Check if orientation has changed
            {
                m_orientation = newConfig.Orientation;
                // Passing the same element as old and new unhooks and rehooks the relayout
                // handler, leaving one subscription, and builds a fresh RecyclerView, layout
                // manager and adapter.
                OnElementChanged(new ElementChangedEventArgs<BRARETEC.Mobile.POS.Controls.GridViewExt.GridViewExt>(Element, Element)); //Force draw
            }
        }

        #endregion

        #region Methods

        #region Forms Events 

        protected override void OnElementChanged(ElementChangedEventArgs<BRARETEC.Mobile.POS.Controls.GridViewExt.GridViewExt> args)
        {
            base.OnElementChanged(args);

            if (args.OldElement != null)
            {
                // Unhooked so a replaced element no longer relayouts this renderer's view.
                args.OldElement.NativeRelayoutRequested -= OnNativeLayoutRequested;
            }

            if (args.NewElement != null)
            {
                args.NewElement.NativeRelayoutRequested += OnNativeLayoutRequested;
                // CreateRecyclerView reads Element throughout, so it runs only when a new element
                // is present, and its view then becomes the native control.
                CreateRecyclerView();
                SetNativeControl(m_recyclerView);
            }
        }

        private void OnNativeLayoutRequested(object sender, EventArgs e)
        {
            if (m_recyclerView != null)
            {
                // RequestLayout re-measures and positions the rows; Invalidate redraws them.
                m_recyclerView.RequestLayout();
                m_recyclerView.Invalidate();
            }
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            switch (e.PropertyName)
            {
                case "ItemsSource":
                    // The adapter kind follows IsGrouped as it was when CreateRecyclerView ran; a
                    // grouped source is passed as is because that adapter walks the nested lists
                    // itself.
                    if (Element.IsGrouped)
                    {
                        var adapter = (GroupedGridViewAdapter)m_adapter;
                        adapter.Items = Element.ItemsSource;
                    }
                    else
                    {
                        // A source that is not an IList is copied into a list, as the first load
                        // does.
                        var itemsList = Element.ItemsSource as IList ?? Element.ItemsSource?.Cast<object>().ToList();
                        var adapter = (GridViewAdapter)m_adapter;
                        // Assigning Items rewires collection events and redraws every row; an
                        // IList source is used directly here, so its own collection events, if it
                        // raises any, reach the adapter.
                        adapter.Items = itemsList; 
                    }

                    break;
            }
        }

        protected override void OnSizeChanged(int w, int h, int oldw, int oldh)
        {
            base.OnSizeChanged(w, h, oldw, oldh);
            // Element.Width is only known after layout, so the column count and span lookup are
            // recomputed here.
            UpdateLayoutManager();
        }

        protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
            base.OnLayout(changed, l, t, r, b);
        }

        #endregion

        #region ItemTouch Events

        public bool CanItemTouch(RecyclerView parent, int position)
        {
            // Every row accepts touches; header rows are filtered out later in OnItemTouch.
            return true;
        }

        public void OnItemTouch(RecyclerView parent, View clickedView, int position, GestureEvent gestureEvent)
        {
            var item = GetItemFromSourceTouchEvent(clickedView, position) as BRARETEC.Mobile.POS.Infrastructure.ObservableItem;
            // ItemType 1 marks a header row, so headers, and items that are not ObservableItem,
            // raise no touch event.
            if (item != null && item.ItemType != 1)
            {
                Element.InvokeItemTouchEvent(this, item, gestureEvent);
            }
        }

        #endregion

        private void CreateRecyclerView()
        {
            m_recyclerView = new RecyclerView(Application.Context);

            switch (Element.Presentation)
            {
                case Presentation.Grid:
                    m_layoutManager = CreateGridLayoutManager();
                    break;
                case Presentation.Linear:
                    m_layoutManager = CreateLinearLayoutManager();
                    break;
                case Presentation.Staggered:
                    m_layoutManager = CreateStaggeredGridLayoutManager();
                    break;
                default:
                    // Any other Presentation value stops creation with an exception.
                    throw new PresentationException("Presentation Unsupported");

            }

            var itemAnimator = new DefaultItemAnimator();
            var itemTouchListener = new ItemTouchListener(m_recyclerView, this);

            m_recyclerView.SetLayoutManager(m_layoutManager);
            // Only the scrollbar along the element's orientation is shown.
            m_recyclerView.HorizontalScrollBarEnabled = Element.Orientation == Xamarin.Forms.StackOrientation.Horizontal;
            m_recyclerView.VerticalScrollBarEnabled = Element.Orientation == Xamarin.Forms.StackOrientation.Vertical;
            m_recyclerView.AddOnItemTouchListener(itemTouchListener);
            m_recyclerView.SetItemAnimator(itemAnimator);
            // Tells RecyclerView that adapter changes do not alter its own size, so inserts and
            // removals do not re-measure the control itself.
            m_recyclerView.HasFixedSize = true;

            if (Element.IsGrouped)
            {
                m_adapter = new GroupedGridViewAdapter(Element.ItemsSource, Element);
            }
            else
            {
                IList itemsList = null;
                if (Element.ItemsSource != null)
                {
                    // Even an IList source is copied into a new List<object> here, a snapshot that
                    // raises no collection events; a later ItemsSource change hands an IList over
                    // directly instead.
                    itemsList = Element.ItemsSource.Cast<object>().ToList();
                }

                m_adapter = new GridViewAdapter(itemsList, m_recyclerView, Element);
            }

            m_recyclerView.SetAdapter(m_adapter);
            // Sets padding and, for grid and staggered presentations, the starting column count;
            // Width may not be positive yet, which gives one column in vertical orientation until
            // OnSizeChanged runs.
            UpdateLayoutManager();
        }

        private object GetItemFromSourceTouchEvent(View clickedView, int position)
        {
            object item = null;
            // The holder is found through the view's Tag, which ViewHolderBase sets to itself; a
            // view without such a tag yields null. The position is not used.
            var viewholder = clickedView.Tag as IViewHolder;
            if (viewholder != null)
            {
                item = viewholder.Item;
            }

            return item;
        }

        #region LayoutManagers methods

        private RecyclerView.LayoutManager CreateLinearLayoutManager()
        {
            var orientation = GetOrientation();

            return new LinearLayoutManager(Context, orientation, false);
        }

        private RecyclerView.LayoutManager CreateGridLayoutManager()
        {
            var orientation = GetOrientation();
            // Starts with Element.SpanCount columns; for vertical orientation
            // UpdateGridLayoutManager later replaces it with the computed count.
            return new GridLayoutManager(Context, Element.SpanCount, orientation, false);
        }

        private RecyclerView.LayoutManager CreateStaggeredGridLayoutManager()
        {
            var orientation = GetOrientation();
            // The 3 spans are only a starting value, because UpdateLayoutManager, called right
            // after creation, sets SpanCount from the element. Moving items around lets the
            // manager close gaps left by items of differing heights.
            return new StaggeredGridLayoutManager(3, orientation) {GapStrategy = StaggeredGridLayoutManager.GapHandlingMoveItemsAround};
        }

        private void UpdateLayoutManager()
        {
            UpdatePadding();
            // Linear presentation has no column count, so only padding applies to it.
            if (Element.Presentation == Presentation.Grid || Element.Presentation == Presentation.Staggered)
            {
                UpdateGridLayout();
            }
        }

        private int GetOrientation()
        {
            return Element.Orientation == Xamarin.Forms.StackOrientation.Horizontal
                ? LinearLayoutManager.Horizontal
                : LinearLayoutManager.Vertical;
        }

        private void UpdateGridLayout()
        {
            int totalNumberOfItems = m_adapter.ItemCount;
            // One column unless the element is laid out and one of the rules below applies.
            int numberOfItemsToUse = 1;

            if (m_layoutManager != null && Element.Width > 0)
            {
                // A MaxItemsPerRow other than -1 takes priority over centering.
                if (Element.MaxItemsPerRow != -1)
                {
                    numberOfItemsToUse = Element.MaxItemsPerRow;
                }
                else if (Element.IsContentCentered)
                {
                    // As many whole cells as fit in the width: Width 400, ItemWidth 90 and
                    // ItemSpacing 10 give Floor(400 / 100) = 4. With 3 items, CenterAsFilledRow
                    // false keeps Min(4, 3) = 3 columns, while true keeps 4.
                    int maxItemsPerRow = (int)System.Math.Floor(Element.Width / (Element.ItemWidth + Element.ItemSpacing));
                    numberOfItemsToUse = Element.CenterAsFilledRow ? maxItemsPerRow : System.Math.Min(maxItemsPerRow, totalNumberOfItems);
                }
            }

            switch (Element.Presentation)
            {
                case Presentation.Grid:
                    // The column count is set before the span lookup is built, because the lookup
                    // keeps the span count it is given.
                    UpdateGridLayoutManager(numberOfItemsToUse);

                    if (Element.Width > 0)
                    {
                        var adapter = m_adapter as IGroupableAdapter;
                        if (adapter != null)
                        {
                            var gridLayoutManager = (GridLayoutManager) m_layoutManager;
                            // A new lookup is installed on each update so it carries the current
                            // span count; GridViewAdapter and GroupedGridViewAdapter both
                            // implement IGroupableAdapter, so this runs whenever Width is
                            // positive.
                            gridLayoutManager.SetSpanSizeLookup(new CustomSpanSizeLookup(adapter, gridLayoutManager.SpanCount));
                        }
                    }
                    
                    break;
                case Presentation.Staggered:
                    UpdateStaggeredGridLayoutManager(numberOfItemsToUse);
                    break;
            }
        }

        #region GridLayoutManager

        private void UpdateGridLayoutManager(int numberOfItemsToUse)
        {
            var gridLayout = m_layoutManager as GridLayoutManager;
            if (gridLayout != null)
            {
                if (Element.Orientation == Xamarin.Forms.StackOrientation.Vertical)
                {
                    // Vertical grids lay columns across the width, so the computed count is used;
                    // Max keeps at least one span, e.g. when no whole cell fits and the count is
                    // 0.
                    gridLayout.SpanCount = System.Math.Max(1, numberOfItemsToUse);
                }
                else
                {
                    // Horizontal grids use the element's SpanCount as the number of rows, again at
                    // least 1.
                    gridLayout.SpanCount = System.Math.Max(1, Element.SpanCount);
                }
            }
        }

        /// <summary>
        /// Makes ordinary rows one span wide and every other row, such as a header, span the whole
        /// width.
        /// </summary>
        private class CustomSpanSizeLookup : GridLayoutManager.SpanSizeLookup
        {
            private IGroupableAdapter m_adapter;
            private int m_spanCount;

            public CustomSpanSizeLookup(IGroupableAdapter adapter, int spanCount)
            {
                m_adapter = adapter;
                m_spanCount = spanCount;
            }

            public override int GetSpanSize(int position)
            {
                var item = m_adapter.FindItemByPosition(position) as ObservableItem;
                // ItemType 0 takes one span and any other type takes m_spanCount, e.g. a header in
                // a 4-column grid covers all 4.
                return item.ItemType == 0 ? 1 : m_spanCount;
            }
        }
        #endregion

        #region StaggledGridLayoutManager
        private void UpdateStaggeredGridLayoutManager(int numberOfItemsToUse)
        {
            var staggeredGridLayout = m_layoutManager as StaggeredGridLayoutManager;
            if (staggeredGridLayout != null)
            {
                if (Element.Orientation == Xamarin.Forms.StackOrientation.Vertical)
                {
                    // Same rule as the grid manager: the computed count for vertical orientation,
                    // SpanCount for horizontal, at least 1 either way.
                    staggeredGridLayout.SpanCount = System.Math.Max(1, numberOfItemsToUse);
                }
                else
                {
                    staggeredGridLayout.SpanCount = System.Math.Max(1, Element.SpanCount);
                }
            }
        }

        #endregion

        #endregion

        private void UpdatePadding()
        {
            // Padding values from Forms are device-independent units: scaled by the density, then
            // truncated to whole pixels.
            var density = Resources.DisplayMetrics.Density;
            // With density 1.5, a left padding of 10 becomes 15 pixels, and 7 becomes (int)10.5 =
            // 10.
            m_recyclerView.SetPadding((int) (Element.ContentPadding.Left * density), (int) (Element.ContentPadding.Top * density), (int) (Element.ContentPadding.Right * density), (int) (Element.ContentPadding.Bottom * density));
        }

        #endregion
    }
}
