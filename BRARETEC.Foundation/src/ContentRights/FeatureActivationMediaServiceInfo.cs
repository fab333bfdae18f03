/*
 * Data-contract rights info for feature activation: an active flag and the video, karaoke and
 * premium-UI flags.
 */
using System.Runtime.Serialization;

namespace BRARETEC.Foundation.ContentRights
{
    [DataContract]
    public class FeatureActivationMediaServiceInfo : ContentRightsServiceBaseInfo
    {
        [DataMember]
        public bool IsActive { get; set; }
        [DataMember]
        public bool IsVideoEnabled { get; set; }
        [DataMember]
        public bool IsKaraokeEnabled { get; set; }
        [DataMember]
        public bool IsPremiumUIEnabled { get; set; }
        
    }
}
