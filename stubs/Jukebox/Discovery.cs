// Stands in for a jukebox machine (not the real one): UDP discovery. Every "HELLO FROM MOBILE DEVICE"
// on port 9050 is answered to the sender's address, port 9051, with a machine identity token (Base64 of
// 96 bytes, the layout the app's MachineIdentityToken.UnPackToken reads); the confirmation the app sends
// back is counted. One socket on the machine's own address (unicast, and the source of every reply) and
// one shared socket on the loopback broadcast address, so instances on 127.0.0.1 and 127.0.0.2 all hear
// a broadcast to 127.255.255.255.
using System.Buffers.Binary;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;

namespace JukeboxStandIn;

public sealed class Discovery : IDisposable
{
    public const int Port = 9050, ReplyPort = 9051;
    static readonly byte[] Hello = Encoding.UTF8.GetBytes("HELLO FROM MOBILE DEVICE");
    static readonly IPAddress LoopbackBroadcast = IPAddress.Parse("127.255.255.255");
    readonly Machine m;
    readonly Socket own, broadcast;
    readonly CancellationTokenSource stop = new();

    public Discovery(Machine machine, IPAddress address)
    {
        m = machine;
        own = Open(address, false);
        try { broadcast = Open(LoopbackBroadcast, true); }
        catch { own.Dispose(); throw; }
        _ = Receive(own);
        _ = Receive(broadcast);
    }

    static Socket Open(IPAddress address, bool shared)
    {
        var s = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
        if (shared) s.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
        s.Bind(new IPEndPoint(address, Port));
        return s;
    }

    async Task Receive(Socket s)
    {
        var buffer = new byte[2048];
        while (!stop.IsCancellationRequested)
        {
            try
            {
                var r = await s.ReceiveFromAsync(buffer, SocketFlags.None, new IPEndPoint(IPAddress.Any, 0), stop.Token);
                var from = ((IPEndPoint)r.RemoteEndPoint).Address;
                var data = buffer.AsSpan(0, r.ReceivedBytes);
                if (!IPAddress.IsLoopback(from)) continue;
                if (data.SequenceEqual(Hello))
                {
                    string token;
                    lock (m.Gate) { token = Pack(m.D.MachineName, m.D.CoreSerial); m.HellosAnswered++; }
                    await own.SendToAsync(Encoding.ASCII.GetBytes(token), SocketFlags.None, new IPEndPoint(from, ReplyPort));
                }
                else if (IsOwnToken(Encoding.UTF8.GetString(data)))
                {
                    lock (m.Gate) m.Confirmations++;
                }
            }
            catch (OperationCanceledException) { break; }
            catch (ObjectDisposedException) { break; }
            catch (SocketException) { }
        }
    }

    /// <summary>
    /// 96 bytes: MD5 of (16 zero bytes + bytes 16..95) at 0..15, core serial (Int32, little-endian) at 16,
    /// random salt at 20..27, the name's UTF-8 length (0..16) at 28, the name at 29, random salt after it.
    /// </summary>
    public static string Pack(string name, int coreSerial)
    {
        var t = RandomNumberGenerator.GetBytes(96);
        var nameBytes = Encoding.UTF8.GetBytes(name ?? "");
        int n = nameBytes.Length;
        while (n > 16 || (n < nameBytes.Length && (nameBytes[n] & 0xC0) == 0x80)) n--;
        BinaryPrimitives.WriteInt32LittleEndian(t.AsSpan(16, 4), coreSerial);
        t[28] = (byte)n;
        Array.Copy(nameBytes, 0, t, 29, n);
        Hash(t).CopyTo(t, 0);
        return Convert.ToBase64String(t);
    }

    static byte[] Hash(byte[] token)
    {
        var salted = new byte[96];
        Array.Copy(token, 16, salted, 16, 80);
        return MD5.HashData(salted);
    }

    bool IsOwnToken(string text)
    {
        try
        {
            var t = Convert.FromBase64String(text.Trim());
            return t.Length == 96 && Hash(t).AsSpan().SequenceEqual(t.AsSpan(0, 16)) && BinaryPrimitives.ReadInt32LittleEndian(t.AsSpan(16)) == m.D.CoreSerial;
        }
        catch (FormatException) { return false; }
    }

    public void Dispose()
    {
        stop.Cancel();
        own.Dispose();
        broadcast.Dispose();
    }
}
