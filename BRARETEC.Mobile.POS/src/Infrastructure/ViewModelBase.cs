/*
 * Common base for page view models: it holds the injected services, exposes busy and error flags
 * for binding, and routes back navigation through one path. Back requests from BackCommand or the
 * device button go to Back, which either raises AskToBack for the view to confirm or calls Close,
 * and Close pops the page only if CanClose agrees. OnInitialize needs EventAggregator set, and
 * OnUnLoaded undoes its resume subscription. The Handle helpers run work, catch and log its
 * exceptions, and maintain the flags.
 */
using BRARETEC.Mobile.POS.Exceptions;
using BRARETEC.Mobile.POS.Services.Contracts;
using Microsoft.Practices.Prism.PubSubEvents;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace BRARETEC.Mobile.POS.Infrastructure
{
    public class ViewModelBase : IViewModel, INotifyPropertyChanged
    {
        /// <summary>
        /// The commands exist before any service is assigned; they touch services only when
        /// executed.
        /// </summary>
        public ViewModelBase() {
            BackCommand = new DelegateCommand<object>(OnBack);
            ResetSessionCommand = new DelegateCommand<object>(OnResetSession);
        }
        public ICommand BackCommand { get; set; }
        public ICommand ResetSessionCommand { get; set; }

        /// <summary>
        /// Services are assigned after construction; members using them throw on a null reference
        /// while they are unset, except LogErrorMessage, which checks Logger.
        /// </summary>
        public ILoggerService Logger { get; set; }
        public INavigationService NavigationService { get; set; }
        public IEventAggregator EventAggregator { get; set; }
        public IAttributeService AttributeService { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        private bool m_isLockedInteraction = false;
        private bool m_askToBack = false;
        private bool m_askBeforeBack = false;


        /// <summary>
        /// Set by Back before Close and cleared only when CanClose refuses, so after a successful
        /// pop it stays set for this instance.
        /// </summary>
        private bool m_backPressed = false;
        private bool m_systemUnxpectedErrorCondition = false;
        private bool m_isProcessing = false;

        public bool AskBeforeBack {
            get { return m_askBeforeBack; }
            set {
                SetProperty(ref m_askBeforeBack, value);
            }
        }

        public bool AskToBack {
            get { return m_askToBack; }
            set {
                SetProperty(ref m_askToBack, value);
            }
        }

        public bool SystemUnxpectedErrorCondition {
            get { return m_systemUnxpectedErrorCondition; }
            set {
                SetProperty(ref m_systemUnxpectedErrorCondition, value);
            }
        }

        public bool IsProcessing {
            get { return m_isProcessing; }
            set {
                SetProperty(ref m_isProcessing, value);
            }
        }

        public bool IsLockedInteraction {
            get { return m_isLockedInteraction; }
            set {
                SetProperty(ref m_isLockedInteraction, value);
            }
        }

        /// <summary>
        /// Subscribes so that an application resume event reaches the overridable OnResume;
        /// overrides should call the base to keep it.
        /// </summary>
        public virtual void OnInitialize(params object[] args) {
            EventAggregator.GetEvent<ApplicationResumeEvent>().Subscribe(OnApplicationResume);
        }

        public virtual void OnUnLoaded() {
            EventAggregator.GetEvent<ApplicationResumeEvent>().Unsubscribe(OnApplicationResume);
        }

        public virtual void OnActivate() {
        }

        public virtual void OnDeactivate() {
        }

        public virtual void OnResume(object obj) {
        }

        /// <summary>
        /// Pops to the root page without consulting AskBeforeBack or CanClose.
        /// </summary>
        public async void OnResetSession(object obj) {
            await NavigationService.PopToRootAsync();
        }

        public void OnBack(object obj) {
            Back();
        }

        /// <summary>
        /// Returns true only when the type carries AllowBackDeviceButtonViewModelAttribute with
        /// AllowBack set, after passing the press to Back; otherwise it returns false and does
        /// nothing.
        /// </summary>
        public bool OnBackButtonPressed() {
            AllowBackDeviceButtonViewModelAttribute attribute = AttributeService.GetAttribute<AllowBackDeviceButtonViewModelAttribute>(GetType());
            if (null != attribute) {
                if (attribute.AllowBack) {
                    Back();
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The default allows closing; an override returning false keeps the page and lets the next
        /// back press try again.
        /// </summary>
        public virtual async Task<bool> CanClose() {
            return await Task.FromResult(true);
        }

        /// <summary>
        /// async void, so Back returns before CanClose and the pop complete.
        /// </summary>
        protected async void Close() {
            if (await CanClose()) {
                await NavigationService.PopAsync();
            } else {
                // Closing was refused, so a later press asks again.
                m_backPressed = false;
            }
        }

        protected virtual bool SetProperty<T>(ref T property, T value, [CallerMemberName] string propertyName = null) {
            if (Equals(property, value))
                return false;

            property = value;
            FirePropertyChanged(propertyName);
            return true;
        }

        protected virtual void FirePropertyChanged([CallerMemberName] string propertyName = null) {
            if (null != PropertyChanged)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// The caller cannot await this, so every exception from the callback is caught and logged
        /// here. Session and communication errors are only logged; any other exception also sets
        /// SystemUnxpectedErrorCondition. IsProcessing stays true for the duration unless
        /// setProcessingFlag is false, and the finally clears it even on failure.
        /// </summary>
        protected async void HandleAsyncCall(Func<Task> asynchCallback, bool setProcessingFlag = true) {
            // Cleared at the start, so the flag reports the most recent call's outcome.
            SystemUnxpectedErrorCondition = false;
            if (setProcessingFlag) {
                IsProcessing = true;
            }
            try {
                await asynchCallback();
            } catch (SessionException err) {
                LogErrorMessage(err);
            } catch (ServiceCommunicationException err) {
                LogErrorMessage(err);
            } catch (Exception err) {
                SystemUnxpectedErrorCondition = true;
                LogErrorMessage(err);
            } finally {
                if (setProcessingFlag) {
                    IsProcessing = false;
                }
            }
        }

        /// <summary>
        /// Same handling as HandleAsyncCall but returns a task, so callers can await completion;
        /// the callback's exceptions are caught and do not reach them.
        /// </summary>
        protected async Task HandleTaskCall(Func<Task> asynchCallback, bool setProcessingFlag = true) {
            SystemUnxpectedErrorCondition = false;
            if (setProcessingFlag) {
                IsProcessing = true;
            }
            try {
                await asynchCallback();
            } catch (SessionException err) {
                LogErrorMessage(err);
            } catch (ServiceCommunicationException err) {
                LogErrorMessage(err);
            } catch (Exception err) {
                SystemUnxpectedErrorCondition = true;
                LogErrorMessage(err);
            } finally {
                if (setProcessingFlag) {
                    IsProcessing = false;
                }
            }
        }

        /// <summary>
        /// The try covers only queuing the callback on the main thread; the callback runs later,
        /// outside it, so its own exceptions are not caught here.
        /// </summary>
        protected void HandleExternalEventsCall(Action callback) {
            SystemUnxpectedErrorCondition = false;
            try {
                Device.BeginInvokeOnMainThread(callback);
            } catch (Exception err) {
                SystemUnxpectedErrorCondition = true;
                LogErrorMessage(err);
            }
        }

        protected void LogErrorMessage(Exception ex) {
            if (null != Logger) {
                Logger.WriteError(ex, "Unexpected UI Error", new object[0]);
            }
        }

        private void Back() {
            // Setting false and then true forces a change even when AskToBack is already true, so
            // the view is notified on every press.
            if (AskBeforeBack) {
                AskToBack = false;
                AskToBack = true;
            } else {
                // Close is attempted once per press until it is refused, so repeated taps cannot
                // pop several pages. The flag is cleared only when CanClose refuses.
                if (!m_backPressed) {
                    m_backPressed = true;
                    Close();
                }
            }
        }

        private void OnApplicationResume(object obj) {
            OnResume(obj);
        }
    }
}
