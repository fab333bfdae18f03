/*
 * Gives core-services version check codes. VersionOK is 6120, between the other two values.
 */
namespace BRARETEC.Foundation.Core
{
    public enum CoreServicesSoftwareVersion
    {
        NeedsMigrate = 6119,
        VersionInvalid = 6121,
        VersionOK = 6120
    }
}
