/*
 * Identifies a machine by model, core and jukebox serials, manufacturing date and device id.
 */
using System;

namespace BRARETEC.Foundation.Core
{
    public class MachineIdentification
    {
        public string Model { get; set; }
        public int CoreSerial { get; set; }
        public int JukeboxSerial { get; set; }
        public DateTime ManufacturingDate { get; set; }
        public long DeviceID { get; set; }
    }
}
