namespace BRARETEC.Mobile.POS.Infrastructure
{
	/// <summary>
	/// Defines a selectable item
	/// </summary>
	public interface ISelectableItem
	{
		/// <summary>
		/// Id is typed as object, so comparisons between items must use Equals rather than
		/// reference equality.
		/// </summary>
		bool IsSelected { get; set; }
		object Id { get; set; }
	}
}
