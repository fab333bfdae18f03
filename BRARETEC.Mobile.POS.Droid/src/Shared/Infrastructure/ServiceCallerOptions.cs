/*
 * Options for a service call; values are distinct bits, so they can be combined.
 */
using Newtonsoft.Json;
using RestSharp;

namespace BRARETEC.Mobile.POS.Shared.Infrastructure
{
    public enum ServiceCallerOptions
    {
        None = 0x0000,
        ExpectAuthenticationToken = 0x0001,
        IncludeAuthenticationToken = 0x0002
    }
}
