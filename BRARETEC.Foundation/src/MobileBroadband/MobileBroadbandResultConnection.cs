namespace BRARETEC.Foundation.MobileBroadband
{
    /// <summary>
    /// Results of a broadband connection request, from None to Disconnecting. Inserting a member
    /// would shift the recorded numbers.
    /// </summary>
    public enum MobileBroadbandResultConnection
    {
        None,//0
        Connecting,//1
        InvalidSim,//2
        AlreadyConnection,//3
        ProfileNotExists,//4
        NotExistsBroadband,//5
        NotConnected,//6
        Disconnecting//7
    }
}
