// A plain stand-in for Android (Android.Views), not Android: views hold their state; the layout
// inflater builds views from the app's Resources/layout/*.axml.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Graphics.Drawables;
using Android.StandIn;
using Android.Widget;

namespace Android.Views
{
    public class View : Java.Lang.Object
    {
        public const int NoId = -1;

        public View(Context context)
        {
            Context = context;
        }

        public Context Context { get; }
        /// <summary>
        /// This always gives the system resources. Android's View returns the resources of the
        /// context it was created with.
        /// </summary>
        public Resources Resources => Resources.System;
        public int Id { get; set; } = NoId;
        public Java.Lang.Object Tag { get; set; }
        public bool Clickable { get; set; }
        public bool Pressed { get; set; }
        public bool Selected { get; set; }
        public bool HorizontalScrollBarEnabled { get; set; }
        public bool VerticalScrollBarEnabled { get; set; }
        public ViewGroup.LayoutParams LayoutParameters { get; set; }
        public ViewStates Visibility { get; set; }
        public Drawable Background { get; set; }
        public ViewGroup Parent { get; internal set; }
        public bool IsInLayout { get; private set; }
        public int PaddingLeft { get; private set; }
        public int PaddingTop { get; private set; }
        public int PaddingRight { get; private set; }
        public int PaddingBottom { get; private set; }
        public int Left { get; private set; }
        public int Top { get; private set; }
        public int Right { get; private set; }
        public int Bottom { get; private set; }
        public int Width => Right - Left;
        public int Height => Bottom - Top;

        public event EventHandler<TouchEventArgs> Touch;
        public event EventHandler<GenericMotionEventArgs> GenericMotion;

        public void SetBackgroundColor(Android.Graphics.Color color) => Background = new ColorDrawable(color);

        public void SetPadding(int left, int top, int right, int bottom)
        {
            PaddingLeft = left;
            PaddingTop = top;
            PaddingRight = right;
            PaddingBottom = bottom;
        }

        public virtual void RequestLayout() => Parent?.RequestLayout();

        /// <summary>
        /// Nothing is redrawn here. Android schedules a new draw of the view.
        /// </summary>
        public void Invalidate()
        {
        }

        public T FindViewById<T>(int id) where T : View
        {
            View view = FindViewTraversal(id);
            // As Java's cast: a view of another type fails.
            return view == null ? null : (T)view;
        }

        internal virtual View FindViewTraversal(int id) => id == Id ? this : null;

        /// <summary>Places the view; a new size calls OnSizeChanged, then OnLayout.</summary>
        public void Layout(int l, int t, int r, int b)
        {
            // OnLayout runs on every call here, even when the frame is unchanged. Android skips it
            // unless the bounds changed or a layout was requested.
            int oldw = Width, oldh = Height;
            bool changed = l != Left || t != Top || r != Right || b != Bottom;
            Left = l;
            Top = t;
            Right = r;
            Bottom = b;
            if (r - l != oldw || b - t != oldh)
            {
                OnSizeChanged(r - l, b - t, oldw, oldh);
            }
            IsInLayout = true;
            try
            {
                OnLayout(changed, l, t, r, b);
            }
            finally
            {
                IsInLayout = false;
            }
        }

        public virtual bool DispatchTouchEvent(MotionEvent e) => Raise(Touch, new TouchEventArgs(true, e));

        public virtual bool DispatchGenericMotionEvent(MotionEvent e) => Raise(GenericMotion, new GenericMotionEventArgs(true, e));

        protected virtual void OnSizeChanged(int w, int h, int oldw, int oldh)
        {
        }

        protected virtual void OnLayout(bool changed, int left, int top, int right, int bottom)
        {
        }

        protected virtual void OnConfigurationChanged(Configuration newConfig)
        {
        }

        private bool Raise<TArgs>(EventHandler<TArgs> handler, TArgs args) where TArgs : InputEventArgs
        {
            if (handler == null)
            {
                return false;
            }
            handler(this, args);
            return args.Handled;
        }

        public abstract class InputEventArgs : EventArgs
        {
            protected InputEventArgs(bool handled, MotionEvent e)
            {
                Handled = handled;
                Event = e;
            }

            public bool Handled { get; set; }
            public MotionEvent Event { get; }
        }

