/*
 * Bit flags for an album: selected (1) and new (2). The flags combine, and None is 0.
 */
using System;

namespace BRARETEC.Foundation.Media
{
    [Flags]
    public enum MediaAlbumFlags
    {
        None = 0,
        IsSelected = 1,
        IsNew = 2
    }
}
