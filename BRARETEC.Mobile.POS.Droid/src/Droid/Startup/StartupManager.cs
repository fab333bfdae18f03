/*
 * Supplies the Android registrations for the shared startup base class through two override hooks
 * that fill an Autofac container. Both hooks register the same interfaces with the same lifetimes.
 * They differ only in the device discovery service: a real implementation in one, a mock in the
 * other. Every type registration enables property injection, so settable properties of the built
 * components are filled from the container.
 */
using Autofac;

namespace BRARETEC.Mobile.POS.Droid.Startup
{
  using BRARETEC.Mobile.POS.Droid.Services;
  using BRARETEC.Mobile.POS.Services.Contracts;

  public class StartupManager : Mobile.POS.Startup.StartupManager
  {
    #region Methods

    protected override void OnRegisterPlatformSpecificDependencies(ContainerBuilder builder)
    {
      // The logger is built here with Error level and registered as an instance, so the container
      // never constructs it and every consumer gets this one object.
      ILoggerService loggerService = new LoggerService(LogLevel.Error);
      builder.RegisterInstance<ILoggerService>(loggerService);

      // SingleInstance shares one object for the lifetime of the container.
      builder.RegisterType<Shared.Services.DeviceDiscoveryService>()
             .As<Mobile.POS.Services.Contracts.IDeviceDiscoveryService>()
             .PropertiesAutowired()
             .SingleInstance();

      // Without SingleInstance, Autofac's default applies, and each resolution creates a new
      // discovery process.
      builder.RegisterType<Shared.Services.DeviceDiscoveryProcess>()     
        .As<Mobile.POS.Services.Contracts.IDeviceDiscoveryProcess>()
        .PropertiesAutowired();

      builder.RegisterType<Shared.Infrastructure.RESTServiceFactory>()
             .As<Mobile.POS.Infrastructure.IRESTServiceFactory>()
             .PropertiesAutowired()
             .SingleInstance();

      builder.RegisterType<Shared.Infrastructure.LocalizationService>()
             .As<Mobile.POS.Infrastructure.ILocalizationService>()
             .PropertiesAutowired()
             .SingleInstance();

	  builder.RegisterType<Shared.Infrastructure.TimersService>()
			 .As<Mobile.POS.Infrastructure.ITimersService>()
			 .PropertiesAutowired()
			 .SingleInstance();

      // DeviceInfoService and Settings come from this Android project; the other registered types
      // come from the Shared namespace.
      builder.RegisterType<Infrastructure.DeviceInfoService>()
             .As<Mobile.POS.Infrastructure.IDeviceInfoService>()
             .PropertiesAutowired()
             .SingleInstance();

      builder.RegisterType<Shared.Infrastructure.AttributeService>()
             .As<Mobile.POS.Infrastructure.IAttributeService>()
             .PropertiesAutowired()
             .SingleInstance();

      builder.RegisterType<Infrastructure.Settings>()
             .As<Mobile.POS.Infrastructure.ISettings>()
             .PropertiesAutowired()
             .SingleInstance();
    }

    protected override void OnRegisterPlatformSpecificDependenciesMock(ContainerBuilder builder)
    {
      // Repeats the real registrations except for the discovery service, so a change to one hook
      // usually needs the same change in the other.
      ILoggerService loggerService = new LoggerService(LogLevel.Error);
      builder.RegisterInstance<ILoggerService>(loggerService);

      // The only registration that differs from OnRegisterPlatformSpecificDependencies.
      builder.RegisterType<Shared.Services.Mock.DeviceDiscoveryServiceMock>()
             .As<Mobile.POS.Services.Contracts.IDeviceDiscoveryService>()
             .PropertiesAutowired()
             .SingleInstance();

		  builder.RegisterType<Shared.Services.DeviceDiscoveryProcess>()
             .As<Mobile.POS.Services.Contracts.IDeviceDiscoveryProcess>()
             .PropertiesAutowired();

      builder.RegisterType<Shared.Infrastructure.RESTServiceFactory>()
             .As<Mobile.POS.Infrastructure.IRESTServiceFactory>()
             .PropertiesAutowired()
             .SingleInstance();

      builder.RegisterType<Shared.Infrastructure.LocalizationService>()
             .As<Mobile.POS.Infrastructure.ILocalizationService>()
             .PropertiesAutowired()
             .SingleInstance();

	  builder.RegisterType<Shared.Infrastructure.TimersService>()
			 .As<Mobile.POS.Infrastructure.ITimersService>()
			 .PropertiesAutowired()
			 .SingleInstance();

      builder.RegisterType<Infrastructure.DeviceInfoService>()
             .As<Mobile.POS.Infrastructure.IDeviceInfoService>()
             .PropertiesAutowired()
             .SingleInstance();

      builder.RegisterType<Shared.Infrastructure.AttributeService>()
             .As<Mobile.POS.Infrastructure.IAttributeService>()
             .PropertiesAutowired()
             .SingleInstance();

      builder.RegisterType<Infrastructure.Settings>()
             .As<Mobile.POS.Infrastructure.ISettings>()
             .PropertiesAutowired()
             .SingleInstance();
    }

    #endregion
  }
}
