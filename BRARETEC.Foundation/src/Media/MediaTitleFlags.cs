/*
 * Bit flags for a title: selected 1, preferred 2, new 4. Combining all three gives 7.
 */
using System;

namespace BRARETEC.Foundation.Media
{
    [Flags]
    public enum MediaTitleFlags
    {
        None = 0,
        IsSelected = 1,
        IsPreferred = 2,
        IsNew = 4
    }
}
