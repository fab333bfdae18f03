/*
 * Data-contract rights info that adds a legality flag and a trial-time flag.
 */
using System.Runtime.Serialization;

namespace BRARETEC.Foundation.ContentRights
{
    [DataContract]
    public class SoftwareContentRightsServiceInfo : ContentRightsServiceBaseInfo
    {
        [DataMember]
        public bool IsLegal { get; set; }
        [DataMember]
        public bool IsTrialTimeActive { get; set; }
    }
}
