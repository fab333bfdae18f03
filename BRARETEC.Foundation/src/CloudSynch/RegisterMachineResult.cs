/*
 * Result of machine registration, which carries only the communication status.
 */
namespace BRARETEC.Foundation.CloudSynch
{
    public class RegisterMachineResult 
    {
        public RegisterMachineResult()
        {
        }

        public RegisterMachineResult(CloudSynchCommunicationStatus commError)
        {
            CommunicationResult = commError;
        }

        public CloudSynchCommunicationStatus CommunicationResult { get; set; }

        /// <summary>
        /// Lets a communication status enum be returned directly as a RegisterMachineResult.
        /// </summary>
        public static implicit operator RegisterMachineResult(CloudSynchCommunicationStatus commResult)
        {
            return new RegisterMachineResult(commResult);
        }
    }
}
