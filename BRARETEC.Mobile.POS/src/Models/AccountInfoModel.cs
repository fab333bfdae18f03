/*
 * Holds one account's data for display as a bindable item, filled either from an AccountInfo or
 * from another AccountInfoModel. Every property writes its backing field through SetProperty
 * inherited from ObservableItem. Both Update overloads wrap their assignments in BeginUpdate and
 * EndUpdate, so an existing model can be refreshed in place instead of replaced. Equality and
 * hashing depend on Id alone, so a refreshed model still matches its older copies in collections
 * and lookups.
 */
using System;
using BRARETEC.Mobile.POS.Infrastructure;
using BRARETEC.SharedCashier.PortableTypes;

namespace BRARETEC.Mobile.POS.Models
{
    public class AccountInfoModel : ObservableItem
    {
        private Guid m_id;

        private decimal m_balance;
        
        /// <summary>
        /// Whether the account code should be shown; it comes from the caller's codesVisible flag
        /// or from another model, never from AccountInfo.
        /// </summary>
        private bool m_iscodeVisible;
        
        private string m_alias;

        private string m_code;

        private string m_customerId;

        private AccountState m_state;

        private string m_icon;

        private bool m_isRecentOpen;

        private bool m_hasRecentChange;

        private TimeSpan m_notUsedTimeSpan;
        
        private TimeSpan m_delayPayTimeSpan;

        private AccountProblem m_problem;

        private string m_placeName;

        private string m_area;

        private int m_ordinal;

        /// <summary>
        /// Leaves every field at its default until properties are set.
        /// </summary>
        public AccountInfoModel()
        { 
        }

        /// <summary>
        /// Copies the server-side fields one by one, with AccountInfo.Place landing in PlaceName.
        /// Nothing here sets Icon, IsRecentOpen or HasRecentChange, so they keep their defaults.
        /// </summary>
        public AccountInfoModel(AccountInfo accountInfo, bool codesVisible = false)
        {
            Id = accountInfo.Id;
            Alias = accountInfo.Alias;
            Balance = accountInfo.Balance;
            Code = accountInfo.Code;
            CustomerId = accountInfo.CustomerId;
            State = accountInfo.State;
            // Showing the code is a display choice made by the caller, and it defaults to hidden.
            IsCodeVisible = codesVisible;
            DelayPayTimeSpan = accountInfo.DelayPayTimeSpan;
            NotUsedTimeSpan = accountInfo.NotUsedTimeSpan;
            Problem = accountInfo.Problem;
            Area = accountInfo.Area;
            PlaceName = accountInfo.Place;
            Ordinal = accountInfo.Ordinal;
        }

        public Guid Id
        {
            get { return m_id; }
            set { this.SetProperty(ref m_id, value); }
        }

        public decimal Balance
        {
            get { return m_balance; }
            set { this.SetProperty(ref m_balance, value); }
        }

        public bool IsCodeVisible
        {
            get { return m_iscodeVisible; }
            set { this.SetProperty(ref m_iscodeVisible, value); }
        }

        public string Alias
        {
            get { return m_alias; }
            set { this.SetProperty(ref m_alias, value); }
        }

        public string Code
        {
            get { return m_code; }
            set { this.SetProperty(ref m_code, value); }
        }

        public string CustomerId
        {
            get { return m_customerId; }
            set { this.SetProperty(ref m_customerId, value); }
        }

        public AccountState State
        {
            get { return m_state; }
            set { this.SetProperty(ref m_state, value); }
        }

        /// <summary>
        /// Set only by callers or by Update(AccountInfoModel); neither the constructor nor
        /// Update(AccountInfo) touches it.
        /// </summary>
        public string Icon
        {
            get { return m_icon; }
            set { this.SetProperty(ref m_icon, value); }
        }

        public bool IsRecentOpen
        {
            get { return m_isRecentOpen; }
            set { this.SetProperty(ref m_isRecentOpen, value); }
        }

