/*
 * Creates a DynamicContentView from its compiled XAML; the constructor only calls
 * InitializeComponent and the class adds nothing more.
 */
using BRARETEC.Mobile.POS.Controls;
using Xamarin.Forms.Xaml;

namespace BRARETEC.Mobile.POS.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PrepaidAccountsManagementView : DynamicContentView
    {
        public PrepaidAccountsManagementView()
        {
            InitializeComponent();
        }
    }
}
