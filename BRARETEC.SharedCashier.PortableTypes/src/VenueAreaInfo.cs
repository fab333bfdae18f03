/*
 * Describes a venue area and how its places are named, counted and ordered, and holds the accounts
 * listed under it.
 */
using System.Collections.Generic;

namespace BRARETEC.SharedCashier.PortableTypes
{
    public class VenueAreaInfo
    {
        /// <summary>
        /// Accounts starts as an empty list, so items can be added without a null check; the setter
        /// can still replace it.
        /// </summary>
        public VenueAreaInfo()
        {
            Accounts = new List<AccountInfo>();
        }

        public string AreaName { get; set; }

        public string SingularPlaceName { get; set; }

        public string PluralPlaceName { get; set; }

        public string AreaIcon { get; set; }

        public int PlaceCount { get; set; }

        public int Ordinal { get; set; }

        public List<AccountInfo> Accounts { get; set; }

        /// <summary>
        /// Copies only the descriptive fields and gives the clone a new empty Accounts list, so
        /// changes to either list never affect the other.
        /// </summary>
        public VenueAreaInfo Clone()
        {
            return new VenueAreaInfo
                {
                    AreaName = this.AreaName,
                    SingularPlaceName = this.SingularPlaceName,
                    PluralPlaceName = this.PluralPlaceName,
                    AreaIcon = this.AreaIcon,
                    PlaceCount = this.PlaceCount,
                    Ordinal = this.Ordinal,
                    Accounts = new List<AccountInfo>()
                };
        }
    }
}
