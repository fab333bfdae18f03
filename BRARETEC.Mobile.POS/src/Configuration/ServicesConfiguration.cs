/*
 * Builds HTTPS web API addresses from a host and controller name on a fixed port.
 */
namespace BRARETEC.Mobile.POS.Configuration
{
    public static class ServicesConfiguration
    {
        public const int Port = 50235;
        public const string Protocol = "https";

        public static string SolveServiceEndPoint(string host, string controller)
        {
            return string.Format("{0}://{1}:{2}/api/{3}", Protocol, host, Port, controller);
        }
    }
}
