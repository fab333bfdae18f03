namespace BRARETEC.Foundation.Player
{
    /// <summary>
    /// Each speaker output has its own bit, from 0x1 to 0x20000, eighteen in all, so a set of
    /// outputs is an OR of bits. For example, front left plus front right is 0x3, and adding low
    /// frequency gives 0xB.
    /// </summary>
    public enum AudioMixerOutputs : int
    {
        None = 0x0,
        FrontLeft = 0x1,
        FrontRight = 0x2,
        FrontCenter = 0x4,
        LowFrequency = 0x8,
        BackLeft = 0x10,
        BackRight = 0x20,
        FrontLeftofCenter = 0x40,
        FrontRightofCenter = 0x80,
        BackCenter = 0x100,
        SideLeft = 0x200,
        SideRight = 0x400,
        TopCenter = 0x800,
        TopFrontLeft = 0x1000,
        TopFrontCenter = 0x2000,
        TopFrontRight = 0x4000,
        TopBackLeft = 0x8000,
        TopBackCenter = 0x10000,
        TopBackRight = 0x20000
    }
}
