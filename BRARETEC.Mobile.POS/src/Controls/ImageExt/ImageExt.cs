using System;
using System.Windows.Input;

using Xamarin.Forms;

namespace BRARETEC.Mobile.POS.Controls.ImageExt
{
	/// <summary>
	/// Image ext.
	/// </summary>
	public class ImageExt : Image
	{
		/// <summary>
		/// The tap one command property.
		/// </summary>
		public static BindableProperty TapOneCommandProperty = BindableProperty.Create<ImageExt, ICommand> (x => 
		                                                  x.TapOneCommand, default(ICommand), BindingMode.OneWay, null, null, null, null, null);

		/// <summary>
		/// Initializes a new instance of the <see cref="BRARETEC.Mobile.POS.Controls.ImageExt.ImageExt"/> class.
		/// </summary>
		public ImageExt ()
		{
			AddGesture ();
		}
		/// <summary>
		/// Gets or sets the tap one command.
		/// </summary>
		/// <value>The tap one command.</value>
		public ICommand TapOneCommand
		{
			get 
			{ 
				return (ICommand)GetValue (TapOneCommandProperty); 
			}

			set 
			{
				SetValue (TapOneCommandProperty, value);
			}
		}

		/// <summary>
		/// A single recognizer is added in the constructor, so a tap anywhere on the image reaches
		/// the command.
		/// </summary>
		private void AddGesture() {
			var gesture = new TapGestureRecognizer ();
			gesture.Tapped += OnTapGestureRecognizerTapped;

			GestureRecognizers.Add (gesture);
		}

		/// <summary>
		/// Execute is given this image as its parameter, so a shared command can tell which image
		/// was tapped.
		/// </summary>
		private void OnTapGestureRecognizerTapped (object sender, EventArgs e)
		{
			if (TapOneCommand != null && TapOneCommand.CanExecute(this))
			{
				TapOneCommand.Execute(this);
			} 
		}
	}
}
