/*
 * Wraps one TcpClient to a fixed host and port for blocking exchanges: a plain send, or a send
 * followed by a read of the reply. The connection opens lazily, because Send and SendWaitReply
 * call Connect when no connected client exists. Close drops the client so the next send
 * reconnects. Errors in the send paths are logged and reported as false or null rather than
 * thrown.
 */
using System.Net.Sockets;
using System.Text;
using DALLALIN.RENRIRA.AndroidCommon;

namespace DALLALIN.RENRIRA.AndroidBusiness.Utils
{
    public class TcpSocketAsynchClient
    {
        private int _port;
        private string _host;

        /// <summary>
        /// Null until Connect succeeds; set back to null by a timed-out Connect or by Close.
        /// </summary>
        private TcpClient _client;
        public TcpSocketAsynchClient(string ip, int port)
        {
            _host = ip;
            _port = port;
        }

        public bool Connected
        {
            get
            {
                if (_client != null && _client.Connected)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Polls every 20 ms until connected or until timeOut milliseconds have passed. A timed-out
        /// client is disposed and the field is cleared.
        /// </summary>
        public bool Connect(int timeOut)
        {
            // A live connection is reused; otherwise a new TcpClient replaces the field.
            if (_client != null && _client.Connected)
            {
                return true;
            }
            var cts = new CancellationTokenSource();
            _client = new TcpClient();
            // The connect task is not awaited; the loop below watches Connected instead, and the
            // attempt is cancelled on timeout.
            _client.ConnectAsync(_host, _port, cts.Token);
            DateTime dt = DateTime.Now;//开始时间
            while (true)
            {
                Thread.Sleep(20);
                if (_client.Connected)
                {
                    return true;
                }

                TimeSpan ts = DateTime.Now - dt;
                // Example: timeOut 3000 allows about 150 polls of 20 ms before giving up.
                if (ts.TotalMilliseconds >= timeOut)
                {
                    break;
                }
            }
            cts.Cancel();
            
            _client.Close();
            _client.Dispose();
            _client = null;
            return false;
        }

        public void Close()
        {
            if (_client != null)
            {
                // Shuts down both directions before closing so the peer sees the connection end.
                _client.Client.Shutdown(SocketShutdown.Both);
                _client.Close();
                _client.Dispose();
            }

            _client = null;
        }

        public bool Send(byte[] data, int timeOut = 5000)
        {
            try
            {
                // A connection is attempted before data is checked, so empty data can still open
                // the socket; timeOut serves as both the connect limit and the send limit.
                if (_client == null || !_client.Connected)
                {
                    if (!Connect(timeOut))
                    {
                        throw new Exception($"未能连接地址:{_host},端口:{_port}");
                    }
                }

                if (data.IsNullOrEmpty())
                {
                    return false;
                }
                _client.Client.SendTimeout = timeOut;
                // True only when Socket.Send reports every byte written; a partial send returns
                // false.
                if (_client.Client.Send(data) == data.Length)
                {
                    return true;
                }

                return false;
            }
            catch (Exception ex)
            {
                DALLALIN.RENRIRA.SELVITIA.Common.LogUtil.Error("发送数据错误", ex);
                return false;
            }
        }

        public byte[] SendWaitReply(byte[] data, int timeOut = 5000, int receiveTimeout = 5000)
        {
            try
            {
                if (_client == null || !_client.Connected)
                {
                    if (!Connect(timeOut))
                    {
                        throw new Exception($"未能连接地址:{_host},端口:{_port}");
                    }
                }

                if (data.IsNullOrEmpty())
                {
                    return null;
                }
                _client.Client.SendTimeout = timeOut;
                if (_client.Client.Send(data) == data.Length)
                {
                    List<byte> lstReceived = null;
                    // Reads in 1024-byte chunks. A full chunk means more may follow, so the loop
                    // waits 10 ms and reads again, while a shorter chunk ends the reply. Example:
                    // 2500 bytes arriving together are read as 1024, 1024 and 452, and all 2500
                    // are returned.
                    int bufrferSize = 1024;
                    while (_client.Connected)
                    {
                       
                        byte[] buffer = new byte[bufrferSize];
                        _client.Client.ReceiveTimeout = receiveTimeout;
                        // Blocks for up to receiveTimeout; a timeout before any data throws and ends
                        // in the catch with null.
                        int count;
                        // A timeout after some data has arrived ends the read and keeps what was
                        // collected. For example, a reply of exactly 1024 bytes fills one chunk,
                        // then the next read waits up to receiveTimeout and stops here.
                        try
                        {
                            count = _client.Client.Receive(buffer, SocketFlags.None);
                        }
                        catch (SocketException se) when (se.SocketErrorCode == SocketError.TimedOut && lstReceived != null)
                        {
                            break;
                        }
                        if (count > 0)
                        {
                            if (lstReceived == null)
                            {
                                lstReceived = new List<byte>();
                            }
                            for (int i = 0; i < count; i++)
                            {
                                lstReceived.Add(buffer[i]);
                            }
                          
                            if (count >= bufrferSize)
                            {
                                Thread.Sleep(10);
                                continue;
                            }
                        }
                        // With data already collected, both a short chunk and a zero-byte read end
                        // the loop here.
                        if (lstReceived.Count==0)
                        {
                            Thread.Sleep(10);
                            continue;
                        }
                        break;
                    }

                   
                    // Null when the loop never ran because the client was no longer connected.
                    return lstReceived?.ToArray();
                }

                // Null as well when the request was only partly sent.
                return null;
            }
            catch (Exception exx)
            {
                DALLALIN.RENRIRA.SELVITIA.Common.LogUtil.Error("发送数据错误", exx);
                return null;
            }
        }

        public bool Send(string data, Encoding encoding, int timeOut = 5000)
        {
            // Encodes with the caller's encoding and sends through the byte overload, so its
            // connect and timeout rules apply.
            byte[] orderdBytes = encoding.GetBytes(data);
            return Send(orderdBytes, timeOut);
        }
    }
}
