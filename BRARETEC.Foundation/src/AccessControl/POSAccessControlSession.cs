/*
 * Extends the session with the shared cashier this point-of-sale login is bound to.
 */
using System;

namespace BRARETEC.Foundation.AccessControl
{
    public class POSAccessControlSession : AccessControlSession
    {
        public Guid SharedCashierId { get; set; }
    }
}
