/*
 * Logs a device out with a remote "LogOut" call on the "Security" controller, without the base
 * class retry handling.
 */
using System;
using System.Threading.Tasks;
using BRARETEC.Mobile.POS.Core;
using BRARETEC.Mobile.POS.Services.Contracts;
using BRARETEC.SharedCashier.PortableTypes;
using BRARETEC.SharedCashier.PortableTypes.Security;
using BRARETEC.Mobile.POS.Exceptions;

namespace BRARETEC.Mobile.POS.Services
{
    public class SecurityService : ServiceBase, ISecurityService
    {
        public ILoggerService Logger { get; set; }

        public Task<bool> LogOut(JukeboxDevice device)
        {
            try
            {
                // Only exceptions thrown while creating or starting the call are caught here; a
                // failure inside the returned task reaches whoever awaits it.
                return CreateService(device).Call<bool>(nameof(LogOut), null);
            }
            catch(Exception ex)
            {
                // Logger must be set before this point, or this line itself throws.
                Logger.WriteError(ex, "Failure to logout device");
                return Task.FromResult(false);
            }
        }
    }
}
