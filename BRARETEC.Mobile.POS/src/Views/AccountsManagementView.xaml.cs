/*
 * Postpaid account confirmations are driven by the view model's flags. The view subscribes to the
 * bound view model's PropertyChanged, records the account from each single tap on the grid, and
 * when a confirming flag turns true, builds an alert whose text is a resource key filled with that
 * account's place name and ordinal. The tap must come before the flag flips, since Confirm only
 * reads the stored account.
 */
using System.ComponentModel;
using System.Windows.Input;
using BRARETEC.Mobile.POS.Behaviors;
using BRARETEC.Mobile.POS.Controls;
using BRARETEC.Mobile.POS.Controls.Gestures;
using BRARETEC.Mobile.POS.Controls.GridViewExt;
using BRARETEC.Mobile.POS.Models;
using BRARETEC.Mobile.POS.ViewModels;
using Xamarin.Forms.Xaml;

namespace BRARETEC.Mobile.POS.Views
{
    /// <summary>
    /// The confirmations go through ShowAlertAction: Yes runs the view model's action, and every
    /// answer runs CancelCommand, the only command that clears the flags.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AccountsManagementView : DynamicContentView
    {
        /// <summary>
        /// Kept so the handler can be removed from the previous view model when BindingContext
        /// changes.
        /// </summary>
        private AccountsManagementViewModel m_viewModel;
        /// <summary>
        /// Never cleared, so it holds the most recent single tap; null until the first one.
        /// </summary>
        private AccountInfoModel m_touchedAccount;

        public AccountsManagementView()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // Unsubscribing first stops a replaced view model from still raising alerts and keeps
            // the handler from being attached twice; a BindingContext of another type leaves
            // m_viewModel null and nothing subscribed.
            if (m_viewModel != null)
            {
                m_viewModel.PropertyChanged -= OnViewModelPropertyChanged;
            }
            m_viewModel = BindingContext as AccountsManagementViewModel;
            if (m_viewModel != null)
            {
                m_viewModel.PropertyChanged += OnViewModelPropertyChanged;
            }
        }

        /// <summary>
        /// Raised before ItemTouchCommand runs, so the confirmation can name the place.
        /// </summary>
        private void OnItemTouch(object sender, GridEventArgs<GestureEvent> e)
        {
            // ItemTouch fires for every gesture, so other gestures leave the stored account
            // unchanged.
            if (e.Value == GestureEvent.SingleTap)
            {
                // GridViewExt passes the item as sender; an item of another type stores null.
                m_touchedAccount = sender as AccountInfoModel;
            }
        }

        private void OnViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only the change to true opens an alert; the flag going back to false when
            // CancelCommand clears it is ignored, so no second alert appears.
            if (e.PropertyName == nameof(AccountsManagementViewModel.IsConfirmingPostPaidAccountCreation) && m_viewModel.IsConfirmingPostPaidAccountCreation)
            {
                Confirm("PospaidAccount_ConfirmOpen", m_viewModel.OpenPostpaidAccountCommand);
            }
            else if (e.PropertyName == nameof(AccountsManagementViewModel.IsConfirmingPostPaidAccountClosure) && m_viewModel.IsConfirmingPostPaidAccountClosure)
            {
                Confirm("PospaidAccount_ConfirmClose", m_viewModel.ClosePostpaidAccountCommand);
            }
        }

        private void Confirm(string alertContent, ICommand yesCommand)
        {
            // With place "Bar" and ordinal 3, the open text becomes "Open an account for Bar 3?";
            // with no tapped account both parameters are null.
            var alert = new ShowAlertAction
            {
                AlertContent = alertContent,
                AlertContentParameters = new object[] { m_touchedAccount?.PlaceName, m_touchedAccount?.Ordinal },
                AlertOptions = AlertCommandOption.YesNo,
                DisappearCommand = m_viewModel.CancelCommand
            };
            // Only Yes gets a command; No runs nothing beyond DisappearCommand.
            alert.Commands.Add(new AlertCommand { Result = AlertCommandOption.Yes, Command = yesCommand });
            alert.Execute(this, null);
        }
    }
}
