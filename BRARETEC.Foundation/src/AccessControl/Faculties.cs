/*
 * Defines fixed GUID identifiers, one for each named permission area. They are static readonly
 * fields because a Guid cannot be a const, so each one is set once when the type is first used.
 * Most of them fall under the shared-cashier group.
 */
using System;

namespace BRARETEC.Foundation.AccessControl
{
    public static class Faculties
    {
        /// <summary>
        /// Guid equality compares values, so a Guid parsed elsewhere from the same text equals this
        /// field even though it is a separate instance.
        /// </summary>
        public static readonly Guid SharedCashier = new Guid("{1C3B8549-35C6-4408-82D4-256171B5D5C5}");
        public static readonly Guid SharedCashierAccountsManagement = new Guid("{A8A8524B-6BC0-4DC0-B4E4-359EFFC250ED}");
        public static readonly Guid SharedCashierAccountsMonitoringManagement  = new Guid("{90DEEDAF-1541-4822-AE4D-F3FAD0991904}");
        public static readonly Guid SharedCashierAccountsReports = new Guid("{31CB094B-5B8A-4640-9419-5EE269BFC380}");
        public static readonly Guid SharedCashierAccountsReportsByCashier = new Guid("{5E684F91-9A37-424F-A8A7-903331ECEC70}");
        public static readonly Guid SharedCashierAccountsReportsBySalesAgent = new Guid("{7182E330-BE0A-4DA3-8A65-8C48A20892DE}");
        public static readonly Guid SharedCashierAccountConsumptionDetails = new Guid("{6263D187-F781-494F-9A7F-A9E1470C1227}");
        public static readonly Guid SharedCashierRemoteControl = new Guid("{F8289AC2-77D1-4B50-B5C6-FE0362F5EB2C}");
        public static readonly Guid SharedCashierSettingsManagement = new Guid("{7751D3C5-74A9-499A-8C51-964FEA22393F}");

        public static readonly Guid AudioSettings = new Guid("{3DF603BD-84A3-4384-AE14-CC943C85D429}");
    }
}
