/*
 * Carries the username and password used to start machine setup.
 */
namespace BRARETEC.Foundation.CloudSynch
{
    public class BeginMachineSetupContext
    {
        public string Username { get; set; }
        public string Password { get; set; }
    }
}
