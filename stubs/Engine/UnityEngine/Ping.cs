// Stand-in of the Unity engine: Ping, timed as a TCP connect (port 80); loopback answers in 0 ms.
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;

namespace UnityEngine
{
    public sealed class Ping
    {
        public Ping(string address)
        {
            ip = address;
            IPAddress parsed;
            if (IPAddress.TryParse(address, out parsed) && IPAddress.IsLoopback(parsed))
                time = 0;
            else
            {
                Stopwatch watch = Stopwatch.StartNew();
                try
                {
                    using (var client = new TcpClient())
                        time = client.ConnectAsync(address, 80).Wait(1000) ? (int)watch.ElapsedMilliseconds : -1;
                }
                catch (System.Exception)
                {
                    time = -1;
                }
            }
            isDone = true;
        }

        public string ip { get; private set; }

        public bool isDone { get; private set; }

        /// <summary>Milliseconds, or -1 when the address was not reached.</summary>
        public int time { get; private set; }
    }
}
