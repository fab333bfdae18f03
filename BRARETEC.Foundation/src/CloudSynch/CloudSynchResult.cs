/*
 * Reports a synchronization result. Member names end in Error or Warning, and zero is
 * UnknownError.
 */
namespace BRARETEC.Foundation.CloudSynch
{
    public enum CloudSynchResult
    {
        UnknownError,
        SynchSuccess,
        CannotSynchNowError,
        SynchInProgressWarning,
        SynchFailedError,
        InternetFailedWarning,
        TimeNotPermittedWarning,
        AccessDeniedError
    }
}
