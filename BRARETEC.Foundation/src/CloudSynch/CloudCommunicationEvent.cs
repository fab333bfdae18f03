/*
 * Classifies cloud activities: statistics upload, media download, package export, synchronization,
 * rights activation, and software update.
 */
namespace BRARETEC.Foundation.CloudSynch
{
    public enum CloudCommunicationEvent
    {
        StatisticsUploading,
        MediaDownloading,
        PackageExporting,
        CloudSynch,
        ContentRightsActivation,
        SoftwareUpdate
    }
}
