/*
 * Data-contract rights info that adds a granted-title count, an expired limit and three media
 * feature flags to the base state and dates.
 */
using System.Runtime.Serialization;

namespace BRARETEC.Foundation.ContentRights
{
    [DataContract]
    public class AvailabilityContentRightsServiceInfo : ContentRightsServiceBaseInfo
    {
        [DataMember]
        public int GrantedTitles { get; set; }
        [DataMember]
        public bool IsVideoEnabled { get; set; }
        [DataMember]
        public bool IsKaraokeEnabled { get; set; }
        [DataMember]
        public bool IsPremiumUIEnabled { get; set; }
        [DataMember]
        public int ExpiredLimit { get; set; }
    }
}
