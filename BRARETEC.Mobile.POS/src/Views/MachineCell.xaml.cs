/*
 * Defines a ViewCell whose whole content comes from its compiled XAML, which the constructor
 * loads.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRARETEC.Mobile.POS.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MachineCell : ViewCell
    {
        public MachineCell()
        {
            InitializeComponent();
        }
    }
}
