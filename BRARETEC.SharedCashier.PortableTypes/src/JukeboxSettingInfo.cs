/*
 * Holds a single jukebox volume setting as a double.
 */
namespace BRARETEC.SharedCashier.PortableTypes
{
    public class JukeboxSettingInfo
    {
        public double Volume { get; set; }
    }
}
