/*
 * Bit flags for account problems that can be combined: Expired | NotUsed is 0x5, and None is 0.
 */
using System;

namespace BRARETEC.SharedCashier.PortableTypes
{
    [Flags]
    public enum AccountProblem
    {
        None                    = 0x0,
        Expired                 = 0x1,
        UnPaid                  = 0x2,
        NotUsed                 = 0x4,
        CreditLimitExceeded     = 0x8
    }
}
