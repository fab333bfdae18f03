/*
 * Reads configuration values from a jukebox device for the point-of-sale app. Each method builds a
 * service for the given device with CreateService and calls one device operation by name with null
 * parameters. It runs that call through HandleCallTaskDispatch and returns the resulting task. No
 * state is kept between calls, so the methods can be called in any order.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BRARETEC.Mobile.POS.Services.Contracts;
using BRARETEC.SharedCashier.PortableTypes;
using BRARETEC.Mobile.POS.Core;

namespace BRARETEC.Mobile.POS.Services
{
    public class ConfigurationService : ServiceBase, IConfigurationService
    {
        public Task<AccountsConfigurationInfo> GetAccountsConfiguration(JukeboxDevice device)
        {
            return HandleCallTaskDispatch(async () =>
            {
                return await CreateService(device).Call<AccountsConfigurationInfo>("GetAccountsConfiguration", null);
            });
        }

        public Task<List<ShortcutPurchase>> GetPredefinedPrices(JukeboxDevice device)
        {
            return HandleCallTaskDispatch(async () =>
            {
                // The operation name on the device differs from the method name.
                return await CreateService(device).Call<List<ShortcutPurchase>>("GetShortcutsPurchases", null);
            });
        }

        /// <summary>
        /// No sign conversion is done here, unlike NewCreditAccount, which negates the limit it
        /// sends to the device.
        /// </summary>
        public Task<decimal> GetDefaultCreditLimit(JukeboxDevice device)
        {
            return HandleCallTaskDispatch(async () =>
            {
                return await CreateService(device).Call<decimal>("GetDefaultCreditLimit", null);
            });
        }
        
        /// <summary>
        /// The culture comes back untyped; callers must convert it themselves.
        /// </summary>
        public Task<Object> GetCurrentCulture(JukeboxDevice device)
        {
            return HandleCallTaskDispatch(async () =>
            {
                return await CreateService(device).Call<object>("GetCurrentCulture", null);
            });
        }
        

        public Task<PointOfSaleMode> GetPointOfSaleMode(JukeboxDevice device)
        {
         
            return HandleCallTaskDispatch(async () =>
            {
                // Holding the mode in a local before returning gives the same result as returning
                // the awaited call directly.
                PointOfSaleMode result = await CreateService(device).Call<PointOfSaleMode>("GetPointOfSaleMode", null);

                return result;
            });
        }

        

       
    }
}
