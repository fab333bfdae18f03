// A plain stand-in for Xamarin.Forms.Platform.Android (and the two Xamarin.Forms types only the
// Android build has), not Android: Forms.Init installs the platform services; the platform shows
// the app's pages, keeps track of the page on top and creates the registered renderers.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.StandIn;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;

namespace Xamarin.Forms
{
    public static class Forms
    {
        [Obsolete("Context is obsolete as of version 2.5. Please use a local context instead.")]
        public static Context Context { get; private set; }

        /// <summary>
        /// Installs the platform services, the system resources and the renderers that the
        /// calling assembly exports with [assembly: ExportRenderer].
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Init(Context activity, Bundle bundle)
        {
            Assembly caller = Assembly.GetCallingAssembly();
            Context = activity;
            Device.PlatformServices = new AndroidPlatformServices();
            Device.Info = new AndroidDeviceInfo();
            // Every device here is a tablet, while Xamarin.Forms on Android picks Phone or Tablet
            // from the screen's smallest width.
            Device.SetIdiom(TargetIdiom.Tablet);
            DependencyService.Register<ISystemResourcesProvider, AndroidSystemResourcesProvider>();
            Registrar.RegisterRenderers(caller.GetCustomAttributes<ExportRendererAttribute>().ToArray());
            ResourceManager.DrawableClass = activity.App.ResourceClass("Drawable");
        }

        private sealed class AndroidPlatformServices : IPlatformServices
        {
            public bool IsInvokeRequired => !DeviceHost.Looper.IsMainThread;

            public string RuntimePlatform => Device.Android;

            /// <summary>
            /// Always Light in this stub, unlike Xamarin.Forms, which reads night mode from the
            /// Android configuration.
            /// </summary>
            public OSAppTheme RequestedTheme => OSAppTheme.Light;

            public void BeginInvokeOnMainThread(Action action) => DeviceHost.Looper.Post(action);

            public Ticker CreateTicker() => new AndroidTicker();

            public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

            public string GetHash(string input) => GetMD5Hash(input);

