/*
 * Lets the user send jukebox remote-control actions (volume, mute, play, pause, stop, stop all,
 * set credits, open control panel) to the active device, and mirrors the first web-service system
 * message, locking interaction when that message is an error. Each command wraps a private handler
 * that passes DeviceDiscoveryService.ActiveDevice to the matching JukeboxControlService call
 * through HandleTaskCall. The message state is refreshed once in OnInitialize, then on every
 * SystemMessageChangedEvent until OnUnLoaded unsubscribes. The services are settable properties
 * rather than constructor parameters, so they must be assigned before OnInitialize runs.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using BRARETEC.Foundation.SystemMessage;
using BRARETEC.Mobile.POS.Core;
using BRARETEC.Mobile.POS.Infrastructure;
using BRARETEC.Mobile.POS.Resources;
using BRARETEC.Mobile.POS.Services.Contracts;
using BRARETEC.Mobile.POS.SystemMessages;
using BRARETEC.SharedCashier.PortableTypes.Events;

namespace BRARETEC.Mobile.POS.ViewModels
{
    public class RemoteControlViewModel : ViewModelBase
    {
        /// <summary>
        /// Read each time a command executes rather than cached, so a change of active device
        /// between taps takes effect on the next command.
        /// </summary>
        public IDeviceDiscoveryService DeviceDiscoveryService
        {
            get;
            set;
        }

        public IJukeboxControlService JukeboxControlService
        {
            get;
            set;
        }

        /// <summary>
        /// Queried in SetUpdateSystemMessage, so it must be set before OnInitialize.
        /// </summary>
        public INotificationsSystemMessageManager NotificationsManager
        {
            get;
            set;
        }

        private SystemMessageInfo m_systemMessageInfo;
        
        public ICommand VolumeUpCommand
        {
            get;
            set;
        }

        public ICommand VolumeDownCommand
        {
            get;
            set;
        }

        public ICommand MuteCommand
        {
            get;
            set;
        }

        public ICommand PlayCommand
        {
            get;
            set;
        }

        public ICommand PauseCommand
        {
            get;
            set;
        }

        public ICommand StopCommand
        {
            get;
            set;
        }

        public ICommand StopAllCommand
        {
            get;
            set;
        }

        public ICommand SetCreditsCommand
        {
            get;
            set;
        }
        
        public ICommand OpenControlPanelCommand
        {
            get;
            set;
        }

        public SystemMessageInfo SystemMessageInfo
        {
            get { return m_systemMessageInfo; }
            set { SetProperty(ref m_systemMessageInfo, value); } 
        }

        /// <summary>
        /// Only builds the commands and touches no service, so construction does not depend on the
        /// injected services.
        /// </summary>
        public RemoteControlViewModel()
        {
            VolumeUpCommand = new AsyncCommand(OnVolumeUp);           
            VolumeDownCommand = new AsyncCommand(OnVolumeDown);
            MuteCommand = new AsyncCommand(OnMute);
            PlayCommand = new AsyncCommand(OnPlay);
            PauseCommand = new AsyncCommand(OnPause);
            StopCommand = new AsyncCommand(OnStop);
            SetCreditsCommand = new AsyncCommand(OnSetCredits);
            StopAllCommand = new AsyncCommand(OnStopAll);
            OpenControlPanelCommand = new AsyncCommand(OnOpenControlPanel);
        }

        public override void OnInitialize(params object[] args)
        {
            base.OnInitialize(args);

            // Runs before subscribing so the current message and lock state are applied at once
            // instead of waiting for the first change event.
            SetUpdateSystemMessage();

            EventAggregator.GetEvent<SystemMessageChangedEvent>().Subscribe(OnSystemMessageChangedEvent);
            
        }

        public override void OnUnLoaded()
        {
            // Pairs with the Subscribe in OnInitialize so the handler stops reacting to message
            // changes once the view is unloaded.
            EventAggregator.GetEvent<SystemMessageChangedEvent>().Unsubscribe(OnSystemMessageChangedEvent);
        }

        /// <summary>
        /// Every handler below follows this pattern: the lambda reads ActiveDevice when the command
        /// runs, and the service call is awaited inside HandleTaskCall.
        /// </summary>
        private async Task OnVolumeUp()
        {
            await HandleTaskCall(async () => await JukeboxControlService.VolumeUp(DeviceDiscoveryService.ActiveDevice));
        }

        private async Task OnVolumeDown()
        {
            await HandleTaskCall(async () => await JukeboxControlService.VolumeDown(DeviceDiscoveryService.ActiveDevice));
        }

        private async Task OnMute()
        {
            await HandleTaskCall(async () => await JukeboxControlService.Mute(DeviceDiscoveryService.ActiveDevice));
        }

        private async Task OnPlay()
        {
            await HandleTaskCall(async () => await JukeboxControlService.Play(DeviceDiscoveryService.ActiveDevice));
        }

        private async Task OnPause()
        {
            await HandleTaskCall(async () => await JukeboxControlService.Pause(DeviceDiscoveryService.ActiveDevice));
        }

        private async Task OnStop()
        {
            await HandleTaskCall(async () => await JukeboxControlService.Stop(DeviceDiscoveryService.ActiveDevice));
        }

        private async Task OnStopAll()
        {
            await HandleTaskCall(async () => await JukeboxControlService.StopAll(DeviceDiscoveryService.ActiveDevice));
        }

        private async Task OnSetCredits()
        {
            await HandleTaskCall(async () => await JukeboxControlService.SetCredits(DeviceDiscoveryService.ActiveDevice));
        }

        private async Task OnOpenControlPanel()
        {
            await HandleTaskCall(async () => await JukeboxControlService.OpenControlPanel(DeviceDiscoveryService.ActiveDevice));
        }
    
        /// <summary>
        /// The event payload is ignored; the current message is queried again from
        /// NotificationsManager.
        /// </summary>
        private void OnSystemMessageChangedEvent(object args)
        {
            SetUpdateSystemMessage();
        }

        private void SetUpdateSystemMessage()
        {
            SystemMessageInfo systemMessageInfo;

            // Only the first message of type WebService is considered; messages of other types
            // never affect this screen.
            if (NotificationsManager.TryGetFirstSystemMessageByType(SystemMessageType.WebService, out systemMessageInfo))
            {
                UpdateSystemMessageInfo(systemMessageInfo);
                return;
            }

            // With no web-service message, the previous message is replaced by a new, empty
            // SystemMessageInfo rather than left in place.
            UpdateSystemMessageInfo(new SystemMessageInfo());
        }

        private void UpdateSystemMessageInfo(SystemMessageInfo systemMessageInfo)
        {
            SystemMessageInfo = systemMessageInfo;
            // Interaction is locked only for the Error category; a web-service message with any
            // other category leaves IsLockedInteraction false.
            IsLockedInteraction = SystemMessageInfo != null && SystemMessageInfo.Category == SystemMessageCategory.Error;
        }
    }
}
