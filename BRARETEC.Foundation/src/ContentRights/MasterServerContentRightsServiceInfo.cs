/*
 * Data-contract rights info that adds an expired limit and a granted-title count.
 */
using System.Runtime.Serialization;

namespace BRARETEC.Foundation.ContentRights
{
    [DataContract]
    public class MasterServerContentRightsServiceInfo : ContentRightsServiceBaseInfo
    {
        [DataMember]
        public int ExpiredLimit { get; set; }
        [DataMember]
        public int GrantedTitles { get; set; }
    }

}
