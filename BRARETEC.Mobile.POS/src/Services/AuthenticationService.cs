/*
 * Logs a user in on a device and checks whether that device still holds an active session, each
 * through one named remote call.
 */
using System;
using System.Threading.Tasks;
using BRARETEC.Mobile.POS.Services.Contracts;
using BRARETEC.Mobile.POS.Core;
using BRARETEC.SharedCashier.PortableTypes.Security;

namespace BRARETEC.Mobile.POS.Services
{
    public class AuthenticationService : ServiceBase, IAuthenticationService
    {
        public Task<AuthenticationResultInfo> AuthenticateDevice(JukeboxDevice device, string userName, string password)
        {
            // This call is not wrapped in HandleCallTaskDispatch, so its errors reach the caller
            // directly.
            return CreateService(device).Call<AuthenticationResultInfo>("LogIn", new { userName, password });
        }
        
        public async Task<bool> VerifyActiveSession(JukeboxDevice device)
        {
            try
            {
                return await CreateService(device).Call<bool>("VerifyActiveSession", null);
            }
            catch
            {
                // Any exception, a failed connection included, is reported as false, the same
                // answer as an ended session.
                return false;
            }
        }
    }
}
