/*
 * Binds one detailed sale row of a cashier report: short date and upper-cased weekday, code, area,
 * place with ordinal, amount as currency, localized labels, and a coloured badge for the account
 * type. Area and place fields and their labels are hidden when the item has no value for them.
 */
using Android.Graphics;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Widget;
using BRARETEC.Mobile.POS.Infrastructure;
using BRARETEC.Mobile.POS.Models;
using BRARETEC.Mobile.POS.Resources;
using BRARETEC.SharedCashier.PortableTypes;

namespace BRARETEC.Mobile.POS.Droid.Controls.GridViewExt.CustomViewHolder
{
    public class DetailSaleCashierLayoutViewHolder : ViewHolderBase<DetailedSalesReportByCashierItem>
    {

        private TextView m_date;
        private TextView m_dateDay;
        private TextView m_code;
        private TextView m_accountLabel;
        private TextView m_areaName;
        private TextView m_areaNameLabel;
        private TextView m_placeName;
        private TextView m_placeNameLabel;
        private TextView m_ammount;
        private TextView m_ammountLabel;
        private TextView m_info;

        /// <summary>
        /// The account label is found under the generic id textView1. The area name is limited to
        /// one line and cut with an ellipsis at the end, so a long name cannot make the row taller.
        /// </summary>
        public DetailSaleCashierLayoutViewHolder(View itemView) : base(itemView)
        {
            m_date = itemView.FindViewById<TextView>(Resource.Id.textViewDate);
            m_code = itemView.FindViewById<TextView>(Resource.Id.textViewCode);
            m_accountLabel = itemView.FindViewById<TextView>(Resource.Id.textView1);
            m_areaName = itemView.FindViewById<TextView>(Resource.Id.textViewAreaName);
            m_placeName = itemView.FindViewById<TextView>(Resource.Id.textViewPlaceName);
            m_areaNameLabel = itemView.FindViewById<TextView>(Resource.Id.textViewAreaNameLabel);
            m_placeNameLabel = itemView.FindViewById<TextView>(Resource.Id.textViewPlaceNameLabel);
            m_ammount = itemView.FindViewById<TextView>(Resource.Id.textViewAmmount);
            m_ammountLabel = itemView.FindViewById<TextView>(Resource.Id.textViewAmmountLabel);
            m_info = itemView.FindViewById<TextView>(Resource.Id.textViewInfo);
            m_dateDay = itemView.FindViewById<TextView>(Resource.Id.textViewDateDay);
            m_areaName.Ellipsize = TextUtils.TruncateAt.End;
            m_areaName.SetMaxLines(1);
        }

        public override void Upadate(object item)
        {
            base.Upadate(item);
            // "dd/MM" gives day and month with two digits each, so the fifth of March shows as
            // "05/03". "dddd" gives the full weekday name in the current culture, which is then
            // upper-cased.
            m_date.Text = DataItem.Date.ToString("dd/MM");
            m_code.Text = DataItem.Code;
            m_dateDay.Text = DataItem.Date.ToString("dddd").ToUpper();
            // A null Area or Place gives an empty text, hidden by the check below.
            m_areaName.Text = DataItem.Area?.ToUpper();
            // A null Place turns into an empty string inside the interpolation, so the text
            // becomes a space and the ordinal, for example " 7", and it stays hidden.
            m_placeName.Text = $"{DataItem.Place?.ToUpper()} {DataItem.Ordinal}";

            // Invisible, not Gone, keeps each view's space in the layout, so rows with and without
            // area or place line up the same way.
            m_areaName.Visibility = string.IsNullOrEmpty(DataItem.Area) ? ViewStates.Invisible : ViewStates.Visible;
            m_placeName.Visibility = string.IsNullOrEmpty(DataItem.Place) ? ViewStates.Invisible : ViewStates.Visible;
            m_areaNameLabel.Visibility = string.IsNullOrEmpty(DataItem.Area) ? ViewStates.Invisible : ViewStates.Visible;
            m_placeNameLabel.Visibility = string.IsNullOrEmpty(DataItem.Place) ? ViewStates.Invisible : ViewStates.Visible;
            var service = ServiceLocator.Resolve<ILocalizationService>();
            // The amount is formatted with exactly two decimals by the localization service, which
            // is resolved again on every bind.
            m_ammount.Text = service.StringFormatToCurrency(DataItem.Ammount, 2);
            m_areaNameLabel.Text = Strings.DetailSaleCashierLayout_Area;
            m_placeNameLabel.Text = Strings.DetailSaleCashierLayout_Place;
            m_ammountLabel.Text = Strings.DetailSaleCashierLayout_Sales;
            m_accountLabel.Text = Strings.DetailSaleCashierLayout_Account;
            // Any account type other than PostPay, including unknown ones, gets the prepaid text
            // and green badge.
            if (DataItem.AccountType == AccountType.PostPay)
            {
                m_info.Text =Strings.AccountTypePosPay;
                m_info.SetBackgroundColor(Color.Orange);
            }
            else
            {
                
                m_info.SetBackgroundColor(Color.DarkSeaGreen);
                m_info.Text = Strings.AccountTypePrePay;
            }
        }
    }
}
