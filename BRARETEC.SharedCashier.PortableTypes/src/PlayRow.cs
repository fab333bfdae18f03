/*
 * One played media item charged to an account, recording when it played, the credits consumed, the
 * money paid and the track details.
 */
using System;

namespace BRARETEC.SharedCashier.PortableTypes
{
    public class PlayRow
    {
        public Guid AccountId { get; set; }

        public DateTime Timestamp { get; set; }

        public int ConsumedCredits { get; set; }

        public decimal PaidMoney { get; set; }

        public string MediaType { get; set; }

        public string Title { get; set; }

        public string AlbumName { get; set; }

        public string Artist { get; set; }

        #region Object overrides.
        /// <summary>
        /// Returns Title, so list controls bound to rows show the title; a null Title yields null.
        /// </summary>
        public override string ToString()
        {
            return Title;
        }
        #endregion
    }
}