        public bool HasRecentChange
        {
            get { return m_hasRecentChange; }
            set { this.SetProperty(ref m_hasRecentChange, value); }
        }

        public TimeSpan NotUsedTimeSpan
        {
            get { return m_notUsedTimeSpan; }
            set { this.SetProperty(ref m_notUsedTimeSpan, value); }
        }

        public TimeSpan DelayPayTimeSpan
        {
            get { return m_delayPayTimeSpan; }
            set { this.SetProperty(ref m_delayPayTimeSpan, value); }
        }

        public AccountProblem Problem
        {
            get { return m_problem; }
            set { this.SetProperty(ref m_problem, value); }
        }

        public string PlaceName
        {
            get { return m_placeName; }
            set { this.SetProperty(ref m_placeName, value); }
        }

        public string Area
        {
            get { return m_area; }
            set { this.SetProperty(ref m_area, value); }
        }

        public int Ordinal
        {
            get { return m_ordinal; }
            set { this.SetProperty(ref m_ordinal, value); }
        }

        /// <summary>
        /// Overrides ItemType from ObservableItem with the constant 0 for every account model.
        /// </summary>
        public override int ItemType { get { return 0; } }

        /// <summary>
        /// Copies every property of source except HasRecentChange, including the view-side
        /// IsCodeVisible, Icon and IsRecentOpen. Id is copied too, so after the call this model
        /// equals source under Equals.
        /// </summary>
        public void Update(AccountInfoModel source)
        {
            // BeginUpdate before the first assignment and EndUpdate after the last must stay
            // paired; any new property belongs between them.
            BeginUpdate();
            Id = source.Id;
            Balance = source.Balance;
            IsCodeVisible = source.IsCodeVisible;
            Alias = source.Alias;
            Code = source.Code;
            CustomerId = source.CustomerId;
            State = source.State;
            Icon = source.Icon;
            IsRecentOpen = source.IsRecentOpen;
            NotUsedTimeSpan = source.NotUsedTimeSpan;
            DelayPayTimeSpan = source.DelayPayTimeSpan;
            Problem = source.Problem;
            PlaceName = source.PlaceName;
            Area = source.Area;
            Ordinal = source.Ordinal;
            EndUpdate();
        }

        /// <summary>
        /// Refreshes only the fields AccountInfo carries, mapping Place to PlaceName.
        /// IsCodeVisible, Icon, IsRecentOpen and HasRecentChange keep their current values, so
        /// view-side state survives a refresh from the server.
        /// </summary>
        public void Update(AccountInfo source)
        {
            BeginUpdate();
            Id = source.Id;
            Balance = source.Balance;
            Alias = source.Alias;
            Code = source.Code;
            CustomerId = source.CustomerId;
            State = source.State;
            NotUsedTimeSpan = source.NotUsedTimeSpan;
            DelayPayTimeSpan = source.DelayPayTimeSpan;
            Problem = source.Problem;
            PlaceName = source.Place;
            Area = source.Area;
            Ordinal = source.Ordinal;
            EndUpdate();
        }
                   

        #region equality methods

        /// <summary>
        /// Two models are equal when they have the exact same runtime type and share an Id;
        /// balance, state and every other field are ignored.
        /// </summary>
        public override bool Equals(object obj)
        {
            // Because this compares GetType rather than using 'is', an instance of a subclass
            // never equals a plain AccountInfoModel, even with the same Id.
            if (obj == null || GetType() != obj.GetType())
                return false;

            var other = obj as AccountInfoModel;

            return other == null ? false : m_id == other.Id;
        }

        /// <summary>
        /// Hashes Id only, matching Equals, so changes to other fields keep the same hash. Changing
        /// Id while the model is a key in a hash set or dictionary would make it unreachable there.
        /// </summary>
        public override int GetHashCode()
        {
            return m_id.GetHashCode();
        }

        #endregion
    }
}