        public class TouchEventArgs : InputEventArgs
        {
            public TouchEventArgs(bool handled, MotionEvent e) : base(handled, e)
            {
            }
        }

        public class GenericMotionEventArgs : InputEventArgs
        {
            public GenericMotionEventArgs(bool handled, MotionEvent e) : base(handled, e)
            {
            }
        }
    }

    /// <summary>
    /// Touch and generic motion events reach only the group's own handlers here. Android's
    /// ViewGroup passes each touch down to the child under it first.
    /// </summary>
    public class ViewGroup : View
    {
        private readonly List<View> m_children = new List<View>();

        public ViewGroup(Context context) : base(context)
        {
        }

        public int ChildCount => m_children.Count;

        public View GetChildAt(int index) => m_children[index];

        public void AddView(View child)
        {
            // A child that already has a parent is silently moved here. Android throws
            // IllegalStateException instead. Adding also requests no new layout, unlike Android.
            child.Parent?.RemoveView(child);
            m_children.Add(child);
            child.Parent = this;
        }

        public void RemoveView(View child)
        {
            if (m_children.Remove(child))
            {
                child.Parent = null;
            }
        }

        public void RemoveAllViews()
        {
            foreach (View child in m_children.ToList())
            {
                RemoveView(child);
            }
        }

        internal override View FindViewTraversal(int id) =>
            base.FindViewTraversal(id) ?? m_children.Select(c => c.FindViewTraversal(id)).FirstOrDefault(v => v != null);

        public class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1;
            public const int WrapContent = -2;

            public LayoutParams(int width, int height)
            {
                Width = width;
                Height = height;
            }

