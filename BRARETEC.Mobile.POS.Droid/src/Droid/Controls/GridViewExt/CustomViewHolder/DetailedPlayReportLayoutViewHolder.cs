/*
 * Binds one row of the detailed play report: title, artist, album name, media type, time stamp and
 * the amount paid.
 */
using Android.Views;
using Android.Widget;
using BRARETEC.Mobile.POS.Infrastructure;
using BRARETEC.SharedCashier.PortableTypes;

namespace BRARETEC.Mobile.POS.Droid.Controls.GridViewExt.CustomViewHolder
{
    public class DetailedPlayReportLayoutViewHolder:ViewHolderBase<PlayRow>
    {
        private TextView m_title;
        private  TextView m_artist;        
       private TextView m_albumName;
       private TextView m_date;
       private TextView m_paid;
       private TextView m_mediaType;

       public DetailedPlayReportLayoutViewHolder(View itemView) : base(itemView)
        {
            m_title = itemView.FindViewById<TextView>(Resource.Id.textViewTitle);
            m_artist = itemView.FindViewById<TextView>(Resource.Id.textViewArtist);
            m_albumName = itemView.FindViewById<TextView>(Resource.Id.textViewAlbumName);
            m_date = itemView.FindViewById<TextView>(Resource.Id.textViewDate);
            m_paid = itemView.FindViewById<TextView>(Resource.Id.textViewPaid);
            m_mediaType = itemView.FindViewById<TextView>(Resource.Id.textViewMediaType);
        }

        /// <summary>
        /// The text fields are copied unchanged. A null value in any of them just leaves that view
        /// empty.
        /// </summary>
        public override void Upadate(object item)
        {
            base.Upadate(item);
            SetHeader();
            m_title.Text = DataItem.Title;
            m_artist.Text = DataItem.Artist;
            m_albumName.Text = DataItem.AlbumName;
            m_mediaType.Text = DataItem.MediaType;            
            // The time stamp uses its type's default ToString with no format string, unlike the
            // fixed "dd/MM" pattern used in the sales rows.
            m_date.Text = DataItem.Timestamp.ToString();
            var service = ServiceLocator.Resolve<ILocalizationService>();
            // The amount paid is shown as currency with exactly two decimals through the
            // localization service.
            m_paid.Text = service.StringFormatToCurrency(DataItem.PaidMoney, 2);
            
        }
    }
}
