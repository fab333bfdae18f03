namespace BRARETEC.Mobile.POS.Infrastructure
{
	/// <summary>
	/// Notifies the list that item was changed
	/// </summary>
	public interface INotifyItemChanged
	{
		/// <summary>
		/// Lets a list refresh one item after a property of that item changes, without rebuilding
		/// the whole list.
		/// </summary>
		void NotifyItemChanged(object item, string propertyName);
	}
}
