/*
 * Describes a logical drive's name, type and space figures. The class does not check that used
 * plus free equals capacity.
 */
namespace BRARETEC.Foundation.Hardware
{
    public class LogicalDrive
    {
        public string Name { get; set; }
        public long Capacity { get; set; }
        public long UsedSpace { get; set; }
        public long FreeSpace { get; set; }
        public string DriveType { get; set; }
    }
}
