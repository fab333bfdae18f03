using System.Windows.Input;
using Xamarin.Forms;

namespace BRARETEC.Mobile.POS.Controls.ListViewExt
{
	/// <summary>
	/// List view ext.
	/// </summary>
	public class ListViewExt : ListView
	{
		/// <summary>
		/// The item click command property.
		/// </summary>
		public static BindableProperty ItemClickCommandProperty = BindableProperty.Create<ListViewExt, ICommand> (x => 
		                                                  x.ItemClickCommand, default(ICommand), BindingMode.TwoWay, null, null, null, null, null);
     
		/// <summary>
		/// Initializes a new instance of the <see cref="BRARETEC.Mobile.POS.Controls.ListViewExt.ListViewExt"/> class.
		/// </summary>
		public ListViewExt (): base()
		{
			ItemSelected += ListViewExt_ItemSelected;
		}

		/// <summary>
		/// When the command runs, the row stays selected. Otherwise the selection is cleared.
		/// Clearing raises ItemSelected again with null, which lands back in this branch and
		/// changes nothing.
		/// </summary>
		void ListViewExt_ItemSelected (object sender, SelectedItemChangedEventArgs e) {
			if (e.SelectedItem != null && ItemClickCommand != null && ItemClickCommand.CanExecute(e.SelectedItem))
			{
				ItemClickCommand.Execute(e.SelectedItem);
				return;
			} 
			SelectedItem = null;
		}

		public ICommand ItemClickCommand
		{
			get 
			{ 
				return (ICommand)GetValue (ItemClickCommandProperty); 
			}

			set 
			{
				SetValue (ItemClickCommandProperty, value);
			}
		}

	}
}
