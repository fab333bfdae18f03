/*
 * Answers authentication calls without contacting any device: every authentication succeeds with
 * all policies granted, and every session check reports true.
 */
using System;
using System.Threading.Tasks;
using BRARETEC.Mobile.POS.Services.Contracts;
using BRARETEC.Mobile.POS.Core;
using BRARETEC.SharedCashier.PortableTypes.Security;
using BRARETEC.SharedCashier.PortableTypes;

namespace BRARETEC.Mobile.POS.Services.Mocks
{
    public class AuthenticationServiceMock : ServiceBase, IAuthenticationService
    {
        public Task<AuthenticationResultInfo> AuthenticateDevice(
            JukeboxDevice device, string userName, string password)
        {
            // Device, user name and password are ignored; the token is the same fixed string each
            // time, while UserId is a new Guid per call, so it differs between calls.
            return Task.FromResult(new AuthenticationResultInfo
            {
                AuthenticationToken = "SDKJSDKF0978-TOKENTEST",
                AuthorizedPolicies = SecurityPolicies.ACCESS_ALL,
                Status = AuthenticationStatus.Authenticated,
                UserId = Guid.NewGuid(),
            });
        }

        public Task<bool> VerifyActiveSession(JukeboxDevice device)
        {
            return Task.FromResult(true);
        }
    }
}
