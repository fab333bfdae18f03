/*
 * Checks that StartupManager's container resolves the real services once initialization has begun,
 * and that UpdateDependencies swaps the authentication, account and jukebox control registrations
 * to their mocks and back.
 */
using Autofac;
using BRARETEC.Mobile.POS.Services;
using BRARETEC.Mobile.POS.Services.Contracts;
using BRARETEC.Mobile.POS.Services.Mocks;
using BRARETEC.Mobile.POS.Startup;
using Xunit;

namespace BRARETEC.Mobile.POS.Tests
{
    public class StartupManagerTests
    {
        [Fact]
        public void UpdateDependencies_SwapsBetweenRealAndMockServices()
        {
            var manager = new StartupManager();
            // BeginInitialization runs first so that Container holds the real registrations.
            manager.BeginInitialization();
            Assert.IsType<AuthenticationService>(manager.Container.Resolve<IAuthenticationService>());

            manager.UpdateDependencies(TypeDependencies.Mock);
            Assert.IsType<AuthenticationServiceMock>(manager.Container.Resolve<IAuthenticationService>());
            Assert.IsType<AccountServiceMock>(manager.Container.Resolve<IAccountService>());
            Assert.IsType<JukeboxControlServiceMock>(manager.Container.Resolve<IJukeboxControlService>());

            // Swapping back must restore every real type, so the swap works in both directions.
            manager.UpdateDependencies(TypeDependencies.Real);
            Assert.IsType<AuthenticationService>(manager.Container.Resolve<IAuthenticationService>());
            Assert.IsType<AccountService>(manager.Container.Resolve<IAccountService>());
            Assert.IsType<JukeboxControlService>(manager.Container.Resolve<IJukeboxControlService>());
        }
    }
}
