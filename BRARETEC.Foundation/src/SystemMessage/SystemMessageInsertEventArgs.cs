namespace BRARETEC.Foundation.SystemMessage
{
    /// <summary>
    /// Sent by the jukebox when a system message is added or removed.
    /// </summary>
    public class SystemMessageInsertEventArgs
    {
        public SystemMessageFunction MessageFunction { get; set; }
        public SystemMessageType MessageType { get; set; }
        public SystemMessageCategory MessageCategory { get; set; }
        public SystemMessageDescription MessageDescription { get; set; }
        public string Message { get; set; }
    }
}
