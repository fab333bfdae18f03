/*
 * Plain data holding a device name, a core serial and a validity flag.
 */
namespace BRARETEC.Mobile.POS.Core
{
    public class MachineIdentityTokenInfo
    {
        public string NameDevice { get; set; }
        public int CoreSerial { get; set; }
        public bool IsValid { get; set; }
    }
}
