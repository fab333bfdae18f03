/*
 * Pairs a time zone key with its display text.
 */
using System;

namespace BRARETEC.Foundation.Core
{
    public class TimeZoneDisplay 
    {
        public string TimeZone { get; set; }
        public string Display { get; set; }
    }
}
