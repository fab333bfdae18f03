/*
 * A login result that holds a status, a user id, the granted policy flags and a token string, each
 * set independently.
 */
using System;

namespace BRARETEC.SharedCashier.PortableTypes.Security
{
    public class AuthenticationResultInfo
    {
        public AuthenticationStatus Status { get; set; }

        public Guid UserId { get; set; }
        
        public SecurityPolicies AuthorizedPolicies { get; set; }

        public string AuthenticationToken { get; set; }
    }
}
