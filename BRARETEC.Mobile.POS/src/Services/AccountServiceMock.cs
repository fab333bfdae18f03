/*
 * Stands in for the account service with sample accounts held in memory and built once in the
 * constructor: 40 postpay then 40 prepaid accounts, all in one default area and place, plus one
 * venue area that lists the postpay ones. The builders share the instance's ordinal counter and
 * seeded random generator, so the order of build calls fixes ordinals and codes. Queries filter
 * the stored list. PayCreditAccount changes stored accounts in place, so later queries see the
 * change, while the New... methods return accounts that are never stored.
 */
using Microsoft.Practices.Prism.PubSubEvents;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BRARETEC.Mobile.POS.Services.Contracts;
using BRARETEC.SharedCashier.PortableTypes;
using BRARETEC.Mobile.POS.Core;

namespace BRARETEC.Mobile.POS.Services
{
    public class AccountServiceMock : ServiceBase, IAccountService
    {
        /// <summary>
        /// Postpay accounts come first (ordinals 1 to 40), then prepaid (ordinals 1 to 40 again);
        /// GetAccountsWithProblems relies on this order.
        /// </summary>
        List<AccountInfo> m_accounts;
        List<VenueAreaInfo> m_venueAreaInfos;

        public IEventAggregator EventAggregator { get; set; }
        /// <summary>
        /// Seeded per instance and drawn by every BuildAccountInfo call, so each code depends on
        /// how many accounts were built before it.
        /// </summary>
        Random rand = new Random(1000);
        string DefaultAreaName = "BARRA";
        string DefaultPlaceName = "SILLA";
        /// <summary>
        /// Next ordinal to assign; BuildAccounts advances it, and the constructor resets it between
        /// the two batches.
        /// </summary>
        int ordinal = 1;

        public AccountServiceMock()
        {
            m_accounts = BuildPostPayAccounts();
            // Resets the counter so prepaid ordinals also start at 1 instead of continuing from
            // 41.
            ordinal = 1;
            m_accounts.AddRange(BuildPrepaidAccounts());

            m_venueAreaInfos = new List<VenueAreaInfo>();
            // Must run after both batches are added, since the area copies the postpay accounts
            // and counts m_accounts.
            VenueAreaInfo venueAreaInfo = BuildVenueAreaInfo();
            m_venueAreaInfos.Add(venueAreaInfo);
        }

        private VenueAreaInfo BuildVenueAreaInfo()
        {
            // Accounts gets the 40 postpay accounts, open and closed, while PlaceCount counts all
            // 80 accounts, prepaid included.
            VenueAreaInfo venueAreaInfo = new VenueAreaInfo()
            {
                AreaName = DefaultAreaName,
                PluralPlaceName = "SILLAS",
                SingularPlaceName = DefaultPlaceName, 
                AreaIcon = "BAR",
                Ordinal = 1,
                Accounts = m_accounts.Where(x => x.Type == AccountType.PostPay).ToList(),
                PlaceCount =  m_accounts.Count
            };

            return venueAreaInfo;
        }

        private AccountInfo BuildAccountInfo(int ordinal, AccountType accountType, AccountPermanency accountPermanency, decimal balance, AccountState accountState, string area, string place)
        {
            // Base 1000 for prepaid or 2000 for postpay, plus 0 to 99, plus 50, plus 0 to
            // ordinal-1; for a postpay account with ordinal 40 this gives 2050 to 2188. Codes can
            // repeat, and ordinal 0 or 1 adds nothing.
            int accountCode = (accountType == AccountType.PrePay ? 1000 : 2000) + rand.Next(100) + 50 + rand.Next(ordinal);
            // Alias joins area, place and ordinal, e.g. BARRA|SILLA|7.
            AccountInfo account = new AccountInfo()
            {
                Id = Guid.NewGuid(),
                Alias = area + "|" + place + "|" + ordinal.ToString(),
                Code = accountCode.ToString(),
                State = accountState,
                CreationDate = DateTime.Now,
                Permanency = accountPermanency,
                Type = accountType,
                Balance = balance,
                Place = place,
                Area = area,
                Ordinal = ordinal
            };

            return account;
        }

        private List<AccountInfo> BuildAccounts(AccountState state, AccountType accountType, AccountPermanency accountPermanency, int numAccounts, AccountState accountState, string area, string place)
        {
            List<AccountInfo> accounts = new List<AccountInfo>();
            // Creates a new Random(200) on each call, so every batch draws the same balance
            // sequence, each balance from 20 to 199; it hides the field, which still supplies the
            // codes.
            Random rand = new Random(200);
            // Example: with ordinal 31 and 10 accounts, lastOrdinal is 40, so the loop builds 31
            // to 40 and leaves the field at 41.
            int lastOrdinal = this.ordinal + numAccounts - 1;

            while (this.ordinal <= lastOrdinal)
	        {
		        AccountInfo accountInfo = BuildAccountInfo(ordinal, accountType, accountPermanency, rand.Next(180) + 20, accountState, area, place);
                accounts.Add(accountInfo);
                ordinal++;
	        }

            return accounts;
        }

