/*
 * Binds one prepaid account tile: the code (shown only when IsCodeVisible), the balance label, and
 * the balance as currency with two decimals. The background uses the recent-change highlight or
 * the prepaid colour, and both colours are read from ThemeManager and converted on every bind.
 */
using Android.Graphics;
using Android.Provider;
using Android.Views;
using Android.Widget;
using BRARETEC.Mobile.POS.Infrastructure;
using BRARETEC.Mobile.POS.Models;
using BRARETEC.Mobile.POS.Resources;
using Xamarin.Forms.Platform.Android;

namespace BRARETEC.Mobile.POS.Droid.Controls.GridViewExt.CustomViewHolder
{
    public class PrepaidAccountItemLayoutViewHolder : ViewHolderBase<AccountInfoModel>
    {
        
        private TextView m_code;
        private TextView m_balance;
        private TextView m_balanceLabel;
        private RelativeLayout m_layout;

        public PrepaidAccountItemLayoutViewHolder(View itemView) : base(itemView)
        {
            
            m_code = itemView.FindViewById<TextView>(Resource.Id.textCode);
            m_balance = itemView.FindViewById<TextView>(Resource.Id.textBalance);
            m_layout = itemView.FindViewById<RelativeLayout>(Resource.Id.itemLayout);
            m_balanceLabel = itemView.FindViewById<TextView>(Resource.Id.textBalanceMessage);
        }

        public override void Upadate(object item)
        {
            base.Upadate(item);                     
            // Invisible keeps the code's space in the layout, so the other views do not move when
            // the code is hidden.
            m_code.Visibility = DataItem.IsCodeVisible?ViewStates.Visible:ViewStates.Invisible;
            m_code.Text = DataItem.Code;                        
            m_balanceLabel.Text = Strings.Balance;
            var service = ServiceLocator.Resolve<ILocalizationService>();                   
            m_balance.Text = service.StringFormat("{0:C2}",DataItem.Balance);
            // Either a recent opening or a recent change is enough for the highlight. The early
            // return stops the prepaid colour from overwriting it.
            if (DataItem.IsRecentOpen || DataItem.HasRecentChange)
            {
                m_layout.SetBackgroundColor(ThemeManager.AccountRecentChangeBackgroundColor.ToAndroid());
                return;
            }
            m_layout.SetBackgroundColor(ThemeManager.PrePaidBackgroundColor.ToAndroid());
        }
    }
}
