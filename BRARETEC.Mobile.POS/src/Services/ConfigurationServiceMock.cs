/*
 * Returns fixed configuration for use without a device: codes with four digits, four shortcut
 * purchase amounts, a default credit limit of 200, the culture string es-Mx and mixed
 * point-of-sale mode, whatever device is passed.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BRARETEC.Mobile.POS.Core;
using BRARETEC.Mobile.POS.Services.Contracts;
using BRARETEC.SharedCashier.PortableTypes;

namespace BRARETEC.Mobile.POS.Services
{
	public class ConfigurationServiceMock: ServiceBase, IConfigurationService
	{
	    public Task<AccountsConfigurationInfo> GetAccountsConfiguration(JukeboxDevice device)
	    {
            return Task.FromResult(new AccountsConfigurationInfo 
            { 
                IsShowAccountCodesEnabled = true, 
                JukeboxCodeDigits = 4 
            });
	    }

	    public Task<List<ShortcutPurchase>> GetPredefinedPrices(JukeboxDevice device)
	    {
            // Builds a new list on each call with amounts 10, 20, 50 and 90 in that order, each
            // tagged es-Mx.
            List<ShortcutPurchase> shortcutPurchaseList = new List<ShortcutPurchase>();
            shortcutPurchaseList.Add(new ShortcutPurchase
            {
                Culture = "es-Mx",
                Money = new decimal(10)
            });
            shortcutPurchaseList.Add(new ShortcutPurchase
            {
                Culture = "es-Mx",
                Money = new decimal(20)
            });
            shortcutPurchaseList.Add(new ShortcutPurchase
            {
                Culture = "es-Mx",
                Money = new decimal(50)
            });
            shortcutPurchaseList.Add(new ShortcutPurchase
            {
                Culture = "es-Mx",
                Money = new decimal(90)
            });

            return Task.FromResult(shortcutPurchaseList);
	    }

        public Task<decimal> GetDefaultCreditLimit(JukeboxDevice device)
        {
            return Task.FromResult(200.0M);
        }

        public Task<object> GetCurrentCulture(JukeboxDevice device)
        {
            // The culture comes back as a plain string typed as object, not as a CultureInfo.
            return Task.FromResult<object>("es-Mx");
        }

        public Task<PointOfSaleMode> GetPointOfSaleMode(JukeboxDevice device)
        {
            // Mixed mode is fixed, so only that flow can be tried offline.
            return Task.FromResult(PointOfSaleMode.Mixed);
        }
    }
}
