/*
 * Binds one compact sales row per date for a cashier: day and month, upper-cased weekday name,
 * amount as currency with two decimals, and a localized sales label.
 */
using Android.Views;
using Android.Widget;
using BRARETEC.Mobile.POS.Infrastructure;
using BRARETEC.Mobile.POS.Models;
using BRARETEC.Mobile.POS.Resources;

namespace BRARETEC.Mobile.POS.Droid.Controls.GridViewExt.CustomViewHolder
{
    public class SalesReportByCashierLayoutViewHolder:ViewHolderBase<DetailedSalesReportByCashierItem>
    {
        
        private TextView m_date;
        private TextView m_dateDay;
        private TextView m_ammount;
        private TextView m_ammountLabel;



       
        public SalesReportByCashierLayoutViewHolder(View itemView):base(itemView)
        {
            
            m_date = itemView.FindViewById<TextView>(Resource.Id.textViewDate);                    
            m_ammount = itemView.FindViewById<TextView>(Resource.Id.textViewAmmount);
            m_ammountLabel = itemView.FindViewById<TextView>(Resource.Id.textViewAmmountLabel);
            m_dateDay = itemView.FindViewById<TextView>(Resource.Id.textViewDateDay);
            
        }



        public override void Upadate(object item)
        {
            base.Upadate(item);
            m_date.Text = DataItem.Date.ToString("dd/MM");
            // "dddd" gives the full weekday name in the current culture, so it is upper-cased here
            // after formatting. "dd/MM" shows the fifth of March as "05/03".
            m_dateDay.Text = DataItem.Date.ToString("dddd").ToUpper();
            var service = ServiceLocator.Resolve<ILocalizationService>();
            m_ammount.Text = service.StringFormatToCurrency(DataItem.Ammount, 2);
            m_ammountLabel.Text = Strings.DetailSaleCashierLayout_Sales;
        }
    }
}
