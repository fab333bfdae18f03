/*
 * Reports a cloud link outcome: success, or a communication, internet, or cloud-service error.
 */
namespace BRARETEC.Foundation.CloudSynch
{
    public enum CloudSynchCommunicationStatus
    {
        Success,
        CommunicationError,
        NoInternetConnection,
        CloudServicesError
    }
}
