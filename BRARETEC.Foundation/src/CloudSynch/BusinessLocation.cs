/*
 * Describes a business location with its name, type, address and phone numbers.
 */
using System;

namespace BRARETEC.Foundation.CloudSynch
{
    public class BusinessLocation
    {
        /// <summary>
        /// Every string field starts empty rather than null, so readers can concatenate or compare
        /// them without null checks. Id is left as Guid.Empty until it is assigned.
        /// </summary>
        public BusinessLocation()
        {
            Name = string.Empty;
            Description = string.Empty;
            LocationType = string.Empty;
            AddressLine1 = string.Empty;
            AddressLine2 = string.Empty;
            Country = string.Empty;
            City = string.Empty;
            StateProvince = string.Empty;
            PostalCode = string.Empty;
            PhoneNumber = string.Empty;
            ManagerPhoneNumber = string.Empty;
        }

        public Guid Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string LocationType { get; set; }
        public string AddressLine1 { get; set; }
        public string AddressLine2 { get; set; }
        public string Country { get; set; }
        public string City { get; set; }
        public string StateProvince { get; set; }
        public string PostalCode { get; set; }
        public string PhoneNumber { get; set; }
        public string ManagerPhoneNumber { get; set; }
    }
}
