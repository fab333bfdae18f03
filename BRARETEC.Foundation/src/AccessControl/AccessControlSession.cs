/*
 * Holds who is signed in: the user's id and name, the faculty ids granted to them, and the result
 * of their authentication.
 */
using System;
using System.Collections.Generic;

namespace BRARETEC.Foundation.AccessControl
{
    public class AccessControlSession
    {
        public Guid UserId { get; set; }
        public string Username { get; set; }
        public IEnumerable<Guid> Faculties { get; set; }
        public AuthenticationResult AuthenticationResult { get; set; }
    }
}
