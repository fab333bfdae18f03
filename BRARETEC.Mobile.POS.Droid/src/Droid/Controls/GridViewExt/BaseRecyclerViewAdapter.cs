/*
 * Contracts for adapters that look up an item by list position and for view holders rebound to an
 * item.
 */
using Android.Support.V7.Widget;
using BRARETEC.Mobile.POS.Controls;

namespace BRARETEC.Mobile.POS.Droid.Controls.GridViewExt
{
    public interface IGroupableAdapter
    {
        object FindItemByPosition(int position);
    }


    public interface IViewHolder
    {
	    void Upadate(object item);
		object Item { get; }
    }
}
