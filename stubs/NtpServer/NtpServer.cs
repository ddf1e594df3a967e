// Stands in for the public NTP time server SeverTimeCheck asks: answers NTP requests on this machine (127.0.0.1) with the current time.
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;

public sealed class NtpServer : IDisposable
{
    readonly UdpClient udp;

    public NtpServer(int port = 123)
    {
        udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, port));
        Task.Run(Serve);
    }

    async Task Serve()
    {
        try
        {
            while (true)
            {
                UdpReceiveResult request = await udp.ReceiveAsync();
                if (request.Buffer.Length < 48) continue;
                var reply = new byte[48];
                reply[0] = 0x1C; // LI 0, version 3, mode 4 (server)
                reply[1] = 1; // stratum 1
                Array.Copy(request.Buffer, 40, reply, 24, 8); // originate: the client's transmit time
                TimeSpan now = DateTime.UtcNow - new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc);
                ulong seconds = (ulong)now.Ticks / TimeSpan.TicksPerSecond;
                ulong fraction = ((ulong)now.Ticks % TimeSpan.TicksPerSecond << 32) / TimeSpan.TicksPerSecond;
                for (int at = 32; at < 48; at += 8) // receive and transmit times, big-endian
                    for (int i = 0; i < 4; i++)
                    {
                        reply[at + i] = (byte)(seconds >> 24 - 8 * i);
                        reply[at + 4 + i] = (byte)(fraction >> 24 - 8 * i);
                    }
                await udp.SendAsync(reply, reply.Length, request.RemoteEndPoint);
            }
        }
        catch (ObjectDisposedException) { }
        catch (SocketException) { }
    }

    public void Dispose() { udp.Dispose(); }
}
