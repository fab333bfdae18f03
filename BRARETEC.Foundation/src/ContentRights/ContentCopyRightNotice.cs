/*
 * Pairs a text description with raw hologram bytes.
 */
namespace BRARETEC.Foundation.ContentRights
{
    public class ContentCopyRightNotice
    {
        public string Description { get; set; }
        public byte[] Hologram { get; set; }
    }
}
