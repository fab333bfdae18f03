/*
 * Commercial-package rights that add a credits balance.
 */
namespace BRARETEC.Foundation.ContentRights
{
    public class CommercialPackageCreditContentRightsServiceInfo : CommercialPackageContentRightsServiceBaseInfo
    {
        public int CreditsBalance { get; set; }
    }
}
