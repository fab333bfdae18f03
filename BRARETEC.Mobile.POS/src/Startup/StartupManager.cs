/*
 * Sets up and swaps the Autofac container that supplies the app's services. BeginInitialization
 * registers the real services, builds the container and installs it in ServiceLocator.
 * EndInitialization follows once a Xamarin navigation object exists, adding it and handing the
 * container to the view locator. UpdateDependencies, which also needs the built container,
 * switches between real and mock services by updating that container in place. It does nothing
 * when the authentication service already has the wanted type, and subclasses can add platform
 * registrations to either set through two virtual hooks.
 */
using Xamarin.Forms;
using Autofac;
using Autofac.Builder;
using BRARETEC.Mobile.POS.Infrastructure;
using BRARETEC.Mobile.POS.Services;
using Microsoft.Practices.Prism.PubSubEvents;
using BRARETEC.Mobile.POS.Services.Mocks;
using BRARETEC.Mobile.POS.Notifications;
using BRARETEC.Mobile.POS.Services.Contracts;

namespace BRARETEC.Mobile.POS.Startup
{
    public class StartupManager : IStartupManager
    {
        /// <summary>
        /// Null until BeginInitialization runs; EndInitialization and UpdateDependencies both read
        /// it.
        /// </summary>
        public IContainer Container
        {
            get;
            private set;
        }

        public void BeginInitialization()
        {
            ContainerBuilder builder = new ContainerBuilder();
            RegisterDependencies(builder);
            Container = builder.Build();
            ServiceLocator.InstallContainer(Container);
        }

        public void EndInitialization(Xamarin.Forms.INavigation navigation)
        {
            ContainerBuilder builder = new ContainerBuilder();
            // The lambda returns the captured instance, so every resolve yields the same
            // navigation object even without SingleInstance.
            builder.Register<INavigation>(x => navigation).As<INavigation>();
            // Update adds to the already built container instead of building a new one;
            // IgnoreStartableComponents keeps startable components from being started again.
            builder.Update(Container, ContainerBuildOptions.IgnoreStartableComponents);
            // IViewLocator is a single instance, so the Initialize done here stays with the one
            // locator the app resolves.
            Container.Resolve<IViewLocator>().Initialize(Container);
        }

        public void UpdateDependencies(TypeDependencies typeDependencies)
        {
            if (typeDependencies == TypeDependencies.Real)
            {
                // The authentication service stands for the whole set: if it is already the real
                // type, the real services are taken as in place.
                if (Container.Resolve<IAuthenticationService>() is AuthenticationService)
                {
                    return;
                }
                
                ContainerBuilder builder = new ContainerBuilder();
                // Registering the real types again lets them take over from the mocks, since
                // Autofac uses the last registration for a service; these singletons get new
                // instances.
                RegisterDependencies(builder);
                // The app keeps its event aggregator, with its subscribers, and its initialized
                // view locator.
                builder.RegisterInstance(Container.Resolve<IEventAggregator>()).As<IEventAggregator>();
                builder.RegisterInstance(Container.Resolve<IViewLocator>()).As<IViewLocator>();
                builder.Update(Container, ContainerBuildOptions.IgnoreStartableComponents);
            }
            else
            {
                ContainerBuilder builder = new ContainerBuilder();
                // When mocks are already active RegisterDependenciesMock adds nothing, and
                // updating with the empty builder leaves the container unchanged.
                RegisterDependenciesMock(builder);
                builder.Update(Container, ContainerBuildOptions.IgnoreStartableComponents);
            }
        }

