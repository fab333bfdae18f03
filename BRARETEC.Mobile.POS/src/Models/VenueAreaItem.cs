/*
 * Represents a venue area as a tree node whose children are account models for its places. It can
 * be built empty, copied from another item, or built from an area record, with that record's
 * accounts copied only when asked. The Update overloads copy the display fields and ordinal
 * between BeginUpdate and EndUpdate but leave the children alone. Every change to the children
 * resets PlaceCount to the child count. Equality and hashing use only the area name.
 */
using BRARETEC.Mobile.POS.Infrastructure;
using BRARETEC.SharedCashier.PortableTypes;

namespace BRARETEC.Mobile.POS.Models
{
    public class VenueAreaItem : ObservableNodeItem<AccountInfoModel>
    {
        #region Fields

        private string m_areaIcon;
        private string m_areaName;
        private string m_singularPlaceName;
        private string m_pluralPlaceName;
        private int m_placeCount;

        #endregion

        #region Constructor

        /// <summary>
        /// Default constructor
        /// </summary>
        public VenueAreaItem()
        {
        }

        /// <summary>
        /// Copy to new constructor
        /// </summary>
        /// <param name="source"></param>
        public VenueAreaItem(VenueAreaItem source)
        {
            // Only the display fields and ordinal are copied, not the children, so the new item
            // starts with no accounts.
            Update(source);
        }

        /// <summary>
        /// Constructor to create through of <see cref="VenueAreaInfo"/>
        /// </summary>
        /// <param name="source"></param>
        /// <param name="copyAccounts"></param>
        /// <param name="visibleCodes"></param>
        public VenueAreaItem(VenueAreaInfo source, bool copyAccounts = false, bool visibleCodes = false)
        {
            AreaIcon = source.AreaIcon;
            AreaName = source.AreaName;
            SingularPlaceName = source.SingularPlaceName;
            PluralPlaceName = source.PluralPlaceName;
            PlaceCount = source.PlaceCount;
            Ordinal = source.Ordinal;

            // Each added child runs OnChildrenChanged, so PlaceCount, first taken from the record,
            // ends as the number of accounts: a record with PlaceCount 12 and 10 accounts gives
            // 10, but with no accounts it stays 12.
            if (copyAccounts)
            {
                // When copyAccounts is true, the record's Accounts list is enumerated and must not
                // be null.
                foreach (var account in source.Accounts)
                {
                    Children.Add(new AccountInfoModel(account,visibleCodes));
                }
            }
        }

        #endregion

        #region Properties

        public override int ItemType
        {
            get { return 1; }  
        }

        public string AreaIcon
        {
            get { return m_areaIcon; }
            set { SetProperty(ref m_areaIcon, value); }
        }

        public string AreaName
        {
            get { return m_areaName; }
            set { SetProperty(ref m_areaName, value); }
        }

        public string SingularPlaceName
        {
            get { return m_singularPlaceName; }
            set { SetProperty(ref m_singularPlaceName, value); }
        }

        public string PluralPlaceName
        {
            get { return m_pluralPlaceName; }
            set { SetProperty(ref m_pluralPlaceName, value); }
        }

        /// <summary>
        /// Number of accounts(place)
        /// </summary>
        public int PlaceCount
        {
            get { return m_placeCount; }
            set { SetProperty(ref m_placeCount, value); }
        }

        /// <summary>
        /// Unlike the properties above, Ordinal has no backing field and is not set through
        /// SetProperty.
        /// </summary>
        public int Ordinal { get; set; }

        #endregion

        #region Methods

        public void Update(VenueAreaItem source)
        {
            BeginUpdate();

            AreaIcon = source.AreaIcon;
            AreaName = source.AreaName;
            SingularPlaceName = source.SingularPlaceName;
            PluralPlaceName = source.PluralPlaceName;
            PlaceCount = source.PlaceCount;
            Ordinal = source.Ordinal;

            EndUpdate();
        }

        public void Update(VenueAreaInfo source)
        {
            // The children are not touched here, so a PlaceCount taken from the source can differ
            // from the child count until the children next change.
            BeginUpdate();

            AreaIcon = source.AreaIcon;
            AreaName = source.AreaName;
            SingularPlaceName = source.SingularPlaceName;
            PluralPlaceName = source.PluralPlaceName;
            PlaceCount = source.PlaceCount;
            Ordinal = source.Ordinal;

            EndUpdate();
        }

        protected override void OnChildrenChanged()
        {
            // Runs from the base node on every change to the children, so a PlaceCount set by hand
            // or by Update holds only until the next add, remove or reset.
            if (Children != null)
                PlaceCount = Children.Count;
        }
        #endregion

        #region Object overrides

        public override bool Equals(object obj)
        {
            if (obj == null || GetType() != obj.GetType())
            {
                return false;
            }

            VenueAreaItem other = obj as VenueAreaItem;

            if (other == null)
                return false;

           // Two areas without a name, both null, compare equal, and GetHashCode gives both 0,
           // keeping equal items on equal hashes.
           return m_areaName == other.AreaName;
        }

        public override int GetHashCode()
        {
            return m_areaName != null ? m_areaName.GetHashCode() : 0;
        }

        #endregion
    }
}
