using UnityEngine;
using System;
using System.Net;
using System.Net.Sockets;


public class SeverTimeCheck : MonoBehaviour
{
    public string ntpServer = "time.windows.com";

    public SeverTimeCheck()
    {

    }

    public DateTime GetNetworkTime()
    {
        // NTP message size - 48 bytes (RFC 2030)
        var ntpData = new byte[48];

        //Setting the Leap Indicator, Version Number and Mode values
        ntpData[0] = 0x1B; //LI = 0 (no warning), VN = 3 (IPv4 only), Mode = 3 (Client Mode)
        var addresses = Dns.GetHostEntry(ntpServer).AddressList;                                //NTP uses UDP
        var ipEndPoint = new IPEndPoint(addresses[0], 123);

        // Blocking call on the caller's thread. DNS failure, a timeout or an empty address list
        // throws to the caller.
        using var socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);

        socket.Connect(ipEndPoint);

        //Stops code hang if NTP is blocked
        socket.ReceiveTimeout = 3000;
        socket.Send(ntpData);
        socket.Receive(ntpData);
        socket.Close();

        //Offset to get to the "Transmit Timestamp" field (time at which the reply 
        //departed the server for the client, in 64-bit timestamp format."
        const byte serverReplyTime = 40;

        //Get the seconds part
        ulong intPart = BitConverter.ToUInt32(ntpData, serverReplyTime);

        //Get the seconds fraction
        ulong fractPart = BitConverter.ToUInt32(ntpData, serverReplyTime + 4);

        //Convert From big-endian to little-endian
        intPart = SwapEndianness(intPart);
        fractPart = SwapEndianness(fractPart);

        // The fraction is in units of 1/2^32 seconds, so 0x80000000 adds 500 ms.
        var milliseconds = (intPart * 1000ul) + ((fractPart * 1000ul) / 0x100000000ul);

        //**UTC** time
        var networkDateTime = (new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc)).AddMilliseconds((long)milliseconds);

        return networkDateTime;
    }

    private uint SwapEndianness(ulong x)
    {
        return (uint)(((x & 0x000000ff) << 24) +
                  ((x & 0x0000ff00) << 8) +
                  ((x & 0x00ff0000) >> 8) +
                  ((x & 0xff000000) >> 24));
    }
}
