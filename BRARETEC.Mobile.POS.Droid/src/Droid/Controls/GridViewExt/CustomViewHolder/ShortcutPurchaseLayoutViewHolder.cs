/*
 * Shows a predefined purchase price as currency using "{0:C}" with no precision, so the number of
 * decimals follows the currency default of the formatting culture, not a fixed two.
 */
using Android.Views;
using Android.Widget;
using BRARETEC.Mobile.POS.Infrastructure;
using BRARETEC.Mobile.POS.Models;

namespace BRARETEC.Mobile.POS.Droid.Controls.GridViewExt.CustomViewHolder
{
    public class ShortcutPurchaseLayoutViewHolder : ViewHolderBase<PredefinedPriceInfoModel>, IViewHolder
    {
        private TextView m_ammount;

        public ShortcutPurchaseLayoutViewHolder(View itemView) : base(itemView)
        {
            m_ammount = itemView.FindViewById<TextView>(Resource.Id.textAmmount);

        }

        public override void Upadate(object item)
        {
            base.Upadate(item);
            var service = ServiceLocator.Resolve<ILocalizationService>();
            m_ammount.Text = service.StringFormat("{0:C}",DataItem.Ammount);

        }
    }
}