            public string GetMD5Hash(string input) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input))).ToLowerInvariant();

            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => size switch
            {
                NamedSize.Micro => 10,
                NamedSize.Small => 14,
                NamedSize.Large => 22,
                NamedSize.Title => 24,
                NamedSize.Header => 96,
                _ => 18
            };

            public Color GetNamedColor(string name) => Color.Default;

            /// <summary>
            /// Every stream request fails in this stub, while Xamarin.Forms downloads the URI over
            /// HTTP.
            /// </summary>
            public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) =>
                Task.FromException<Stream>(new IOException("This tablet has no network but its local one: " + uri));

            /// <summary>
            /// Throws in this stub, while Xamarin.Forms returns the app's isolated storage.
            /// </summary>
            public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException("No isolated storage on this stand-in.");

            /// <summary>
            /// Only writes the URI to the console, while Xamarin.Forms starts an activity to view
            /// it.
            /// </summary>
            public void OpenUriAction(Uri uri) => Console.WriteLine("Open " + uri);

            public void StartTimer(TimeSpan interval, Func<bool> callback) =>
                DeviceHost.Looper.PostDelayed(() =>
                {
                    if (callback())
                    {
                        StartTimer(interval, callback);
                    }
                }, interval);

            public void QuitApplication() => (DeviceHost.CurrentActivity)?.Finish();

            /// <summary>A text is 8 by 20 units a character; other views 100 by 40.</summary>
            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
            {
                // The size is estimated from the text length here, while Xamarin.Forms measures
                // the element's native Android view. For example, a Label with "Hello" asks for 40
                // by 20, capped by the constraints.
                string text = (view as Label)?.Text ?? (view as Button)?.Text ?? (view as Entry)?.Text;
                var size = text == null ? new Size(100, 40) : new Size(Math.Max(8, text.Length * 8), 20);
                return new SizeRequest(new Size(Math.Min(size.Width, widthConstraint), Math.Min(size.Height, heightConstraint)));
            }
        }

        private sealed class AndroidTicker : Ticker
        {
            private Timer m_timer;

            protected override void EnableTimer() =>
                m_timer = new Timer(_ => DeviceHost.Looper?.Post(() => SendSignals()), null, 16, 16);

            protected override void DisableTimer() => m_timer?.Dispose();
        }

        private sealed class AndroidDeviceInfo : DeviceInfo
        {
            /// <summary>
            /// A fixed 1920 by 1200 screen at scale 1.5, while Xamarin.Forms reads the display's
            /// metrics.
            /// </summary>
            public override Size PixelScreenSize => new Size(1920, 1200);
            public override Size ScaledScreenSize => new Size(1280, 800);
            public override double ScalingFactor => 1.5;
        }

        private sealed class AndroidSystemResourcesProvider : ISystemResourcesProvider
        {
            public IResourceDictionary GetSystemResources()
            {
                // Each style here is an empty Label style, while Xamarin.Forms fills the system
                // styles from Android's text appearances.
                var resources = new ResourceDictionary();
                foreach (string key in new[] { Device.Styles.BodyStyleKey, Device.Styles.TitleStyleKey, Device.Styles.SubtitleStyleKey,
                    Device.Styles.CaptionStyleKey, Device.Styles.ListItemTextStyleKey, Device.Styles.ListItemDetailTextStyleKey })
                {
                    resources[key] = new Style(typeof(Label));
                }
                return resources;
            }
        }
    }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : HandlerAttribute
    {
        public ExportRendererAttribute(Type handler, Type target) : base(handler, target)
        {
        }

        public ExportRendererAttribute(Type handler, Type target, Type[] supportedVisuals) : base(handler, target, supportedVisuals)
        {
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public class FormsApplicationActivity : Activity
    {
        private Application m_application;
        private Platform m_platform;
        private bool m_started;
        private bool m_paused;

        protected FormsApplicationActivity()
        {
        }

        protected override void OnCreate(Bundle savedInstanceState) => base.OnCreate(savedInstanceState);

        /// <summary>Shows the application's MainPage.</summary>
        protected void LoadApplication(Application application)
        {
            m_application = application ?? throw new ArgumentNullException(nameof(application));
            Application.SetCurrentApplication(application);
            m_platform = new Platform(this, application);
        }

        protected override void OnStart()
        {
            base.OnStart();
            if (!m_started)
            {
                m_started = true;
                m_application?.SendStart();
            }
        }

        protected override void OnResume()
        {
            base.OnResume();
            if (m_paused)
            {
                m_paused = false;
                m_application?.SendResume();
            }
        }

        protected override void OnPause()
        {
            m_paused = true;
            m_application?.SendSleep();
            base.OnPause();
        }

        /// <summary>The back button goes to the Forms page on top first.</summary>
        public override void OnBackPressed()
        {
            if (m_platform != null && m_platform.SendBackButtonPressed())
            {
                return;
            }
            base.OnBackPressed();
        }
    }

    public interface IVisualElementRenderer
    {
        VisualElement Element { get; }
        global::Android.Views.View View { get; }
        void SetElement(VisualElement element);
    }

    /// <summary>
    /// Shows the app's pages: the page on top gets its layout, its Appearing and the renderers
    /// registered for its elements. It is checked again each time the main thread is idle.
    /// </summary>
    public class Platform : INavigation
    {
        private const double Width = 1280, Height = 800;
        private static readonly ConditionalWeakTable<VisualElement, IVisualElementRenderer> s_renderers = new ConditionalWeakTable<VisualElement, IVisualElementRenderer>();
        private readonly Activity m_activity;
        private readonly Application m_application;
        private readonly List<Page> m_modals = new List<Page>();
        private Page m_top;
        private bool m_dirty = true;

        internal Platform(Activity activity, Application application)
        {
            m_activity = activity;
            m_application = application;
            application.NavigationProxy.Inner = this;
            application.DescendantAdded += (sender, e) => m_dirty = true;
            application.DescendantRemoved += (sender, e) => m_dirty = true;
            application.PropertyChanged += (sender, e) => m_dirty |= e.PropertyName == nameof(Application.MainPage);
            DeviceHost.Looper.AddIdleHandler(Update);
        }

        public static IVisualElementRenderer GetRenderer(VisualElement element) =>
            s_renderers.TryGetValue(element, out IVisualElementRenderer renderer) ? renderer : null;

        IReadOnlyList<Page> INavigation.ModalStack => m_modals.ToList();

        IReadOnlyList<Page> INavigation.NavigationStack => new List<Page>();

        internal bool SendBackButtonPressed() => (m_modals.LastOrDefault() ?? m_application.MainPage)?.SendBackButtonPressed() ?? false;

        internal void Update()
        {
            if (m_activity.IsFinishing || !m_dirty)
            {
                return;
            }
            m_dirty = false;
            Page top = TopOf(m_modals.LastOrDefault() ?? m_application.MainPage);
            if (top == null)
            {
                return;
            }
            foreach (VisualElement element in new[] { top }.Concat(((IElementController)top).Descendants()).OfType<VisualElement>())
            {
                Show(element);
            }
            if (top != m_top)
            {
                Page old = m_top;
                m_top = top;
                // Pages are laid out at a fixed 1280 by 800 here, while Xamarin.Forms uses the
                // size of the activity's view.
                top.Layout(new Rectangle(0, 0, Width, Height));
                (old as IPageController)?.SendDisappearing();
                ((IPageController)top).SendAppearing();
                DeviceHost.SetTopPage(top);
            }
        }

        private static Page TopOf(Page page) => page switch
        {
            NavigationPage navigation when navigation.CurrentPage != null => TopOf(navigation.CurrentPage),
            IPageContainer<Page> container when container.CurrentPage != null => TopOf(container.CurrentPage),
            FlyoutPage flyout when flyout.Detail != null => TopOf(flyout.Detail),
            _ => page
        };

        /// <summary>The element is drawn by the platform, by its registered renderer if it has one.</summary>
        private void Show(VisualElement element)
        {
            ((IVisualElementController)element).IsPlatformEnabled = true;
            if (GetRenderer(element) != null)
            {
                return;
            }
            Type type = Registrar.Registered.GetHandlerTypeForObject(element);
            if (type != null && typeof(IVisualElementRenderer).IsAssignableFrom(type))
            {
                var renderer = (IVisualElementRenderer)Activator.CreateInstance(type);
                s_renderers.Add(element, renderer);
                renderer.SetElement(element);
            }
        }

        public Task PushModalAsync(Page page) => PushModalAsync(page, true);

        public Task PushModalAsync(Page page, bool animated)
        {
            page.Parent = m_application;
            m_modals.Add(page);
            m_dirty = true;
            return Task.CompletedTask;
        }

        public Task<Page> PopModalAsync() => PopModalAsync(true);

        public Task<Page> PopModalAsync(bool animated)
        {
            Page page = m_modals.Last();
            m_modals.Remove(page);
            page.Parent = null;
            m_dirty = true;
            return Task.FromResult(page);
        }

        public Task PushAsync(Page page) => PushAsync(page, true);

        public Task PushAsync(Page page, bool animated) => throw NotSupported();

        public Task<Page> PopAsync() => PopAsync(true);

        public Task<Page> PopAsync(bool animated) => throw NotSupported();

        public Task PopToRootAsync() => PopToRootAsync(true);

        public Task PopToRootAsync(bool animated) => throw NotSupported();

        public void InsertPageBefore(Page page, Page before) => throw NotSupported();

        public void RemovePage(Page page) => throw NotSupported();

        private static Exception NotSupported() =>
            new InvalidOperationException("PushAsync is not supported globally on Android, please use a NavigationPage.");
    }

    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
        public ElementChangedEventArgs(TElement oldElement, TElement newElement)
        {
            OldElement = oldElement;
            NewElement = newElement;
        }

        public TElement OldElement { get; }
        public TElement NewElement { get; }
    }

    public abstract class VisualElementRenderer<TElement> : global::Android.Views.ViewGroup, IVisualElementRenderer, IRegisterable
        where TElement : VisualElement
    {
        protected VisualElementRenderer(Context context) : base(context)
        {
        }

        public TElement Element { get; private set; }

        VisualElement IVisualElementRenderer.Element => Element;

        global::Android.Views.View IVisualElementRenderer.View => this;

        public event EventHandler<ElementChangedEventArgs<TElement>> ElementChanged;

        void IVisualElementRenderer.SetElement(VisualElement element) => SetElement((TElement)element);

        public void SetElement(TElement element)
        {
            TElement old = Element;
            if (old != null)
            {
                old.PropertyChanged -= OnElementPropertyChanged;
                old.SizeChanged -= OnElementSizeChanged;
            }
            Element = element;
            if (element != null)
            {
                element.PropertyChanged += OnElementPropertyChanged;
                element.SizeChanged += OnElementSizeChanged;
            }
            OnElementChanged(new ElementChangedEventArgs<TElement>(old, element));
            if (element != null && element.Width > 0)
            {
                OnElementSizeChanged(element, EventArgs.Empty);
            }
        }

        protected virtual void OnElementChanged(ElementChangedEventArgs<TElement> e) => ElementChanged?.Invoke(this, e);

        protected virtual void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }

        private void OnElementSizeChanged(object sender, EventArgs e)
        {
            double density = global::Android.Content.Res.Resources.System.DisplayMetrics.Density;
            Layout(0, 0, (int)(Element.Width * density), (int)(Element.Height * density));
        }
    }

    public abstract class ViewRenderer<TView, TNativeView> : VisualElementRenderer<TView>
        where TView : View where TNativeView : global::Android.Views.View
    {
        [Obsolete("This constructor is obsolete as of version 2.5. Please use ViewRenderer(Context) instead.")]
        protected ViewRenderer() : this(Forms.Context)
        {
        }

        protected ViewRenderer(Context context) : base(context)
        {
        }

        public TNativeView Control { get; private set; }

        protected void SetNativeControl(TNativeView control)
        {
            if (Control != null)
            {
                RemoveView(Control);
            }
            Control = control;
            AddView(control);
            control.Layout(0, 0, Width, Height);
        }

        protected override void OnLayout(bool changed, int l, int t, int r, int b) => Control?.Layout(0, 0, r - l, b - t);
    }

    public static class ColorExtensions
    {
        public static global::Android.Graphics.Color ToAndroid(this Color self) =>
            new global::Android.Graphics.Color((byte)(255 * self.R), (byte)(255 * self.G), (byte)(255 * self.B), (byte)(255 * self.A));
    }

    public static class ResourceManager
    {
        /// <summary>The app's Resource.Drawable class, found by Forms.Init.</summary>
        public static Type DrawableClass { get; set; }

        /// <summary>The drawable of that name (Resources/drawable/NAME.png), or null.</summary>
        public static Task<global::Android.Graphics.Bitmap> GetBitmapAsync(this global::Android.Content.Res.Resources resource, string name)
        {
            string directory = Path.GetDirectoryName(DrawableClass?.Assembly.Location ?? ".");
            string file = Path.Combine(directory, "Resources", "drawable", name + ".png");
            bool exists = DrawableClass?.GetField(name) != null && File.Exists(file);
            return Task.FromResult(exists ? new global::Android.Graphics.Bitmap(file) : null);
        }
    }
}
