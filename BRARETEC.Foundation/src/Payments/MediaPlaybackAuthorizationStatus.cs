/*
 * Playback authorization as combinable bit flags, one bit per condition from 1 to 512. For
 * example, authorized with the balance shown is 1 | 16 = 17. Test single bits with HasFlag or a
 * mask.
 */
using System;

namespace BRARETEC.Foundation.Payments
{
    [Flags]
    public enum MediaPlaybackAuthorizationStatus : int
    {
        None = 0,
        PlaybackAuthorized = 1,
        RequestAccountCode = 2,
        ShowAccountBalanceConverted = 4,
        VirtualMoneyAccountOpen = 8,
        ShowVirtualMoneyAccountBalance = 16,
        VirtualMoneyAccountNotEnoughBalance = 32,
        NotEnoughCredits = 64,
        PlaybackDenied = 128,
        PlayNowAuthorized = 256,
        FreePlayQueueIsFull = 512
    }
}
