/*
 * Data-contract base for every rights info kind. It holds the service state, the expiration date
 * and the grace days.
 */
using System;
using System.Runtime.Serialization;

namespace BRARETEC.Foundation.ContentRights
{
    /// <summary>
    /// The KnownType list lets the data-contract serializer read and write these derived types
    /// where the declared type is this base. A new derived type must be added here as well, or
    /// serializing it through a base-typed member fails.
    /// </summary>
    [KnownType(typeof(MasterServerContentRightsServiceInfo))]
    [KnownType(typeof(RestrictedContentRightsServiceInfo))]
    [KnownType(typeof(CommercialPackageContentRightsServiceBaseInfo))]
    [KnownType(typeof(CommercialPackageCreditContentRightsServiceInfo))]
    [KnownType(typeof(CommercialPackageTimeContentRightsServiceInfo))]
    [KnownType(typeof(AvailabilityContentRightsServiceInfo))]
    [KnownType(typeof(SoftwareContentRightsServiceInfo))]
    [KnownType(typeof(FeatureActivationMediaServiceInfo))]
    [DataContract]
    public class ContentRightsServiceBaseInfo
    {
        [DataMember]
        public MediaContentServiceState State { get; set; }
        [DataMember]
        public DateTime ExpirationDate { get; set; }
        [DataMember]
        public int GraceDays { get; set; }
    }
}
