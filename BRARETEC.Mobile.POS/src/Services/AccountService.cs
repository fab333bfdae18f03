/*
 * Sends account and venue requests to a chosen device: each method builds a client for that device
 * with CreateService, calls a remote operation by name with its arguments packed in an anonymous
 * object, and hands that work to HandleCallTaskDispatch, returning its task. The methods keep no
 * state between calls, since the device is passed in every time.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BRARETEC.Mobile.POS.Services.Contracts;
using BRARETEC.SharedCashier.PortableTypes;
using BRARETEC.Mobile.POS.Core;

namespace BRARETEC.Mobile.POS.Services
{
    public class AccountService : ServiceBase, IAccountService
    {
        #region IAccountService Members

        /// <summary>
        /// Filled in by the container, since StartupManager registers this class with
        /// PropertiesAutowired.
        /// </summary>
        public IDeviceDiscoveryService DeviceDiscoveryService
        {
            get;
            set;
        }

        public Task<AccountInfo> NewTemporalDebitAccount(JukeboxDevice device, string customerId, string password, decimal money)
        {
            return HandleCallTaskDispatch(async () =>
            {
                // The anonymous object takes its member names from the parameters, so renaming
                // customerId, password or money also renames what is passed to Call.
                return await CreateService(device).Call<AccountInfo>("NewTemporalDebitAccount", new { customerId, password, money });
            });
        }

        public Task<AccountInfo> DepositDebitAccount(JukeboxDevice device, string code, decimal money)
        {
            return HandleCallTaskDispatch(async () => 
            {
                return await CreateService(device).Call<AccountInfo>("DepositDebitAccount", new { code, money });
            });
        }

        public Task<AccountInfo> NewCreditAccount(JukeboxDevice device, Guid id, string alias, string subAlias, string customerId, string password, decimal creditLimit)
        {
            return HandleCallTaskDispatch(async () =>
            {
                // The limit is negated before sending: a creditLimit of 500 goes out as -500, so
                // callers pass a positive amount.
                return await CreateService(device).Call<AccountInfo>("NewCreditAccount", new { id, alias, subAlias, customerId, password, creditLimit = creditLimit * -1 });
            });
        }

        public Task<AccountInfo> PayCreditAccount(JukeboxDevice device, Guid id, bool closeAccount)
        {
            return HandleCallTaskDispatch(async () =>
            {
                return await CreateService(device).Call<AccountInfo>("PayCreditAccount", new { id, closeAccount });
            });
        }

        public Task<List<AccountInfo>> QueryAccounts(JukeboxDevice device, AccountState state, bool allAccounts, AccountType accountType)
        {
            return HandleCallTaskDispatch(async () =>
            {
                return await CreateService(device).Call<List<AccountInfo>>("QueryAccounts", new { state, allAccounts, accountType });
            });
        }

        public Task<List<VenueAreaInfo>> GetVenueAreas(JukeboxDevice device)
        {
            return HandleCallTaskDispatch(async () =>
            {
                // Operations without arguments pass null instead of an empty object.
                return await CreateService(device).Call<List<VenueAreaInfo>>("GetVenueAreas", null);
            });
        }

        public Task<List<VenueAreaInfo>> GetAccountsWithProblems(JukeboxDevice device)
        {
            return HandleCallTaskDispatch(async () =>
            {
                // The result is read as a list of VenueAreaInfo, the same shape GetVenueAreas
                // uses.
                return await CreateService(device).Call<List<VenueAreaInfo>>("GetAccountsWithProblems", null);
            });
        }


        #endregion

    }
}
