/*
 * Pairs a counter value with an optional date of reading.
 */
using System;

namespace BRARETEC.Foundation.Core
{
    public class SecureCounterInfo
    {
        public DateTime? Date { get; set; }
        public double Value { get; set; }
    }
}
