/*
 * Checks single rules without a device. Each test installs its own Autofac container into
 * ServiceLocator with just the services it needs, then drives one object directly. The alert test
 * presses a dialog button and waits for the paired command. The retry test gives ServiceBase a
 * call that fails once, plus a proxy discovery service whose answer is set through a static field.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Autofac;
using BRARETEC.Mobile.POS.Behaviors;
using BRARETEC.Mobile.POS.Exceptions;
using BRARETEC.Mobile.POS.Infrastructure;
using BRARETEC.Mobile.POS.Services;
using BRARETEC.Mobile.POS.Services.Contracts;
using BRARETEC.Mobile.POS.Shared.Infrastructure;
using Xamarin.Forms;
using Xunit;

namespace BRARETEC.Mobile.POS.Tests
{
    /// <summary>
    /// Rules the jobs rest on: how an alert's answer picks its command, how formats spread their
    /// values, and when a failed call to a machine is tried again.
    /// </summary>
    public class RulesTests
    {
        [Fact]
        public void ShowAlert_RunsOnlyTheCommandPairedWithTheAnswer()
        {
            // The alert needs localization to turn its keys into texts.
            Install(builder => builder.RegisterType<LocalizationService>().As<ILocalizationService>());
            string ran = null;
            var alert = new ShowAlertAction { AlertContent = "Shell_ConfirmCloseSession", AlertOptions = AlertCommandOption.OKCancel };
            alert.Commands.Add(new AlertCommand { Result = AlertCommandOption.Cancel, Command = new Command(() => ran = "Cancel") });
            alert.Commands.Add(new AlertCommand { Result = AlertCommandOption.OK, Command = new Command(() => ran = "OK") });

            alert.Execute(this, null);
            OpenDialog dialog = UserDialogs.OpenDialogs.Last();
            // The first button must run only the OK command, even though the Cancel command was
            // added first.
            dialog.Press(dialog.Buttons[0]);

            // The command may run later, so the test waits up to 5 seconds for it.
            SpinWait.SpinUntil(() => ran != null, TimeSpan.FromSeconds(5));
            Assert.Equal("OK", ran);
        }

        [Fact]
        public void StringFormat_SpreadsTheValuesOverThePlaceholders()
        {
            Assert.Equal("BARRA 3", new LocalizationService().StringFormat("{0} {1}", new object[] { "BARRA", 3 }));
        }

        [Fact]
        public async Task FailedCall_IsTriedAgainOnlyAfterARediscoveryThatAuthenticated()
        {
            int calls = 0;
            // Throws on the first call and returns the call count after that, so one retry returns
            // 2.
            Func<Task<int>> failsOnce = () => ++calls == 1 ? throw new SessionException("expired") : Task.FromResult(calls);

            // The proxy reads this static field on every call, so it must be set before the
            // service is used.
            Discovery.Result = DiscoverResult.NotMachinesFound;
            Install(builder => builder.RegisterInstance(DispatchProxy.Create<IDeviceDiscoveryService, Discovery>()));
            // When the rediscovery finds no machines, the exception passes through and the call is
            // not repeated.
            await Assert.ThrowsAsync<SessionException>(() => new ProbeService().Run(failsOnce));
            Assert.Equal(1, calls);

            calls = 0;
            Discovery.Result = DiscoverResult.ThereAuthenticatedDevices | DiscoverResult.Authenticated;
            // When the rediscovery authenticates, the call runs again and returns 2.
            Assert.Equal(2, await new ProbeService().Run(failsOnce));
        }

        private static void Install(Action<ContainerBuilder> register)
        {
            var builder = new ContainerBuilder();
            register(builder);
            ServiceLocator.InstallContainer(builder.Build());
        }

        private class ProbeService : ServiceBase
        {
            /// <summary>
            /// Exposes the protected dispatch helper so the test can call it.
            /// </summary>
            public Task<int> Run(Func<Task<int>> call) => HandleCallTaskDispatch(call);
        }

        /// <summary>A discovery service whose rediscovery gives Result.</summary>
        public class Discovery : DispatchProxy
        {
            public static DiscoverResult Result;

            /// <summary>
            /// Every method on the proxied interface returns the static Result in a completed task,
            /// whatever its arguments.
            /// </summary>
            protected override object Invoke(MethodInfo targetMethod, object[] args) => Task.FromResult(Result);
        }
    }
}
