using Android.OS;
using Android.Support.V7.Widget;
using Android.Views;

namespace BRARETEC.Mobile.POS.Droid.Controls.GridViewExt
{
    /// <summary>
    /// Base for the view holders created by reflection. T is the item type that the holder
    /// displays.
    /// </summary>
    public abstract class ViewHolderBase<T> : RecyclerView.ViewHolder, IViewHolder 
    {
        protected T DataItem { get; set; }

        /// <summary>
        /// Gets the data item
        /// </summary>
        public object Item
        {
            get { return (DataItem == null) ? null : (object)DataItem; }
        }
        
        /// <summary>
        /// Class Constructor
        /// </summary>
        /// <param name="itemView">The View that is being displayed on this ViewHolder</param>
        public ViewHolderBase(View itemView) : base(itemView)
        {
            ItemView.Clickable = true;
            // The tag lets touch handling get from a clicked view back to this holder and its
            // item.
            ItemView.Tag = this;
        }

        /// <summary>
        /// Updates the Displayed information
        /// </summary>
        /// <param name="item">The item used to update the information</param>
        public virtual void Upadate(object item)
        {
            // Throws InvalidCastException if the bound item is not a T.
            DataItem = (T)item;
        }

        /// <summary>
        /// Configures the ViewHolder to be a header
        /// </summary>
        protected void SetHeader()
        {
            var layoutParams = new StaggeredGridLayoutManager.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent) { FullSpan = true };
            ItemView.LayoutParameters = layoutParams;
        }
    }
}
