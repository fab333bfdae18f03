/*
 * Bindable item holding a culture and an amount, filled from a ShortcutPurchase or through its
 * properties. Equality, hashing and text use only the amount, so items with equal amounts and
 * different cultures compare equal.
 */
using BRARETEC.Mobile.POS.Infrastructure;
using BRARETEC.SharedCashier.PortableTypes;
using System;

namespace BRARETEC.Mobile.POS.Models {
    public class PredefinedPriceInfoModel : ObservableItem {
        public PredefinedPriceInfoModel() {

        }

        /// <summary>
        /// Writes the fields directly, so construction raises no notifications.
        /// </summary>
        public PredefinedPriceInfoModel(ShortcutPurchase shortcutPurchase) {
            m_culture = shortcutPurchase.Culture;
            m_ammount = shortcutPurchase.Money;
        }

        private string m_culture;
        public string Culture {
            get { return m_culture; }
            set {
                SetProperty(ref m_culture, value);
            }
        }

        private decimal m_ammount;
        public decimal Ammount {
            get { return m_ammount; }
            set {
                SetProperty(ref m_ammount, value);
            }
        }

        /// <summary>
        /// The finalizer and Dispose only suppress finalization; no resources are released.
        /// </summary>
        ~PredefinedPriceInfoModel() {
            Dispose();
        }

        public void Dispose() {
            GC.SuppressFinalize(this);
        }

        public override bool Equals(object obj) {
            if (null == obj || GetType() != obj.GetType()) {
                return false;
            }

            var target = (PredefinedPriceInfoModel)obj;
            // Decimal comparison makes 5.0 equal 5.00, although ToString prints them differently.
            return Ammount == target.Ammount;
        }
        public override int GetHashCode() {
            return Ammount.GetHashCode();
        }

        public override string ToString() {
            // Formats with the current thread's culture, not the Culture property.
            return Ammount.ToString();
        }
    }
}
