/*
 * Keeps a list of venue areas, each holding the accounts that have problems on the active device,
 * and keeps the lockdown system message and interaction lock in step with it. On initialize,
 * resume or device change, LoadData fetches the areas through AccountService on an async call and
 * drops areas with no accounts. Event-aggregator handlers check the payload's CoreSerial against
 * the active device. They then merge a whole pushed list, or update, insert or remove single
 * accounts in place. Reads and edits go through InternalVenueAreas, which falls back to
 * m_savedState while VenueAreas is null. m_venueAreasFullList keeps every area, empty ones too, so
 * that InsertAccount can bring back an area that is not shown.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using BRARETEC.Mobile.POS.Core;
using BRARETEC.Mobile.POS.Infrastructure;
using BRARETEC.Mobile.POS.Models;
using BRARETEC.Mobile.POS.Services.Contracts;
using BRARETEC.Mobile.POS.SystemMessages;
using BRARETEC.SharedCashier.PortableTypes;
using BRARETEC.SharedCashier.PortableTypes.Events;
using BRARETEC.Foundation.SystemMessage;


namespace BRARETEC.Mobile.POS.ViewModels
{
    public class AccountsMonitoringViewModel : ViewModelBase
    {          
        ObservableCollection<VenueAreaItem> m_venueAreas;
        SystemMessageInfo m_systemMessageInfo;
        /// <summary>
        /// Clones of every area from the last load or pushed list, including areas with no
        /// accounts; InsertAccount looks up an area here when it is not in the shown list.
        /// </summary>
        IList<VenueAreaInfo> m_venueAreasFullList;
        /// <summary>
        /// When non-null, a completed load writes here instead of VenueAreas, and
        /// InternalVenueAreas reads it whenever VenueAreas is null.
        /// </summary>
        ObservableCollection<VenueAreaItem> m_savedState;

        public IAccountService AccountService { get; set; }
        public IDeviceDiscoveryService DeviceDiscoveryService { get; set; }
        public ObservableCollection<VenueAreaItem> VenueAreas { 
            get { return m_venueAreas; }
            set { SetProperty(ref m_venueAreas, value, "VenueAreas"); }
        }
        public SystemMessageInfo SystemMessageInfo {
            get {
                return m_systemMessageInfo;
            }
            set {
                SetProperty(ref m_systemMessageInfo, value, "SystemMessageInfo");
            }
        }
        public INotificationsSystemMessageManager NotificationsManager { get; set; }

        /// <summary>
        /// The load starts before the subscriptions are made, and each handler subscribed here is
        /// unsubscribed in OnUnLoaded.
        /// </summary>
        public override void OnInitialize(params object[] args)
        {
            base.OnInitialize(args);
            LoadData();
            EventAggregator.GetEvent<AccountsWithProblemsEvent>().Subscribe(OnAccountsWithProblemsEvent);
            EventAggregator.GetEvent<ConfigurationChangedEvent>().Subscribe(OnConfigurationChangedEvent);
            EventAggregator.GetEvent<AccountClosedEvent>().Subscribe(OnAccountClosedEvent);
            EventAggregator.GetEvent<AccountPaidEvent>().Subscribe(OnAccountPaidEvent);
            EventAggregator.GetEvent<AccountMediaSelectionEvent>().Subscribe(OnMediaSelectionEvent);
            EventAggregator.GetEvent<AccountOverdrawnEvent>().Subscribe(OnAccountOverdrawnEvent);
            EventAggregator.GetEvent<AccountWithdrawalEvent>().Subscribe(OnAccountWithdrawalEvent);
            EventAggregator.GetEvent<DeviceChangedEvent>().Subscribe(OnDeviceChangedEvent);
            EventAggregator.GetEvent<SystemMessageChangedEvent>().Subscribe(OnSystemMessageChangedEvent);
        }

        /// <summary>
        /// Each of the nine handlers from OnInitialize is removed. VenueAreas is then cleared, so
        /// InternalVenueAreas falls back to m_savedState.
        /// </summary>
        public override void OnUnLoaded()
        {
            EventAggregator.GetEvent<AccountsWithProblemsEvent>().Unsubscribe(OnAccountsWithProblemsEvent);
            EventAggregator.GetEvent<ConfigurationChangedEvent>().Unsubscribe(OnConfigurationChangedEvent);
            EventAggregator.GetEvent<AccountClosedEvent>().Unsubscribe(OnAccountClosedEvent);
            EventAggregator.GetEvent<AccountPaidEvent>().Unsubscribe(OnAccountPaidEvent);
            EventAggregator.GetEvent<AccountMediaSelectionEvent>().Unsubscribe(OnMediaSelectionEvent);
            EventAggregator.GetEvent<AccountOverdrawnEvent>().Unsubscribe(OnAccountOverdrawnEvent);
            EventAggregator.GetEvent<AccountWithdrawalEvent>().Unsubscribe(OnAccountWithdrawalEvent);
            EventAggregator.GetEvent<DeviceChangedEvent>().Unsubscribe(OnDeviceChangedEvent);
            EventAggregator.GetEvent<SystemMessageChangedEvent>().Unsubscribe(OnSystemMessageChangedEvent);
            VenueAreas = null;
        }
        
        public void OnDeviceChangedEvent(object obj)
        {
            LoadData();
        }

        public override void OnResume(object obj)
        {
            LoadData();
        }

        private void LoadData()
        {
            // The device is read before the async call, so the fetch uses the device that was
            // active when LoadData ran.
            var device = DeviceDiscoveryService.ActiveDevice;
            SetUpdateSystemMessage();
            HandleAsyncCall(async ()=>
                {
                    await LoadAccountsWithProblems(device);
                }, true); 
        }

        /// <summary>
        /// A null result from the service leaves VenueAreas as an empty collection and does not
        /// touch m_venueAreasFullList. A non-null result builds the shown list without empty areas
        /// and refreshes the full list with every area.
        /// </summary>
        private async Task LoadAccountsWithProblems(JukeboxDevice activeDevice)
        {
            var venueAreasList = await AccountService.GetAccountsWithProblems(activeDevice);
            if (venueAreasList != null)
            {
                var venueAreas = BuildVenueAreas(venueAreasList);
                if (m_savedState != null)
                {
                    m_savedState = venueAreas;
                }
                else
                {
                    VenueAreas = venueAreas;
                }
                UpdateVenueAreasFullList(venueAreasList);
                return;
            }
            VenueAreas = new ObservableCollection<VenueAreaItem>();
        }

        private void UpdateVenueAreasFullList(IList<VenueAreaInfo> venueAreas)
        {
            // Each area is stored as its Clone() result, not the incoming object.
            m_venueAreasFullList = venueAreas.Select(a => a.Clone()).ToList();
        }

        private ObservableCollection<VenueAreaItem> BuildVenueAreas(IEnumerable<VenueAreaInfo> venueAreas)
        {
            var res = new ObservableCollection<VenueAreaItem>();
            foreach (var venueArea in venueAreas)
            {
                // Areas with no accounts are skipped; for example, areas holding 2, 0 and 1
                // accounts give two items.
                if (venueArea.Accounts.Count > 0)
                {
                    var item = new VenueAreaItem(venueArea, true, true);
                    res.Add(item);
                }
            }
            return res;
        }

        /// <summary>
        /// A pushed list is merged into the current one, not swapped in, so existing items are
        /// updated in place. The full list is refreshed even when nothing is shown yet.
        /// </summary>
        private void OnAccountsWithProblemsEvent(AccountsWithProblemsEventPayload args)
        {
            HandleExternalEventsCall(() =>
                {
                    if (args.CoreSerial == DeviceDiscoveryService.ActiveDevice.CoreSerial)
                    {
                        // Empty areas are filtered here the same way BuildVenueAreas does, so the
                        // merge target and the source have the same shape.
                        var nonEmptyAreas = args.AcountsWithProblems.Where(e => e.Accounts.Count > 0).ToList();
                        // Before the first load has set the list there is nothing to merge into;
                        // that load brings the areas.
                        if (InternalVenueAreas != null)
                        {
                            MergeVenueAreas(nonEmptyAreas, InternalVenueAreas);
                        }
                        UpdateVenueAreasFullList(args.AcountsWithProblems);
                    }
                }
            );
        }

        //Update accounts for current device if new configuration is downloaded
        private void OnConfigurationChangedEvent(ConfigurationChangedEventPayload args)
        {
            HandleExternalEventsCall(() =>
                {
                    if (args.CoreSerial == DeviceDiscoveryService.ActiveDevice.CoreSerial)
                    {
                        HandleAsyncCall(async () =>
                            {
                                // The active device is read again inside the async call rather
                                // than reusing the outer check.
                                var device = DeviceDiscoveryService.ActiveDevice;
                                // A reload happens only when the VenueAreas flag is set. Other
                                // configuration changes leave the list as it is.
                                if (args.ChangedParameters.HasFlag(ConfigurationParameter.VenueAreas))
                                {
                                    await LoadAccountsWithProblems(device);
                                }
                            }, true);
                    }
                }
            );
        }

        /// <summary>
        /// A closed account is removed if it is shown; an id not in the list is ignored.
        /// </summary>
        private void OnAccountClosedEvent(AccountNotificationEventPayload args)
        {
            HandleExternalEventsCall(() =>
                {
                    if (args.CoreSerial == DeviceDiscoveryService.ActiveDevice.CoreSerial)
                    {
                        var accAndArea = GetAccount(args.AccountInfo.Id);
                        if (accAndArea != null)
                        {
                            RemoveAccount(accAndArea.Item1, accAndArea.Item2);
                        }
                    }
                }
            );
        }

        /// <summary>
        /// A paid account leaves the list once its Problem is None; otherwise its model is updated
        /// in place. Unknown ids are ignored, unlike OnAccountOverdrawnEvent, which inserts them.
        /// </summary>
        private void OnAccountPaidEvent(AccountNotificationEventPayload args)
        {
            HandleExternalEventsCall(() =>
                {
                    if (args.CoreSerial == DeviceDiscoveryService.ActiveDevice.CoreSerial)
                    {
                        var accAndArea = GetAccount(args.AccountInfo.Id);
                        if (accAndArea != null)
                        {
                            if (args.AccountInfo.Problem == AccountProblem.None)
                            {
                                RemoveAccount(accAndArea.Item1, accAndArea.Item2);
                            }
                            else
                            {
                                accAndArea.Item2.Update(args.AccountInfo); 
                            }
                        }
                    }
                }
            );
        }

        /// <summary>
        /// Handled like a payment: removed when the problem is None, updated otherwise, ignored
        /// when not shown.
        /// </summary>
        private void OnMediaSelectionEvent(AccountNotificationEventPayload args)
        {
            HandleExternalEventsCall(() =>
                {
                    if (args.CoreSerial == DeviceDiscoveryService.ActiveDevice.CoreSerial)
                    {
                        var accAndArea = GetAccount(args.AccountInfo.Id);
                        if (accAndArea != null)
                        {
                            if (args.AccountInfo.Problem == AccountProblem.None)
                            {
                                RemoveAccount(accAndArea.Item1, accAndArea.Item2);
                            }
                            else
                            {
                                accAndArea.Item2.Update(args.AccountInfo);
                            }
                        }
                    }
                }
            );
        }

        /// <summary>
        /// The only handler that adds accounts: an overdrawn account that is not shown yet is
        /// inserted into its area.
        /// </summary>
        private void OnAccountOverdrawnEvent(AccountNotificationEventPayload args)
        {
            HandleExternalEventsCall(() =>
                {
                    if (args.CoreSerial == DeviceDiscoveryService.ActiveDevice.CoreSerial)
                    {
                        var accAndArea = GetAccount(args.AccountInfo.Id);
                        if (accAndArea != null)
                        {
                            accAndArea.Item2.Update(args.AccountInfo);
                        }
                        else
                        {
                            InsertAccount(args.AccountInfo);
                        }
                    }
                }
            );
        }

        /// <summary>
        /// Withdrawals only update an account already shown; they never insert or remove.
        /// </summary>
        private void OnAccountWithdrawalEvent(AccountNotificationEventPayload args)
        {
            HandleExternalEventsCall(() =>
                {
                    if (args.CoreSerial == DeviceDiscoveryService.ActiveDevice.CoreSerial)
                    {
                        var accAndArea = GetAccount(args.AccountInfo.Id);
                        if (accAndArea != null)
                        {
                            accAndArea.Item2.Update(args.AccountInfo);
                        }

                    }
                }
            );
        }

        /// <summary>
        /// An area left with no children is removed as well, so shown areas keep at least one
        /// account, as BuildVenueAreas produces.
        /// </summary>
        private void RemoveAccount(VenueAreaItem area, AccountInfoModel account)
        {
            area.Children.Remove(account);
            if (area.Children.Count == 0)
            {
                InternalVenueAreas.Remove(area);
            }
        }

        /// <summary>
        /// Areas are matched by name with invariant-culture, case-insensitive comparison. If the
        /// account's area is neither shown nor in m_venueAreasFullList, the account is not added.
        /// </summary>
        private void InsertAccount(AccountInfo account)
        {
            var venueAreas = InternalVenueAreas;
            if (venueAreas != null)
            {
                VenueAreaItem areaItem = venueAreas.FirstOrDefault(e => string.Compare(e.AreaName, account.Area, StringComparison.InvariantCultureIgnoreCase) == 0);
                if (areaItem == null)
                {
                    VenueAreaInfo areaInfo = m_venueAreasFullList.FirstOrDefault(e => string.Compare(e.AreaName, account.Area, StringComparison.InvariantCultureIgnoreCase) == 0);
                    if (areaInfo != null)
                    {
                        // The new area goes before the first shown area with a greater Ordinal, so
                        // ascending order holds. For example, with ordinals 1, 3, 5 and a new area
                        // of 4, the loop stops at i = 2 and the area lands between 3 and 5. An
                        // equal ordinal goes after the existing one.
                        areaItem = new VenueAreaItem(areaInfo, false, false);
                        int i = 0;
                        for (; i < venueAreas.Count; i++)
                        {
                            if (venueAreas[i].Ordinal > areaItem.Ordinal)
                            {
                                break;
                            }
                        }
                        venueAreas.Insert(i, areaItem);
                    }
                }

                if (areaItem != null)
                {
                    // The same placement is used for accounts. With children of ordinals 2, 2, 7
                    // and a new account of 2, j stops at 2, after both existing 2s.
                    int j = 0;
                    for (; j < areaItem.Children.Count; j++)
                    {
                        if (areaItem.Children[j].Ordinal > account.Ordinal) //stable order
                        {
                            break;
                        }
                    }
                    areaItem.Children.Insert(j, new AccountInfoModel(account, true));
                }
            }
        }

        /// <summary>
        /// Scans areas in order and returns the first area and account model with a matching Id, or
        /// null when none matches or no list exists.
        /// </summary>
        private Tuple<VenueAreaItem, AccountInfoModel> GetAccount(Guid id)
        {
            var venueAreas = InternalVenueAreas;
            if (venueAreas != null)
            {
                foreach (var area in venueAreas)
                {
                    var child = area.Children.FirstOrDefault(e => e.Id == id);
                    if (child != null)
                    {
                        return new Tuple<VenueAreaItem, AccountInfoModel>(area, child);
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Two-pointer merge that expects both lists in ascending Ordinal. A target entry below the
        /// current source ordinal is removed without advancing j. One above it gets the source
        /// entry inserted before it. Equal ordinals are updated in place. Trace: target 1,3,4 and
        /// source 2,3. Then 1 is removed, 2 is inserted before 3, 3 is updated, and the loop ends
        /// with target 2,3,4.
        /// </summary>
        private void MergeAccounts(IList<AccountInfo> source, IList<AccountInfoModel> target)
        {
            int i = 0, j = 0;
            while (i < source.Count)
            {
                if (j < target.Count)
                {
                    if (target[j].Ordinal > source[i].Ordinal)
                    {
                        target.Insert(j, new AccountInfoModel(source[i], true));
                        j++;
                        i++;
                    }
                    else if (target[j].Ordinal < source[i].Ordinal)
                    {
                        target.RemoveAt(j);
                    }
                    else
                    {
                        target[j].Update(source[i]);
                        j++;
                        i++;
                    }
                }
                else
                {
                    target.Insert(j, new AccountInfoModel(source[i], true));
                    i++;
                    j++;
                }
            }

            // After the loop the first source.Count targets match the source, so any tail is
            // dropped; in the trace above this removes 4, leaving 2,3.
            while (target.Count > source.Count)
            {
                target.RemoveAt(target.Count - 1);
            }
        }
    
        /// <summary>
        /// Areas are paired by name, not by Ordinal. A target area whose name differs from the
        /// current source area is removed and the same source area is compared with the next
        /// target. For target A,C and source A,B,C: A is updated, C is removed because it does not
        /// match B, then B and C are created at the end. So an area new in the middle causes every
        /// later area to be rebuilt.
        /// </summary>
        private void MergeVenueAreas(IList<VenueAreaInfo> source, IList<VenueAreaItem> target)
        {
            int i = 0, j = 0;
            while (i < source.Count)
            {
                if (j < target.Count)
                {
                    if (string.Compare(target[j].AreaName, source[i].AreaName, StringComparison.InvariantCultureIgnoreCase) != 0)
                    {
                        // The area's children are emptied one at a time before the area itself is
                        // removed; the same is done for trailing areas below.
                        while (target[j].Children.Count > 0)
                        {
                            target[j].Children.RemoveAt(0);
                        }
                        target.RemoveAt(j);
                    }
                    else
                    {
                        target[j].Update(source[i]);
                        MergeAccounts(source[i].Accounts, target[j].Children);
                        j++;
                        i++;
                    }
                }
                else
                {
                    // A newly created area starts with empty Children, so MergeAccounts inserts
                    // every source account into it in order.
                    var item = new VenueAreaItem(source[i], false, false);
                    target.Insert(j, item);
                    MergeAccounts(source[i].Accounts, item.Children);
                    i++;
                    j++;
                }
            }

            // Target areas beyond the source count are left over after the loop and are removed
            // from the end.
            while (target.Count > source.Count)
            {
                var ind = target.Count - 1;
                while (target[ind].Children.Count > 0)
                {
                    target[ind].Children.RemoveAt(0);
                }
                target.RemoveAt(ind);
            }
        }


        private void OnSystemMessageChangedEvent(object args)
        {
            SetUpdateSystemMessage();
        }

        /// <summary>
        /// Shows the first Lockdown message if the notifications manager has one, otherwise a newly
        /// constructed SystemMessageInfo.
        /// </summary>
        private void SetUpdateSystemMessage()
        {
            SystemMessageInfo systemMessageInfo;
            
            if (NotificationsManager.TryGetFirstSystemMessageByType(SystemMessageType.Lockdown, out systemMessageInfo))
            {
                UpdateSystemMessageInfo(systemMessageInfo);
                return;
            }
            UpdateSystemMessageInfo(new SystemMessageInfo());
        }

        private void UpdateSystemMessageInfo(SystemMessageInfo systemMessageInfo)
        {
            SystemMessageInfo = systemMessageInfo;
            // Interaction is locked only when a message is set and its Category is not None.
            IsLockedInteraction = SystemMessageInfo != null && SystemMessageInfo.Category != SystemMessageCategory.None;
        }

        /// <summary>
        /// Returns VenueAreas, or m_savedState when VenueAreas is null, so every read and edit in
        /// this class goes to whichever collection currently holds the data.
        /// </summary>
        private ObservableCollection<VenueAreaItem> InternalVenueAreas 
        { 
            get { return VenueAreas ?? m_savedState; }
        }
    }
}
