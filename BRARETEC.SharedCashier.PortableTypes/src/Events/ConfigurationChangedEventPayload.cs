/*
 * Carries CoreSerial and the ConfigurationParameter value that names what changed.
 */
namespace BRARETEC.SharedCashier.PortableTypes.Events
{
    public class ConfigurationChangedEventPayload
    {
        public int CoreSerial { get; set; }
        public ConfigurationParameter ChangedParameters { get; set; }      
    }
}