        private void RegisterDependencies(ContainerBuilder builder)
        {
            // Every service here is a single instance except NotificationsHubProxy, which is
            // created anew for each resolve.
            builder.RegisterType<EventAggregator>().As<IEventAggregator>().SingleInstance();
            builder.RegisterType<ViewLocator>().As<IViewLocator>().PropertiesAutowired().SingleInstance();
            builder.RegisterType<NavigationService>().As<INavigationService>().PropertiesAutowired().SingleInstance();
            builder.RegisterType<NotificationsService>().As<INotificationsService>().PropertiesAutowired().SingleInstance();
            builder.RegisterType<AuthenticationService>().As<IAuthenticationService>().PropertiesAutowired().SingleInstance();
            builder.RegisterType<AccountService>().As<IAccountService>().PropertiesAutowired().SingleInstance();
            builder.RegisterType<ConfigurationService>().As<IConfigurationService>().PropertiesAutowired().SingleInstance();
            builder.RegisterType<ReportService>().As<IReportService>().PropertiesAutowired().SingleInstance();
            builder.RegisterType<NotificationsHubManager>().As<INotificationsHubManager>().PropertiesAutowired().SingleInstance();
            builder.RegisterType<NotificationsHubProxy>().As<INotificationsHubProxy>().PropertiesAutowired();
            builder.RegisterType<NotificationEventsSubscriptionService>().As<INotificationEventsSubscriptionService>().PropertiesAutowired().SingleInstance();
            builder.RegisterType<SecurityService>().As<ISecurityService>().PropertiesAutowired().SingleInstance();
            builder.RegisterType<JukeboxControlService>().As<IJukeboxControlService>().PropertiesAutowired().SingleInstance();
            builder.RegisterType<SystemMessages.NotificationsSystemMessageManager>().As<SystemMessages.INotificationsSystemMessageManager>().PropertiesAutowired().SingleInstance();
            // Runs last, so a platform registration for the same service as one above wins.
            OnRegisterPlatformSpecificDependencies(builder);
        }

        protected virtual void OnRegisterPlatformSpecificDependencies(ContainerBuilder builder)
        {
        }

        private void RegisterDependenciesMock(ContainerBuilder builder)
        {
            // If the mocks are already registered, the builder is left empty.
            if (Container.Resolve<IAuthenticationService>() is AuthenticationServiceMock)
            {
                return;
            }

            // The event aggregator, view locator and navigation service get no mock here, so they
            // keep their existing registrations when switching.
            builder.RegisterType<AuthenticationServiceMock>().As<IAuthenticationService>().PropertiesAutowired().SingleInstance();
            builder.RegisterType<AccountServiceMock>().As<IAccountService>().PropertiesAutowired().SingleInstance();
            builder.RegisterType<ConfigurationServiceMock>().As<IConfigurationService>().PropertiesAutowired().SingleInstance();
            builder.RegisterType<ReportServiceMock>().As<IReportService>().PropertiesAutowired().SingleInstance();
            builder.RegisterType<SecurityServiceMock>().As<ISecurityService>().PropertiesAutowired().SingleInstance();
            builder.RegisterType<JukeboxControlServiceMock>().As<IJukeboxControlService>().PropertiesAutowired().SingleInstance();
            builder.RegisterType<NotificationsServiceMock>().As<INotificationsService>().PropertiesAutowired().SingleInstance();
            builder.RegisterType<NotificationsHubManagerMock>().As<INotificationsHubManager>().PropertiesAutowired().SingleInstance();
            builder.RegisterType<NotificationsHubProxyMock>().As<INotificationsHubProxy>().PropertiesAutowired();
            builder.RegisterType<NotificationEventsSubscriptionServiceMock>().As<INotificationEventsSubscriptionService>().PropertiesAutowired().SingleInstance();
            // The real message manager is registered again so a new instance gets its properties
            // wired to the mock services.
            builder.RegisterType<SystemMessages.NotificationsSystemMessageManager>().As<SystemMessages.INotificationsSystemMessageManager>().PropertiesAutowired().SingleInstance();
            OnRegisterPlatformSpecificDependenciesMock(builder);
        }

        protected virtual void OnRegisterPlatformSpecificDependenciesMock(ContainerBuilder builder)
        {

        }

        private void RegisterFormsDependency<T>(ContainerBuilder builder) where T : class
        {
            // DependencyService.Get runs on the first resolve only; that result is then kept as a
            // single instance.
            builder.Register<T>(x => DependencyService.Get<T>()).SingleInstance();
        }
    }
}
