/*
 * Startup runs in a fixed order: the startup manager begins, the saved culture is applied, the
 * navigation page becomes MainPage and its Navigation goes to EndInitialization, and only then is
 * the LogIn view resolved and pushed. OnResume turns the platform's resume into an
 * ApplicationResumeEvent on the event aggregator.
 */
using BRARETEC.Mobile.POS.Infrastructure;
using BRARETEC.Mobile.POS.Startup;
using BRARETEC.Mobile.POS.ViewModels;
using BRARETEC.Mobile.POS.Views;
using Microsoft.Practices.Prism.PubSubEvents;
using Xamarin.Forms;

namespace BRARETEC.Mobile.POS
{
    /// <summary>
    /// Builds the container, restores the saved UI language and starts on the LogIn page as the
    /// root of the main navigation.
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Static so code without an App reference can reach the manager; only this constructor
        /// assigns it.
        /// </summary>
        public static IStartupManager SetupManager { get; private set; }

        public App(IStartupManager startupManager)
        {
            InitializeComponent();

            SetupManager = startupManager;
            startupManager.BeginInitialization();
            RestoreCulture();

            var navigationPage = new MainNavigationPage();
            MainPage = navigationPage;
            // Needs the INavigation of the page that is already MainPage, so the page has to be
            // created first.
            startupManager.EndInitialization(navigationPage.Navigation);

            var logIn = (Page)ServiceLocator.Resolve<IViewLocator>().ResolveViewAndViewModel(typeof(LogInViewModel));
            navigationPage.PushAsync(logIn);
        }

        protected override void OnResume()
        {
            // Published with a null payload: subscribers get the signal and no data.
            ServiceLocator.Resolve<IEventAggregator>().GetEvent<ApplicationResumeEvent>().Publish(null);
        }

        private static void RestoreCulture()
        {
            string culture = ServiceLocator.Resolve<ISettings>().GetValueOrDefault(ThemeManager.PreferenceDefaultCulture, string.Empty);
            // An empty value, the default when nothing was saved, leaves the thread's UI culture
            // as it is.
            if (!string.IsNullOrEmpty(culture))
            {
                var localizationService = ServiceLocator.Resolve<ILocalizationService>();
                localizationService.SetUICulture(culture);
                // Strings.Culture is null unless set here, which means the thread's UI culture;
                // setting it makes every lookup through Strings follow the restored culture.
                BRARETEC.Mobile.POS.Resources.Strings.Culture = localizationService.GetCurrentUICultureInfo();
            }
        }
    }
}
