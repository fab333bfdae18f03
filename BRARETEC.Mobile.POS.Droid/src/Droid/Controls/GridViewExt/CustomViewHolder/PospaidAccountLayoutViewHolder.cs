/*
 * Binds one postpaid account tile: the code (shown only when IsCodeVisible), the ordinal as alias,
 * the upper-cased place name and the balance. It then colours the background and sets the warning
 * icon. The theme colours are read from ThemeManager once, in the constructor, and converted to
 * Android colours, so each holder keeps the colours that were set when it was created. Each bind
 * runs UpdateBackgroundColor and then UpdateWarningStatus, and both read the same DataItem.
 */
using Android.Views;
using Android.Widget;
using BRARETEC.Mobile.POS.Infrastructure;
using BRARETEC.Mobile.POS.Models;
using BRARETEC.Mobile.POS.Resources;
using BRARETEC.SharedCashier.PortableTypes;
using Xamarin.Forms.Platform.Android;

namespace BRARETEC.Mobile.POS.Droid.Controls.GridViewExt.CustomViewHolder
{
    public class PospaidAccountLayoutViewHolder : ViewHolderBase<AccountInfoModel>
    {
        private TextView m_alias;
        private TextView m_placeName;
        private TextView m_balance;
        private TextView m_code;
        private RelativeLayout m_layout;
        /// <summary>
        /// These colours are taken once per holder at construction and are reused on every bind.
        /// </summary>
        private readonly Android.Graphics.Color m_postPaidBackgroundAvailableColor;
        private readonly Android.Graphics.Color m_postPaidBackgroundOpenColor;
        private readonly Android.Graphics.Color m_postPaidBackgroundExpiredColor;
        private readonly Android.Graphics.Color m_accountRecentChangeBackgroundColor;
        private TextView m_balanceLabel;
        private ImageView m_warningIconProblem;
        /// <summary>
        /// Resource name handed to ImageLoader to load the warning icon.
        /// </summary>
        private const string WaringinAccountIcon = "WarningAccount";

        public PospaidAccountLayoutViewHolder(View itemView) : base(itemView)
        {
            m_alias = itemView.FindViewById<TextView>(Resource.Id.textAlias);
            m_code = itemView.FindViewById<TextView>(Resource.Id.textCode);
            m_balance = itemView.FindViewById<TextView>(Resource.Id.textBalance);
            m_layout = itemView.FindViewById<RelativeLayout>(Resource.Id.itemLayout);
            m_placeName = itemView.FindViewById<TextView>(Resource.Id.textPlace);
            m_balanceLabel = itemView.FindViewById<TextView>(Resource.Id.textBalanceMessage);
            m_warningIconProblem = itemView.FindViewById<ImageView>(Resource.Id.imageProblem);
            m_postPaidBackgroundAvailableColor = ThemeManager.PostPaidBackgroundAvailableColor.ToAndroid();
            m_postPaidBackgroundOpenColor = ThemeManager.PostPaidBackgroundOpenColor.ToAndroid();
            m_postPaidBackgroundExpiredColor = ThemeManager.PostPaidBackgroundExpiredColor.ToAndroid();
            m_accountRecentChangeBackgroundColor = ThemeManager.AccountRecentChangeBackgroundColor.ToAndroid();

        }

        public override void Upadate(object item)
        {
            base.Upadate(item);
            m_code.Visibility = DataItem.IsCodeVisible ? ViewStates.Visible : ViewStates.Invisible;
            m_code.Text = DataItem.Code;
            m_alias.Text = DataItem.Ordinal.ToString();
            m_placeName.Text = DataItem.PlaceName.ToUpper();
            m_balanceLabel.Text = Strings.Balance;
            var service = ServiceLocator.Resolve<ILocalizationService>();
            m_balance.Text = service.StringFormat("{0:C2}", DataItem.Balance);
            UpdateBackgroundColor();
            UpdateWarningStatus();
        }

        /// <summary>
        /// A recent change takes priority over the account state. When it is set, the highlight
        /// colour is used and the state colours are skipped.
        /// </summary>
        private void UpdateBackgroundColor()
        {
            
            if (DataItem.HasRecentChange)
            {
                
                m_layout.SetBackgroundColor(m_accountRecentChangeBackgroundColor);
                return;
            }
            UpdateBackgroundColorByAccountStatus();
        }

        /// <summary>
        /// Only Available, Open and NotPaid have a colour. Any other state leaves the background as
        /// the previous bind set it.
        /// </summary>
        private void UpdateBackgroundColorByAccountStatus()
        {
            switch (DataItem.State)
            {
                case AccountState.Available:
                    m_layout.SetBackgroundColor(m_postPaidBackgroundAvailableColor);
                    break;
                case AccountState.Open:
                    m_layout.SetBackgroundColor(m_postPaidBackgroundOpenColor);
                    break;
                case AccountState.NotPaid:
                    m_layout.SetBackgroundColor(m_postPaidBackgroundExpiredColor);
                    break;
            }
        }

        /// <summary>
        /// The icon shows only when the account is not Available and Problem is not None. Open with
        /// UnPaid shows it, while Available with Expired, or any state with None, hides it.
        /// </summary>
        private void UpdateWarningStatus()
        {
            var status = DataItem.State != AccountState.Available && DataItem.Problem != AccountProblem.None
                ? ViewStates.Visible
                : ViewStates.Invisible;
            m_warningIconProblem.Visibility = status;
            // The image is loaded only while the view has no drawable. After the first load the
            // drawable stays on the view through later binds, and those binds only change its
            // visibility.
            if (null == m_warningIconProblem.Drawable && (status == ViewStates.Visible))
            {
                ImageLoader.DisplayImageFromResource(m_warningIconProblem, WaringinAccountIcon);
            }
        }
    }
}
