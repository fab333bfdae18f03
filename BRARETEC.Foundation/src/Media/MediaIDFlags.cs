/*
 * Bit flags on a media ID. IsAlbumId (1) marks the ID as belonging to an album.
 */
using System;

namespace BRARETEC.Foundation.Media
{
    [Flags]
    public enum MediaIDFlags
    {
        None = 0,
        IsAlbumId = 1
    }
}
