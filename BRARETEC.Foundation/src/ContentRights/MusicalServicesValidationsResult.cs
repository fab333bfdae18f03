/*
 * Reports a key validation result: empty key, success, or error, numbered from 1.
 */
namespace BRARETEC.Foundation.ContentRights
{
    public enum MusicalServicesValidationsResult
    {
        MusicalServicesKeyEmptyError = 1,
        ActivateServiceSuccess = 2,
        ActivateServiceError = 3
    }
}
