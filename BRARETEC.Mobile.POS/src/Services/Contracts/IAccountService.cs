/*
 * Account operations run against a given device: opening temporary debit accounts and credit
 * accounts, adding money to them or paying them off, and querying accounts and venue areas. Every
 * call takes the target JukeboxDevice first and completes asynchronously.
 */
using System;
using System.Threading.Tasks;
using BRARETEC.SharedCashier.PortableTypes;
using BRARETEC.Mobile.POS.Core;
using System.Collections.Generic;

namespace BRARETEC.Mobile.POS.Services.Contracts
{
	public interface IAccountService
	{
		Task<AccountInfo> NewTemporalDebitAccount(JukeboxDevice device, String customerId, string password, decimal money);
		Task<AccountInfo> DepositDebitAccount(JukeboxDevice device, string code, decimal money);

		Task<AccountInfo> NewCreditAccount(JukeboxDevice device, Guid id, string alias, string subAlias, string customerId, string password, decimal creditLimit);
		Task<AccountInfo> PayCreditAccount(JukeboxDevice device, Guid id, bool closeAccount);

		Task<List<AccountInfo>> QueryAccounts(JukeboxDevice device, AccountState state, bool allAccounts, AccountType accountType);

		Task<List<VenueAreaInfo>> GetVenueAreas(JukeboxDevice device);

		/// <summary>
		/// The result is typed as venue areas, the same element type GetVenueAreas returns.
		/// </summary>
		Task<List<VenueAreaInfo>> GetAccountsWithProblems(JukeboxDevice device);
	}
}
