/*
 * Keeps one TCP connection to the controller at a time. DeviceOpen connects within a time limit
 * and sets the send and receive timeouts. DeviceQuery writes an ASCII command and gathers bytes
 * until the terminator appears. DeviceClose drops both the client and the stream. DeviceQuery
 * needs a successful DeviceOpen first, and the stream field is what tells it so.
 */
using System;
using System.IO;
using System.Net.Sockets;
using System.Text;

namespace Pelrevan.Communication.TCPIP
{
    /// <summary>
    /// Text exchange with the controller over TCP. Every reply ends with the terminator
    /// "EndOfAPI", which DeviceQuery takes off. Methods return 0 on success and -1 on failure.
    /// </summary>
    public class TCPIPSocket
    {
        private const string END_OF_API = "EndOfAPI";
        private TcpClient m_client = null;
        private NetworkStream m_stream = null;

        public int DeviceOpen(string address, int port, int timeout)
        {
            // Closing first means reopening never leaves an earlier connection behind.
            DeviceClose();
            try
            {
                m_client = new TcpClient();
                IAsyncResult connection = m_client.BeginConnect(address, port, null, null);
                // WaitOne gives false when the connection is not made within timeout milliseconds,
                // and the half-made client is then closed.
                if (!connection.AsyncWaitHandle.WaitOne(timeout))
                {
                    DeviceClose();
                    return -1;
                }
                m_client.EndConnect(connection);
                m_stream = m_client.GetStream();
                // The connect limit also becomes the send and receive timeout, and DeviceTimeout's
                // 0 is the result.
                return DeviceTimeout(timeout, timeout);
            }
            catch (Exception)
            {
                DeviceClose();
                return -1;
            }
        }

        public int DeviceClose()
        {
            if (m_client != null)
                m_client.Close();
            // Nulling both fields makes a later DeviceQuery answer "Socket not opened" and
            // DeviceTimeout return -1.
            m_client = null;
            m_stream = null;
            return 0;
        }

        public int DeviceTimeout(int sendingTimeout, int readingTimeout)
        {
            if (m_client == null)
                return -1;
            m_client.SendTimeout = sendingTimeout;
            m_client.ReceiveTimeout = readingTimeout;
            return 0;
        }

        /// <summary>
        /// Sends the command and reads up to the terminator. On success the reply is the text
        /// before "EndOfAPI", so "0,EndOfAPI" gives "0,". On failure the reply is the error text.
        /// </summary>
        public int DeviceQuery(string command, out string reply)
        {
            if (m_stream == null)
            {
                reply = "Socket not opened";
                return -1;
            }
            try
            {
                byte[] sent = Encoding.ASCII.GetBytes(command);
                m_stream.Write(sent, 0, sent.Length);

                StringBuilder received = new StringBuilder();
                byte[] buffer = new byte[1024];
                int end;
                // All received text is searched again after each read, so a terminator split
                // across reads, such as "0,EndOf" then "API", is still found.
                while ((end = received.ToString().IndexOf(END_OF_API, StringComparison.Ordinal)) < 0)
                {
                    int count = m_stream.Read(buffer, 0, buffer.Length);
                    // Read gives 0 only when the controller has closed its side.
                    if (count == 0)
                    {
                        reply = "Connection closed by the controller";
                        return -1;
                    }
                    received.Append(Encoding.ASCII.GetString(buffer, 0, count));
                }
                // Any text after the terminator in the same read is dropped.
                reply = received.ToString(0, end);
                return 0;
            }
            catch (Exception ex) when (ex is IOException || ex is SocketException || ex is ObjectDisposedException)
            {
                // A receive timeout arrives here as an IOException, so the call returns -1 instead
                // of blocking.
                reply = ex.Message;
                return -1;
            }
        }
    }
}
