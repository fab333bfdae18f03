/*
 * Watches the bound ShellViewModel and shows a Yes/No alert through ShowAlertAction whenever its
 * AskToBack turns true. m_isAsking keeps a second alert from opening while one is still on screen.
 * The PropertyChanged handler moves to each new view model whenever the binding context changes.
 */
using System.ComponentModel;
using BRARETEC.Mobile.POS.Behaviors;
using BRARETEC.Mobile.POS.Infrastructure;
using BRARETEC.Mobile.POS.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRARETEC.Mobile.POS.Views
{
    /// <summary>
    /// The close-session button and the device back button raise AskToBack; the confirmation
    /// closes the session on Yes and clears AskToBack on either answer.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ShellPage : PageBase
    {
        private ShellViewModel m_viewModel;
        /// <summary>
        /// Stops a second alert from opening when AskToBack is raised again before the first alert
        /// has closed.
        /// </summary>
        private bool m_isAsking;

        public ShellPage()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // Unsubscribing the old view model stops it from opening alerts on this page after the
            // context has changed.
            if (m_viewModel != null)
            {
                m_viewModel.PropertyChanged -= OnViewModelPropertyChanged;
            }
            m_viewModel = BindingContext as ShellViewModel;
            if (m_viewModel != null)
            {
                m_viewModel.PropertyChanged += OnViewModelPropertyChanged;
            }
        }

        private void OnViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(ViewModelBase.AskToBack) && m_viewModel.AskToBack && !m_isAsking)
            {
                m_isAsking = true;
                var alert = new ShowAlertAction
                {
                    AlertContent = "Shell_ConfirmCloseSession",
                    AlertOptions = AlertCommandOption.YesNo,
                    DisappearCommand = new Command(() =>
                    {
                        m_isAsking = false;
                        // Resetting AskToBack here means the next request starts from false again.
                        m_viewModel.AskToBack = false;
                    })
                };
                alert.Commands.Add(new AlertCommand { Result = AlertCommandOption.Yes, Command = m_viewModel.CloseSessionCommand });
                alert.Execute(this, null);
            }
        }
    }
}
