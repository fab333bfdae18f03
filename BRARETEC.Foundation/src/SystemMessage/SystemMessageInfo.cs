namespace BRARETEC.Foundation.SystemMessage
{
    /// <summary>
    /// A system message held by the jukebox, as a banner shows it. A new instance is the empty
    /// message.
    /// </summary>
    public class SystemMessageInfo
    {
        public SystemMessageType Type { get; set; }
        public SystemMessageCategory Category { get; set; }
        public SystemMessageDescription Description { get; set; }
        public string Message { get; set; }
    }
}
