/*
 * A username and password pair, both plain strings, for a login request.
 */
namespace BRARETEC.SharedCashier.PortableTypes
{
    public class LogInModel
    {
        public string Username { get; set; }

        public string Password { get; set; }
    }
}
