/*
 * Loads a PageBase page from its compiled XAML; the code-behind holds no logic beyond that call.
 */
using BRARETEC.Mobile.POS.Infrastructure;
using Xamarin.Forms.Xaml;

namespace BRARETEC.Mobile.POS.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WaitUserActionPage : PageBase
    {
        public WaitUserActionPage()
        {
            InitializeComponent();
        }
    }
}
