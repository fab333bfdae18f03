/*
 * Holds one date and an array of input-channel counter values.
 */
using System;

namespace BRARETEC.Foundation.Core
{
    public class SecureInputChannelCountersInfo
    {
        /// <summary>
        /// The class does not size or check Values against this limit.
        /// </summary>
        public const int MaxInputChannels = 10;

        public DateTime? Date { get; set; }
        public double[] Values { get; set; }
    }
}
