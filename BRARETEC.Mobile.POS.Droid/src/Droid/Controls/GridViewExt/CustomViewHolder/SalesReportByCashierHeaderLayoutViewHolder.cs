/*
 * Binds the header row of the cashier sales report: the cashier name as title, a localized
 * subtotal label, and Total as currency.
 */
using Android.Views;
using Android.Widget;
using BRARETEC.Mobile.POS.Infrastructure;
using BRARETEC.Mobile.POS.Models;
using BRARETEC.Mobile.POS.Resources;

namespace BRARETEC.Mobile.POS.Droid.Controls.GridViewExt.CustomViewHolder
{
    public class SalesReportByCashierHeaderLayoutViewHolder: ViewHolderBase<SalesReportByCashierItem>
    {
        private TextView m_title;
        private TextView m_subTotal;
        private TextView m_ammount;

        public SalesReportByCashierHeaderLayoutViewHolder(View itemView):base(itemView)
        {
            m_title = itemView.FindViewById<TextView>(Resource.Id.textViewHeaderTitle);
            m_subTotal = itemView.FindViewById<TextView>(Resource.Id.textViewHeaderSubTotal);
            m_ammount = itemView.FindViewById<TextView>(Resource.Id.textViewHeaderMoney);
            
        }

        /// <summary>
        /// The localization service is resolved on each bind, and Total is always shown with two
        /// decimals, so a total of 12.5 is shown with two decimal places in that service's currency
        /// form.
        /// </summary>
        public override void Upadate(object item)
        {
            base.Upadate(item);
            SetHeader();
            m_title.Text = DataItem.Cashier;
            var service = ServiceLocator.Resolve<ILocalizationService>();
            m_ammount.Text = service.StringFormatToCurrency(DataItem.Total, 2);
            m_subTotal.Text = Strings.ReportHeader_SubTotal;
        }
    }
}
