/*
 * Reports a media service activation result as a numeric code: zero for success and 6200 to 6213
 * for each rejection reason. Every value is explicit, so codes stay fixed as numbers regardless of
 * declaration order.
 */
namespace BRARETEC.Foundation.ContentRights
{
    public enum MediaServiceActivationResult
    {
        Succeeded = 0,
        InvalidGenerationDate = 6200,
        InvalidSoftwareVersion = 6201,
        InvalidService = 6202,
        InvalidSerial = 6203,
        ServiceKeyWasTampered = 6204,
        OutOfRangeExpirationDate = 6205,
        DataCorrupt = 6206,
        UnknownServiceTtype = 6207,
        InvalidCRC = 6208,
        HaspMustBeMigrated = 6209,
        HaspAlreadyMigrated = 6210,
        IocbAlreadyMigrated = 6211,
        InvalidContentKeyFormat = 6212,
        InvalidKeySerial = 6213,
    }
}
