/*
 * Event arguments that carry one value of type T, fixed by the constructor.
 */
using System;

using Xamarin.Forms;

namespace BRARETEC.Mobile.POS.Controls.GridViewExt
{
	/// <summary>
	/// Grid event arguments.
	/// </summary>
	public class GridEventArgs<T> : EventArgs
	{
		public GridEventArgs (T value)
		{
			Value = value;
		}

		public T Value { get; private set; }
	}
}