            public int Width { get; set; }
            public int Height { get; set; }
        }
    }

    /// <summary>Builds views from the app's layout files (Resources/layout/NAME.axml).</summary>
    public class LayoutInflater : Java.Lang.Object
    {
        private static readonly XNamespace AndroidNs = "http://schemas.android.com/apk/res/android";
        private readonly Context m_context;

        private LayoutInflater(Context context)
        {
            m_context = context;
        }

        public static LayoutInflater From(Context context) => new LayoutInflater(context);

        public View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            InstalledApp app = m_context.App ?? m_context.ApplicationContext.App;
            // An unknown id throws ArgumentException here, where Android throws
            // Resources.NotFoundException.
            string name = app.ResourceClass("Layout")?.GetFields().FirstOrDefault(f => f.IsLiteral && (int)f.GetRawConstantValue() == resource)?.Name
                ?? throw new ArgumentException("Resource ID #0x" + resource.ToString("x") + " is not a layout");
            string file = Path.Combine(app.Directory, "Resources", "layout", name + ".axml");
            View view = Build(XDocument.Load(file).Root, app);
            // When a root is given but not attached to, this stub ignores it. Android still uses
            // that root to build the view's layout parameters.
            if (root != null && attachToRoot)
            {
                root.AddView(view);
                return root;
            }
            return view;
        }

        private View Build(XElement element, InstalledApp app)
        {
            // Only these four tags can be inflated, and attributes other than id, size, visibility
            // and text are ignored. Android's inflater creates any view class named in the file
            // and applies all of its attributes.
            View view = element.Name.LocalName switch
            {
                "TextView" => new TextView(m_context),
                "ImageView" => new ImageView(m_context),
                "LinearLayout" => new LinearLayout(m_context),
                "RelativeLayout" => new RelativeLayout(m_context),
                _ => throw new InvalidOperationException("Error inflating class " + element.Name.LocalName)
            };
            string id = (string)element.Attribute(AndroidNs + "id");
            if (id != null)
            {
                string idName = id.Substring(id.IndexOf('/') + 1);
                FieldInfo field = app.ResourceClass("Id")?.GetField(idName) ?? throw new InvalidOperationException("No resource id " + id);
                view.Id = (int)field.GetValue(null);
            }
            view.LayoutParameters = new ViewGroup.LayoutParams(Size(element, "layout_width"), Size(element, "layout_height"));
            view.Visibility = (string)element.Attribute(AndroidNs + "visibility") switch
            {
                "invisible" => ViewStates.Invisible,
                "gone" => ViewStates.Gone,
                _ => ViewStates.Visible
            };
            if (view is TextView text)
            {
                text.Text = (string)element.Attribute(AndroidNs + "text") ?? string.Empty;
            }
            foreach (XElement child in element.Elements())
            {
                ((ViewGroup)view).AddView(Build(child, app));
            }
            return view;
        }

        private static int Size(XElement element, string attribute)
        {
            string value = (string)element.Attribute(AndroidNs + attribute);
            // A size such as "48dp" keeps only its leading digits here, so it is used as 48
            // pixels. Android scales dp and sp units by the screen density.
            return value switch
            {
                null => ViewGroup.LayoutParams.WrapContent,
                "match_parent" or "fill_parent" => ViewGroup.LayoutParams.MatchParent,
                "wrap_content" => ViewGroup.LayoutParams.WrapContent,
                _ => int.Parse(new string(value.TakeWhile(char.IsDigit).ToArray()))
            };
        }
    }

    public enum MotionEventActions
    {
        Down = 0,
        Up = 1,
        Move = 2,
        Cancel = 3
    }

    public enum MetaKeyStates
    {
        None = 0
    }

    public sealed class MotionEvent : Java.Lang.Object
    {
        private readonly float m_x;
        private readonly float m_y;

        private MotionEvent(long downTime, long eventTime, MotionEventActions action, float x, float y)
        {
            DownTime = downTime;
            EventTime = eventTime;
            Action = action;
            m_x = x;
            m_y = y;
        }

        public long DownTime { get; }
        public long EventTime { get; }
        public MotionEventActions Action { get; }

        public float GetX() => m_x;

        public float GetY() => m_y;

        /// <summary>
        /// The meta state is dropped here, and the event holds a single pointer. Android keeps both
        /// the meta state and every pointer.
        /// </summary>
        public static MotionEvent Obtain(long downTime, long eventTime, MotionEventActions action, float x, float y, MetaKeyStates metaState) =>
            new MotionEvent(downTime, eventTime, action, x, y);
    }

    /// <summary>
    /// Tells gestures from touches as Android does: down, show-press after 100 ms, long-press
    /// after 500 ms, single tap up, and with a double-tap listener a double tap within 300 ms or
    /// else a confirmed single tap. The timed calls run on the main thread.
    /// </summary>
    public class GestureDetector : Java.Lang.Object
    {
        private const int ShowPressTimeout = 100;
        private const int LongPressTimeout = 500;
        private const int DoubleTapTimeout = 300;
        private const float TouchSlop = 8;

        private readonly IOnGestureListener m_listener;
        private readonly IOnDoubleTapListener m_doubleTapListener;
        private MotionEvent m_down;
        private int m_downCount;
        private int m_upCount;
        private bool m_stillDown;
        private bool m_inLongPress;
        private bool m_inTapRegion;
        private bool m_tapConfirmPending;
        private bool m_isDoubleTapping;
        private long m_lastUpTime;

        public GestureDetector(IOnGestureListener listener) : this(null, listener)
        {
        }

        public GestureDetector(Context context, IOnGestureListener listener)
        {
            m_listener = listener;
            m_doubleTapListener = listener as IOnDoubleTapListener;
        }

        public virtual bool OnTouchEvent(MotionEvent ev)
        {
            bool handled = false;
            switch (ev.Action)
            {
                case MotionEventActions.Down:
                    if (m_doubleTapListener != null && m_tapConfirmPending && ev.EventTime - m_lastUpTime <= DoubleTapTimeout)
                    {
                        m_tapConfirmPending = false;
                        m_isDoubleTapping = true;
                        handled |= m_doubleTapListener.OnDoubleTap(ev);
                        handled |= m_doubleTapListener.OnDoubleTapEvent(ev);
                    }
                    m_down = ev;
                    m_stillDown = true;
                    m_inLongPress = false;
                    m_inTapRegion = true;
                    int down = ++m_downCount;
                    Later(ShowPressTimeout, () => { if (m_stillDown && down == m_downCount) m_listener.OnShowPress(ev); });
                    Later(LongPressTimeout, () =>
                    {
                        if (m_stillDown && m_inTapRegion && down == m_downCount)
                        {
                            m_inLongPress = true;
                            m_listener.OnLongPress(ev);
                        }
                    });
                    handled |= m_listener.OnDown(ev);
                    break;

                case MotionEventActions.Move:
                    // Android measures the slop as a straight-line distance against the device's
                    // touch slop. This stub uses |dx| + |dy| against a fixed 8. Android also gives
                    // OnScroll the distance since the previous move, while this stub gives it the
                    // distance from the down event.
                    if (m_down != null && Math.Abs(ev.GetX() - m_down.GetX()) + Math.Abs(ev.GetY() - m_down.GetY()) > TouchSlop)
                    {
                        m_inTapRegion = false;
                        handled = m_listener.OnScroll(m_down, ev, m_down.GetX() - ev.GetX(), m_down.GetY() - ev.GetY());
                    }
                    break;

                // OnFling is never called here. Android calls it on the up event when the pointer
                // leaves fast enough, and also sends moves during a double tap to
                // OnDoubleTapEvent.
                case MotionEventActions.Up:
                    m_stillDown = false;
                    if (m_isDoubleTapping)
                    {
                        m_isDoubleTapping = false;
                        handled = m_doubleTapListener.OnDoubleTapEvent(ev);
                    }
                    else if (m_inLongPress)
                    {
                        m_inLongPress = false;
                    }
                    else if (m_inTapRegion)
                    {
                        handled = m_listener.OnSingleTapUp(ev);
                        if (m_doubleTapListener != null)
                        {
                            m_tapConfirmPending = true;
                            m_lastUpTime = ev.EventTime;
                            int up = ++m_upCount;
                            MotionEvent first = m_down;
                            Later(DoubleTapTimeout, () =>
                            {
                                if (m_tapConfirmPending && up == m_upCount)
                                {
                                    m_tapConfirmPending = false;
                                    m_doubleTapListener.OnSingleTapConfirmed(first);
                                }
                            });
                        }
                    }
                    break;

                case MotionEventActions.Cancel:
                    m_stillDown = false;
                    m_tapConfirmPending = false;
                    m_isDoubleTapping = false;
                    m_inLongPress = false;
                    break;
            }
            return handled;
        }

        private static void Later(int milliseconds, Action action) => DeviceHost.Looper.PostDelayed(action, TimeSpan.FromMilliseconds(milliseconds));

        public interface IOnGestureListener
        {
            bool OnDown(MotionEvent e);
            void OnShowPress(MotionEvent e);
            bool OnSingleTapUp(MotionEvent e);
            bool OnScroll(MotionEvent e1, MotionEvent e2, float distanceX, float distanceY);
            void OnLongPress(MotionEvent e);
            bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY);
        }

        public interface IOnDoubleTapListener
        {
            bool OnSingleTapConfirmed(MotionEvent e);
            bool OnDoubleTap(MotionEvent e);
            bool OnDoubleTapEvent(MotionEvent e);
        }

        public class SimpleOnGestureListener : Java.Lang.Object, IOnGestureListener, IOnDoubleTapListener
        {
            public virtual bool OnDown(MotionEvent e) => false;
            public virtual void OnShowPress(MotionEvent e)
            {
            }
            public virtual bool OnSingleTapUp(MotionEvent e) => false;
            public virtual bool OnScroll(MotionEvent e1, MotionEvent e2, float distanceX, float distanceY) => false;
            public virtual void OnLongPress(MotionEvent e)
            {
            }
            public virtual bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY) => false;
            public virtual bool OnSingleTapConfirmed(MotionEvent e) => false;
            public virtual bool OnDoubleTap(MotionEvent e) => false;
            public virtual bool OnDoubleTapEvent(MotionEvent e) => false;
        }
    }

    public enum ViewStates
    {
        Visible = 0,
        Invisible = 4,
        Gone = 8
    }

    public class Window : Java.Lang.Object
    {
        internal WindowManagerFlags Flags { get; private set; }

        public void AddFlags(WindowManagerFlags flags) => Flags |= flags;
    }

    [Flags]
    public enum WindowManagerFlags
    {
        KeepScreenOn = 0x80
    }

    public enum Keycode
    {
        Back = 4,
        VolumeUp = 24,
        VolumeDown = 25,
        VolumeMute = 164
    }

    public enum KeyEventActions
    {
        Down = 0,
        Up = 1
    }

    public class KeyEvent : Java.Lang.Object
    {
        public KeyEvent(KeyEventActions action, Keycode code)
        {
            Action = action;
            KeyCode = code;
        }

        public KeyEventActions Action { get; }
        public Keycode KeyCode { get; }
    }
}
