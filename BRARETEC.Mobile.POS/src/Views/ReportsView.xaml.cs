using System;
using BRARETEC.Mobile.POS.Controls;
using Xamarin.Forms.Xaml;

namespace BRARETEC.Mobile.POS.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReportsView : DynamicContentView
    {
        public ReportsView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// ListViewExt keeps the chosen report selected; clearing it lets the same report be
        /// chosen again.
        /// </summary>
        private void OnRangeMenuClosed(object sender, EventArgs e)
        {
            ReportsList.SelectedItem = null;
        }
    }
}
