/*
 * Result of starting machine setup. It can be built straight from a communication status or from a
 * setup status, and on success it also carries the machine's location and its operation locations.
 */
using System.Collections.Generic;

namespace BRARETEC.Foundation.CloudSynch
{
    public class BeginMachineSetupResult
    {
        public BeginMachineSetupResult()
        {
        }

        /// <summary>
        /// Only the communication status is set here. MachineSetupResult keeps its enum default, so
        /// a caller should read it only after checking CommunicationResult.
        /// </summary>
        public BeginMachineSetupResult(CloudSynchCommunicationStatus commError)
        {
            CommunicationResult = commError;
        }

        /// <summary>
        /// Any setup status implies the call itself got through, so CommunicationResult is forced
        /// to Success.
        /// </summary>
        public BeginMachineSetupResult(MachineSetupStatus result)
        {
            CommunicationResult = CloudSynchCommunicationStatus.Success;
            MachineSetupResult = result;
        }

        public CloudSynchCommunicationStatus CommunicationResult { get; set; }
        public MachineSetupStatus MachineSetupResult { get; set; }
        public BusinessLocation MachineLocation { get; set; }
        public IEnumerable<BusinessLocation> OperationLocations { get; set; }

        /// <summary>
        /// Lets a method return a bare status enum where a BeginMachineSetupResult is expected; the
        /// conversion runs the matching constructor.
        /// </summary>
        public static implicit operator BeginMachineSetupResult(CloudSynchCommunicationStatus commResult)
        {
            return new BeginMachineSetupResult(commResult);
        }

        public static implicit operator BeginMachineSetupResult(MachineSetupStatus result)
        {
            return new BeginMachineSetupResult(result);
        }
    }
}
