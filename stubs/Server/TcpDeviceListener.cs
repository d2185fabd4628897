// Part of the device stand-ins (printer, barcode scale): listens on a TCP port of a loopback address and hands each
// connection the POS opens to the device's own receive.
using System.Net;
using System.Net.Sockets;
using System.Text;
using Microsoft.Extensions.Hosting;

namespace StandIn.Server
{
    public abstract class TcpDeviceListener(IPAddress address, int port, string name) : BackgroundService
    {
        protected override async Task ExecuteAsync(CancellationToken stoppingToken)
        {
            var listener = new TcpListener(address, port);
            try
            {
                listener.Start();
            }
            catch (SocketException ex)
            {
                Console.Error.WriteLine($"[{name}] cannot listen on {address}:{port}: {ex.Message}");
                return;
            }
            Console.WriteLine($"{name} stand-in listening on {address}:{port}");
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            using (stoppingToken.Register(listener.Stop))
            {
                while (!stoppingToken.IsCancellationRequested)
                {
                    TcpClient client;
                    try
                    {
                        client = await listener.AcceptTcpClientAsync(stoppingToken);
                    }
                    catch (Exception) when (stoppingToken.IsCancellationRequested)
                    {
                        break;
                    }
                    _ = Task.Run(() => ReceiveAsync(client, stoppingToken), stoppingToken);
                }
            }
        }

        /// <summary>
        /// Reads what the POS sends on one connection (and answers it where the device does).
        /// </summary>
        protected abstract Task ReceiveAsync(TcpClient client, CancellationToken stoppingToken);
    }
}
