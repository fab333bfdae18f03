/*
 * Names sections of PC hardware information: general, processors, motherboard, RAM, storage, and
 * video.
 */
namespace BRARETEC.Foundation.Core
{
    public enum PCCore
    {
        GeneralInformation,
        Processors,
        MotherBoard,
        RAM,
        StorageDevices,
        VideoDevices
    }
}
