/*
 * Data-contract rights info with four integer limits, among them a popular percentage. The class
 * does not check any range.
 */
using System.Runtime.Serialization;

namespace BRARETEC.Foundation.ContentRights
{
    [DataContract]
    public class RestrictedContentRightsServiceInfo : ContentRightsServiceBaseInfo
    {
        [DataMember]
        public int RestrictedLimit { get; set; }
        [DataMember]
        public int PopularPercentage { get; set; }
        [DataMember]
        public int PopularLimit { get; set; }
        [DataMember]
        public int MinLimit { get; set; }
    }
}
