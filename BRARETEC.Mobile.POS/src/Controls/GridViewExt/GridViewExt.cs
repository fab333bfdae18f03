using System;
using System.Collections;
using System.Windows.Input;
using BRARETEC.Mobile.POS.Controls.Gestures;
using BRARETEC.Mobile.POS.Infrastructure;
using Xamarin.Forms;

namespace BRARETEC.Mobile.POS.Controls.GridViewExt
{
    /// <summary>
    /// A grid drawn by the platform renderer: each item is shown in the native layout named by
    /// NativeLayout (headers of a grouped grid in NativeHeaderLayout).
    /// </summary>
    public class GridViewExt : View
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(GridViewExt));
        public static readonly BindableProperty ItemTouchCommandProperty = BindableProperty.Create(nameof(ItemTouchCommand), typeof(ICommand), typeof(GridViewExt));

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        /// <summary>
        /// Executed with the touched item on a single tap.
        /// </summary>
        public ICommand ItemTouchCommand
        {
            get { return (ICommand)GetValue(ItemTouchCommandProperty); }
            set { SetValue(ItemTouchCommandProperty, value); }
        }

        /// <summary>
        /// Set before the renderer is created: it picks the adapter once.
        /// </summary>
        public bool IsGrouped { get; set; }
        public Presentation Presentation { get; set; }
        public StackOrientation Orientation { get; set; } = StackOrientation.Vertical;
        public int SpanCount { get; set; } = 1;
        /// <summary>
        /// -1 leaves the number of columns to the width.
        /// </summary>
        public int MaxItemsPerRow { get; set; } = -1;
        public bool IsContentCentered { get; set; }
        public bool CenterAsFilledRow { get; set; }
        public double ItemWidth { get; set; }
        public double ItemSpacing { get; set; }
        public Thickness ContentPadding { get; set; }
        public bool GotoFirstItemOnInsert { get; set; }
        public string HeaderType { get; set; }
        public string NativeLayout { get; set; }
        public string NativeHeaderLayout { get; set; }

        public event EventHandler NativeRelayoutRequested;

        /// <summary>
        /// Raised for every gesture on an item.
        /// </summary>
        public event EventHandler<GridEventArgs<GestureEvent>> ItemTouch;

        public void InvokeItemTouchEvent(object sender, ObservableItem item, GestureEvent gestureEvent)
        {
            ItemTouch?.Invoke(item, new GridEventArgs<GestureEvent>(gestureEvent));
            if (gestureEvent == GestureEvent.SingleTap && ItemTouchCommand != null && ItemTouchCommand.CanExecute(item))
            {
                ItemTouchCommand.Execute(item);
            }
        }

        /// <summary>
        /// The number of columns follows the width, so the renderer lays the items out again.
        /// </summary>
        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            NativeRelayoutRequested?.Invoke(this, EventArgs.Empty);
        }
    }
}
