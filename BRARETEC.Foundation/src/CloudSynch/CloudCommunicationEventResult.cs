/*
 * Grades a cloud event's outcome. Zero is Unknown, so unset values read as unknown.
 */
namespace BRARETEC.Foundation.CloudSynch
{
    public enum CloudCommunicationEventResult
    {
        Unknown,
        Success,
        Failure,
        Information
    }
}
