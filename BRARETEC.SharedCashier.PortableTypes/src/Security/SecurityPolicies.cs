/*
 * Bit flags for user permissions that can be combined into a single value.
 */
using System;

namespace BRARETEC.SharedCashier.PortableTypes.Security
{
    [Flags]
    public enum SecurityPolicies
    {
        None = 0x0,
        AccountsManagement = 0x1,
        AcccountsMonitoringManagement = 0x02,
        AccountsReports = 0x4,
        SettingsManagement = 0x8,
        RemoteControl = 0x10,
        AccountsReportsByCashier = 0x20,
        AccountsReportsBySalesAgent = 0x40,
        AccountConsumptionDetails = 0x80,
        SharedCashier = 0x100,
        /// <summary>
        /// The OR of all nine single-bit policies above: 0x1 through 0x100 add up to 0x1FF.
        /// </summary>
        ACCESS_ALL = 0x1FF
    }
}
