/*
 * Groups a device class and description with a list of item strings.
 */
using System.Collections.Generic;

namespace BRARETEC.Foundation.Hardware
{
    public class DeviceInfo
    {
        /// <summary>
        /// Items starts as an empty list, never null.
        /// </summary>
        public DeviceInfo()
        {
            Items = new List<string>();
        }

        public string Class { get; set; }
        public string Description { get; set; }
        public IEnumerable<string> Items { get; set; }
    }
}
