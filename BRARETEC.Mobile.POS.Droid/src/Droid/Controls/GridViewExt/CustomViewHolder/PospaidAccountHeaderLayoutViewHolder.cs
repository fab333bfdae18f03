/*
 * Binds an area group header in the postpaid account grid: the upper-cased area name, how many
 * places it has with a singular or plural place word, and the area icon, which ImageLoader loads
 * by resource name.
 */
using Android.Views;
using Android.Widget;
using BRARETEC.Mobile.POS.Models;

namespace BRARETEC.Mobile.POS.Droid.Controls.GridViewExt.CustomViewHolder
{
    public class PospaidAccountHeaderLayoutViewHolder : ViewHolderBase<VenueAreaItem>
    {
        private TextView m_areaNameText;
        private TextView m_itemsText;
        private ImageView m_iconImage;

        public PospaidAccountHeaderLayoutViewHolder(View itemView) : base(itemView)
        {
            m_areaNameText = itemView.FindViewById<TextView>(Resource.Id.textAreaName);
            m_itemsText = itemView.FindViewById<TextView>(Resource.Id.textItems);
            m_iconImage = itemView.FindViewById<ImageView>(Resource.Id.imageAreaIcon);

        }

        public override void Upadate(object item)
        {
            base.Upadate(item);
            m_areaNameText.Text = DataItem.AreaName.ToUpper();
            // Only a count of exactly 1 uses the singular name. A count of 0, 2 or more uses the
            // plural name, so 0 shows as "0 " followed by the upper-cased plural.
            m_itemsText.Text = $"{DataItem.PlaceCount} {(DataItem.PlaceCount == 1 ? DataItem.SingularPlaceName.ToUpper() : DataItem.PluralPlaceName.ToUpper())}";
            ImageLoader.DisplayImageFromResource(m_iconImage,DataItem.AreaIcon);
        }
    }
}