        private List<AccountInfo> BuildPostPayAccounts()
        {
            List<AccountInfo> accountList = new List<AccountInfo>();
            List<AccountInfo> openAccounts = BuildAccounts(AccountState.Open, AccountType.PostPay, AccountPermanency.Permanent, 30, AccountState.Open, DefaultAreaName, DefaultPlaceName);
            List<AccountInfo> closedAccounts = BuildAccounts(AccountState.Closed, AccountType.PostPay, AccountPermanency.Permanent, 10, AccountState.Closed, DefaultAreaName, DefaultPlaceName);
            accountList.AddRange(openAccounts);
            accountList.AddRange(closedAccounts);
            return accountList;
        }

        private List<AccountInfo> BuildPrepaidAccounts()
        {
            List<AccountInfo> accountList = new List<AccountInfo>();
            List<AccountInfo> openAccounts = BuildAccounts(AccountState.Open, AccountType.PrePay, AccountPermanency.Permanent, 30, AccountState.Open, DefaultAreaName, DefaultPlaceName);
            List<AccountInfo> closedAccounts = BuildAccounts(AccountState.Closed, AccountType.PrePay, AccountPermanency.Permanent, 10, AccountState.Closed, DefaultAreaName, DefaultPlaceName);
            accountList.AddRange(openAccounts);
            accountList.AddRange(closedAccounts);
            return accountList;
        }

        public Task<AccountInfo> NewTemporalDebitAccount(JukeboxDevice device, string customerId, string password, decimal money)
        {
            // Sala (area), Posicion (place) es generico
            AccountInfo accountInfo = BuildAccountInfo(0, AccountType.PrePay, AccountPermanency.Permanent, money, AccountState.Open, DefaultAreaName, DefaultPlaceName);

            // The account has ordinal 0 and a code from 1050 to 1149, and it is not stored, so
            // later lookups won't find it.
            return Task.FromResult(accountInfo);
        }

        public Task<AccountInfo> DepositDebitAccount(JukeboxDevice device, string code, decimal money)
        {
            // Returns the first matching prepaid account without changing its balance, or null if
            // none match; two prepaid accounts may share a code.
            return Task.FromResult(m_accounts.Where(x => x.Code == code && x.Type == AccountType.PrePay).FirstOrDefault());
        }

        public Task<AccountInfo> NewCreditAccount(JukeboxDevice device, Guid id, string alias, string subAlias, string customerId, string password, decimal creditLimit)
        {
            // Built like any other account to get a code, then the caller's values replace the
            // generated ones; it is not added to m_accounts.
            AccountInfo accountInfo = BuildAccountInfo(0, AccountType.PostPay, AccountPermanency.Permanent, 0, AccountState.Open,  DefaultAreaName, DefaultPlaceName);
            accountInfo.Id = id;
            accountInfo.Alias = alias;
            accountInfo.SubAlias = subAlias;
            accountInfo.CustomerId = customerId;
            accountInfo.CreditLimit = creditLimit;
            accountInfo.CreationDate = DateTime.Now;

            return Task.FromResult(accountInfo);
        }

        public Task<AccountInfo> PayCreditAccount(JukeboxDevice device, Guid id, bool closeAccount)
        {
            // Matches a stored account of either type by id and returns null if none matches; the
            // balance reset and the optional close change the shared instance.
            AccountInfo paidAccount = m_accounts.Where(x => x.Id == id).SingleOrDefault();
            if (paidAccount != null)
            {
                paidAccount.Balance = 0;
                if (closeAccount)
                {
                    paidAccount.State = AccountState.Closed;
                }
            }

            return Task.FromResult(paidAccount);
        }

        public Task<List<AccountInfo>> QueryAccounts(JukeboxDevice device, AccountState state, bool allAccounts, AccountType accountType)
        {
            // Both state and type must match; each call returns a new list.
            return Task.FromResult(m_accounts.Where(x => x.State == state && x.Type == accountType).ToList());
        }

        public Task<List<VenueAreaInfo>> GetVenueAreas(JukeboxDevice device)
        {
            // The list is new, but the area objects in it are the stored ones.
            return Task.FromResult(m_venueAreaInfos.ToList());
        }

        public Task<List<VenueAreaInfo>> GetAccountsWithProblems(JukeboxDevice device)
        {
            List<VenueAreaInfo> venueList = new List<VenueAreaInfo>();

            // Takes the first area and the first three accounts, which after construction are the
            // open postpay accounts with ordinals 1 to 3.
            VenueAreaInfo venueAreaInfo = m_venueAreaInfos[0].Clone();
            venueAreaInfo.Accounts = new List<AccountInfo>();
            venueAreaInfo.Accounts.Add(m_accounts[0]);
            venueAreaInfo.Accounts.Add(m_accounts[1]);
            venueAreaInfo.Accounts.Add(m_accounts[2]);
            venueList.Add(venueAreaInfo);

            return Task.FromResult(venueList);
        }
    }
}
