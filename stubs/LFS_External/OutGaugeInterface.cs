// Stand-in for the outside library LFS_External, which no package registry serves: receives the
// simulator's OutGauge packets over UDP.
namespace LFS_External.OutGauge {
    using System;
    using System.Net;
    using System.Net.Sockets;
    using System.Text;
    using System.Threading;
    using LFS_External.Packets;

    /// <summary>
    /// Listens on a UDP port and raises OutGauge_Received, on a background thread, for each packet.
    /// </summary>
    public class OutGaugeInterface {
        public delegate void OutGauge_EventHandler(OutGaugePack og);

        public event OutGauge_EventHandler OutGauge_Received;

        // An OutGauge packet is 92 bytes, or 96 with the optional ID; shorter datagrams are dropped.
        const int PacketSize = 92;

        UdpClient client;

        /// <summary>
        /// Binds the port at once, so a port in use throws here.
        /// </summary>
        public OutGaugeInterface(int port) {
            client = new UdpClient(new IPEndPoint(IPAddress.Any, port));
        }

        /// <summary>
        /// Starts receiving on a background thread.
        /// </summary>
        public void Listen() {
            Thread thread = new Thread(Receive);
            thread.IsBackground = true;
            thread.Start();
        }

        /// <summary>
        /// Frees the port; the receive thread ends by itself and is not waited for.
        /// </summary>
        public void Close() {
            client.Close();
        }

        private void Receive() {
            IPEndPoint sender = new IPEndPoint(IPAddress.Any, 0);
            while (true) {
                byte[] data;
                try {
                    data = client.Receive(ref sender);
                }
                catch (ObjectDisposedException) {
                    return;
                }
                catch (SocketException) {
                    return;
                }

                if (data.Length < PacketSize)
                    continue;

                OutGauge_EventHandler handler = OutGauge_Received;
                if (handler != null)
                    handler(Parse(data));
            }
        }

        // Little-endian layout: char[4] Car at offset 4 (NUL-padded), float Speed at offset 12.
        private static OutGaugePack Parse(byte[] data) {
            OutGaugePack og = new OutGaugePack();
            og.Car = Encoding.ASCII.GetString(data, 4, 4).TrimEnd('\0');
            og.Speed = BitConverter.ToSingle(data, 12);
            return og;
        }
    }
}
