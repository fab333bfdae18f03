/*
 * Builds a PageBase page from its compiled XAML, and the constructor does nothing besides loading
 * it.
 */
using BRARETEC.Mobile.POS.Infrastructure;
using Xamarin.Forms.Xaml;

namespace BRARETEC.Mobile.POS.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SalesReportByCashierPage : PageBase
    {
        public SalesReportByCashierPage()
        {
            InitializeComponent();
        }
    }
}
