/*
 * Carries an authentication token, given at construction and kept in a settable property.
 */
namespace BRARETEC.Mobile.POS.Core
{
    public class AuthenticationHeader
    {
        public AuthenticationHeader(string token)
        {
            ArionAuthToken = token;
        }

        public string ArionAuthToken { get; set; }
    }
}
