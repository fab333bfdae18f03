/*
 * String constants naming an authentication token key and a token value.
 */
namespace BRARETEC.SharedCashier.PortableTypes
{
    public static class SharedConstants
    {
        public const string Authentication_Token = "ArionAuthToken";
        public const string Authentication_TokenValueLogin = @"Shared";
    }
}
