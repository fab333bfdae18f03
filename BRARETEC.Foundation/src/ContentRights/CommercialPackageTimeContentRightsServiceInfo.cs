/*
 * Commercial-package rights with no fields beyond the shared base.
 */
namespace BRARETEC.Foundation.ContentRights
{
    public class CommercialPackageTimeContentRightsServiceInfo : CommercialPackageContentRightsServiceBaseInfo
    {
    }
}
