// Stand-in for a network receipt printer (a device, not rebuilt): listens on TCP port 9100 of a loopback address,
// as the POS NetPrinter reaches a printer, and keeps each print job it receives: the raw bytes (<n>.bin) and
// their text (<n>.txt, GBK, ESC/POS commands left out) under <data>/printer/, and the texts in memory
// (GET /admin/printer answers them).
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace StandIn.Server
{
    public class PrinterListener(IPAddress address, string dataDir) : TcpDeviceListener(address, Port, "printer")
    {
        /// <summary>
        /// The port the POS sends raw print data to (PrinterFactory.GetNetPrinter).
        /// </summary>
        public const int Port = 9100;

        /// <summary>
        /// The text of every job received, oldest first.
        /// </summary>
        public List<string> Jobs { get; } = [];

        protected override async Task ReceiveAsync(TcpClient client, CancellationToken stoppingToken)
        {
            using (client)
            {
                using var bytes = new MemoryStream();
                await client.GetStream().CopyToAsync(bytes);
                if (bytes.Length == 0)
                {
                    return;
                }
                var text = ToText(bytes.ToArray());
                string name;
                lock (Jobs)
                {
                    Jobs.Add(text);
                    name = $"{DateTime.Now:yyyyMMdd-HHmmss}-{Jobs.Count}";
                }
                var dir = Directory.CreateDirectory(Path.Combine(dataDir, "printer")).FullName;
                await File.WriteAllBytesAsync(Path.Combine(dir, name + ".bin"), bytes.ToArray());
                await File.WriteAllTextAsync(Path.Combine(dir, name + ".txt"), text);
            }
        }

        /// <summary>
        /// The printed text: GBK, with the ESC/GS/FS commands (and their parameter bytes) left out.
        /// </summary>
        public static string ToText(byte[] data)
        {
            var text = new List<byte>();
            for (var i = 0; i < data.Length; i++)
            {
                var b = data[i];
                if ((b == 0x1B || b == 0x1D || b == 0x1C) && i + 1 < data.Length)
                {
                    var command = (char)data[i + 1];
                    // ESC @, FS & and FS . have no parameter; ESC p m t1 t2 three; ESC B n t two; GS V m one, and one more for m 65/66; the rest (FS ! n too) one.
                    var parameters = b == 0x1C && command is '&' or '.' ? 0 : command switch { '@' => 0, 'p' => 3, 'B' => 2, _ => 1 };
                    if (b == 0x1D && command == 'V' && i + 2 < data.Length && data[i + 2] >= 65)
                    {
                        parameters = 2;
                    }
                    i += 1 + parameters;
                }
                else if (b >= 0x20 || b == '\n')
                {
                    text.Add(b);
                }
            }
            return Encoding.GetEncoding("GBK").GetString(text.ToArray());
        }
    }
}
