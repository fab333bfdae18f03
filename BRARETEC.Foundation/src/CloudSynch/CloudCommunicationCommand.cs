/*
 * Names commands exchanged with cloud services, covering media, activation codes, uploads and
 * software update steps. Unknown is zero, so an unset value reads as Unknown.
 */
namespace BRARETEC.Foundation.CloudSynch
{
    public enum CloudCommunicationCommand
    {
        Unknown,
        MediaDownloaded,
        MediaImported,
        VerifyActivationCode,
        EventsUploaded,
        ConfigurationUploaded,
        RemainingUnitsUploaded,
        CheckUpdateAvailable,
        SoftwareUpdateDownloaded,
        ValidateSoftwareUpdate,
        InstallSoftwareUpdate,
        DownloadSoftwareUpdateProgress
    }
}
