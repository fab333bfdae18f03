/*
 * Shared fields for commercial-package rights: the emergency mode and its state, the days allowed
 * and the activation date, four feature flags and the minimum and maximum title counts.
 */
using System;

namespace BRARETEC.Foundation.ContentRights
{
    public class CommercialPackageContentRightsServiceBaseInfo : ContentRightsServiceBaseInfo
    {
        public EmergencyMode EmergencyMode { get; set; }
        public int EmergencyDays { get; set; }
        public EmergencyModeState EmergencyModeState { get; set; }
        /// <summary>
        /// Nullable, so null can stand apart from any real activation date.
        /// </summary>
        public DateTime? EmergencyModeActivationDate { get; set; }
        public bool IsVideoEnabled { get; set; }
        public bool IsKaraokeEnabled { get; set; }
        public bool IsPremiumUIEnabled { get; set; }
        public bool IsAutoPlayEnabled { get; set; }
        public int MinTitles { get; set; }
        public int MaxTitles { get; set; }
    }
}
