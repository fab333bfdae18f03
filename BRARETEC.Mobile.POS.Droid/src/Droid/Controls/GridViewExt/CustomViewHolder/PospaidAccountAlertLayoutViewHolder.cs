/*
 * Binds one postpaid account in the alert list: ordinal, upper-cased place name, balance, how long
 * the account has gone unused or unpaid, and localized labels. It then uses the flags in Problem
 * to choose which warnings and panels to show.
 */
using Android.Views;
using Android.Widget;
using BRARETEC.Mobile.POS.Infrastructure;
using BRARETEC.Mobile.POS.Models;
using BRARETEC.Mobile.POS.Resources;
using BRARETEC.SharedCashier.PortableTypes;

namespace BRARETEC.Mobile.POS.Droid.Controls.GridViewExt.CustomViewHolder
{
    public class PospaidAccountAlertLayoutViewHolder : ViewHolderBase<AccountInfoModel>
    {
        private TextView m_alias;
        private TextView m_place;
        private TextView m_overdraft;
        private TextView m_expired;
        private TextView m_unUsed;
        private TextView m_unUsedMessage;
        private TextView m_unPaid;
        private TextView m_unPaidMessage;
        private TextView m_balance;
        private TextView m_balanceMessage;
        private LinearLayout m_unPaidPanel;
        private LinearLayout m_unUsedPanel;


        public PospaidAccountAlertLayoutViewHolder(View itemView) : base(itemView)
        {
            m_alias = itemView.FindViewById<TextView>(Resource.Id.textAlias);
            m_unUsed = itemView.FindViewById<TextView>(Resource.Id.textUnUsed);
            m_unPaid = itemView.FindViewById<TextView>(Resource.Id.textUnPaid);
            m_balance = itemView.FindViewById<TextView>(Resource.Id.textBalance);
            m_overdraft = itemView.FindViewById<TextView>(Resource.Id.textOverdraft);
            m_expired = itemView.FindViewById<TextView>(Resource.Id.textExpired);
            m_unUsedMessage = itemView.FindViewById<TextView>(Resource.Id.textUnUsedMessage);
            m_unPaidMessage = itemView.FindViewById<TextView>(Resource.Id.textUnPaidMessage);
            m_balanceMessage = itemView.FindViewById<TextView>(Resource.Id.textBalanceMessage);
            m_place = itemView.FindViewById<TextView>(Resource.Id.textPlace);
            m_unPaidPanel = itemView.FindViewById<LinearLayout>(Resource.Id.linearLayoutUnpaid);
            m_unUsedPanel = itemView.FindViewById<LinearLayout>(Resource.Id.linearLayoutUnused);
        }

        public override void Upadate(object item)
        {
            base.Upadate(item);

            // Hours come from TotalHours cast to int, so whole days are added into the hours
            // instead of shown apart. For example, 1 day 2 hours 5 minutes shows as "26:05", and
            // 100 hours shows as "100:00", because D2 only pads to at least two digits.
            m_unUsed.Text = $"{(int)DataItem.NotUsedTimeSpan.TotalHours:D2}:{DataItem.NotUsedTimeSpan.Minutes:D2}";
            m_unPaid.Text = $"{(int)DataItem.DelayPayTimeSpan.TotalHours:D2}:{DataItem.DelayPayTimeSpan.Minutes:D2}";
            m_alias.Text = DataItem.Ordinal.ToString();
            m_place.Text = DataItem.PlaceName.ToUpper();
            var service = ServiceLocator.Resolve<ILocalizationService>();
            // The balance is formatted with the "{0:C2}" pattern through StringFormat, which gives
            // currency with two decimals.
            m_balance.Text = service.StringFormat("{0:C2}", DataItem.Balance);
            m_overdraft.Text = Strings.Overdraft;
            m_expired.Text = Strings.Expired;
            m_unPaidMessage.Text = Strings.UnPaid;
            m_balanceMessage.Text = Strings.Balance;
            m_unUsedMessage.Text = Strings.UnUsed;

            // Problem is a set of flags, so more than one warning can be visible at the same time.
            // Expired hides the unpaid and unused panels. For example, Expired with UnPaid shows
            // the expired label and hides the unpaid panel, while UnPaid alone shows that panel.
            // Invisible keeps the hidden views' space in the layout.
            var isExpired= DataItem.Problem.HasFlag(AccountProblem.Expired);
            m_expired.Visibility = isExpired ? ViewStates.Visible : ViewStates.Invisible;
            m_overdraft.Visibility = DataItem.Problem.HasFlag(AccountProblem.CreditLimitExceeded) ? ViewStates.Visible : ViewStates.Invisible;
            m_unPaidPanel.Visibility = DataItem.Problem.HasFlag(AccountProblem.UnPaid) && (!isExpired) ? ViewStates.Visible : ViewStates.Invisible;
            m_unUsedPanel.Visibility = DataItem.Problem.HasFlag(AccountProblem.NotUsed) && (!isExpired) ? ViewStates.Visible : ViewStates.Invisible;
        }
    }
}
