/*
 * Reads configuration values from a device: account settings, predefined shortcut prices, the
 * default credit limit, culture and point-of-sale mode, each through an asynchronous call.
 */
using System.Threading.Tasks;
using BRARETEC.SharedCashier.PortableTypes;
using BRARETEC.Mobile.POS.Core;
using System.Collections.Generic;

namespace BRARETEC.Mobile.POS.Services.Contracts
{
	public interface IConfigurationService
	{
		Task<AccountsConfigurationInfo> GetAccountsConfiguration(JukeboxDevice device);

		Task<List<ShortcutPurchase>> GetPredefinedPrices(JukeboxDevice device);

		Task<decimal> GetDefaultCreditLimit(JukeboxDevice device);

		Task<object> GetCurrentCulture(JukeboxDevice device);

		Task<PointOfSaleMode> GetPointOfSaleMode(JukeboxDevice device);
	}
}
