// Stand-in for a network barcode (label) scale (a device, not rebuilt): listens on a TCP port of a loopback
// address, as the POS BarcodeScaleBusiness reaches a scale (DahuaTMBarcodeScale: one PLU record per send, in
// GB2312, ended by CR LF 0x03, each answered before the next is sent). It answers each record and keeps it:
// the record text, and its fields read back (PLU, code, price, weighed, shelf days, name), appended to
// <data>/scale/records.txt and kept in memory (GET /admin/scale answers them).
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;

namespace StandIn.Server
{
    public class ScaleListener(IPAddress address, int port, string dataDir) : TcpDeviceListener(address, port, "barcode scale")
    {
        /// <summary>
        /// The scale port the POS uses when a scale has none (BarcodeScaleBusiness).
        /// </summary>
        public const int DefaultPort = 4100;

        /// <summary>
        /// Every record received, oldest first: the record and its fields.
        /// </summary>
        public List<string> Records { get; } = [];

        /// <summary>
        /// Reads records up to each 0x03, keeps each and answers it, until the POS closes the connection.
        /// </summary>
        protected override async Task ReceiveAsync(TcpClient client, CancellationToken stoppingToken)
        {
            using (client)
            {
                var stream = client.GetStream();
                var record = new List<byte>();
                var buffer = new byte[1024];
                int count;
                try
                {
                    while ((count = await stream.ReadAsync(buffer, stoppingToken)) > 0)
                    {
                        for (var i = 0; i < count; i++)
                        {
                            if (buffer[i] != 0x03)
                            {
                                record.Add(buffer[i]);
                                continue;
                            }
                            await KeepAsync(Encoding.GetEncoding("GB2312").GetString(record.ToArray()).TrimEnd('\r', '\n'));
                            record.Clear();
                            await stream.WriteAsync(Encoding.ASCII.GetBytes("0\r\n"), stoppingToken);
                        }
                    }
                }
                catch (IOException)
                {
                }
            }
        }

        private async Task KeepAsync(string record)
        {
            var line = $"{record}\t{Read(record)}";
            lock (Records)
            {
                Records.Add(line);
            }
            var dir = Directory.CreateDirectory(Path.Combine(dataDir, "scale")).FullName;
            await File.AppendAllTextAsync(Path.Combine(dir, "records.txt"), line + Environment.NewLine);
        }

        /// <summary>
        /// The fields of a PLU record (!0V pppp A ccccccc $$$$$$ w 000000 ddd ss ... B name 00C00D00E; a code longer
        /// than 7 digits is sent whole), the name's four-digit area codes turned back into GB2312 characters.
        /// </summary>
        public static string Read(string record)
        {
            var match = Regex.Match(record, @"^!0V(\d{4})A(\d{7,}?)(\d{6})(\d)000000(\d{3})\d*B(.*)00C00D00E$");
            if (!match.Success)
            {
                return "";
            }
            var codes = match.Groups[6].Value;
            var name = new StringBuilder();
            for (var i = 0; i + 4 <= codes.Length && codes.Substring(i, 4).All(char.IsAsciiDigit); i += 4)
            {
                var area = new[] { (byte)(int.Parse(codes.Substring(i, 2)) + 0xA0), (byte)(int.Parse(codes.Substring(i + 2, 2)) + 0xA0) };
                name.Append(Encoding.GetEncoding("GB2312").GetString(area));
            }
            return $"PLU {match.Groups[1].Value} 条码 {match.Groups[2].Value.TrimStart('0')} 单价 {int.Parse(match.Groups[3].Value) / 100m:0.00}"
                + $" {(match.Groups[4].Value == "0" ? "称重" : "计件")} 保质期 {int.Parse(match.Groups[5].Value)}天 品名 {name}";
        }
    }
}
