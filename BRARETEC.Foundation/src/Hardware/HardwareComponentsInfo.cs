/*
 * Gathers a hardware and software inventory: name-value lists for CPUs, motherboard, memory and
 * software, plus logical drives and devices.
 */
using System;
using System.Collections.Generic;

namespace BRARETEC.Foundation.Hardware
{
    /// <summary>
    /// Each entry in the CPU, motherboard, memory and software lists is one string name-value pair.
    /// </summary>
    public class HardwareComponentInfo
    {
        public string Name { get; set; }
        public string Value { get; set; }
    }

    public class HardwareComponentsInfo
    {
        public IEnumerable<HardwareComponentInfo> CPUs { get; set; }
        public IEnumerable<HardwareComponentInfo> Motherboard { get; set; }
        public IEnumerable<HardwareComponentInfo> Memory { get; set; }
        public IEnumerable<HardwareComponentInfo> Software { get; set; }
        public IEnumerable<LogicalDrive> LogicalDrives { get; set; }
        public IEnumerable<DeviceInfo> Devices { get; set; }
    }
}
