/*
 * Builds zip archives with SharpZipLib at compression level 6 and clears old files out of the
 * archive folder. One overload writes a new file in the app-data "zips" folder from a list of
 * files; the other returns an in-memory byte array built from one file. Each input file is read
 * fully into memory and added as an entry named after the file, stamped with the current time, its
 * size and a CRC32. Failures are logged and returned as a false flag with the error message, or as
 * null, instead of being thrown. DeleteFiles removes archives older than an age limit and any file
 * whose name starts with ___bak.
 */
using FileInfo = System.IO.FileInfo;

namespace DALLALIN.RENRIRA.SELVITIA.Common;

public class ZipUtil
{
    private static readonly string _zipDir;

    /// <summary>
    /// The static constructor creates the zips folder before any member of the class is used, so
    /// GetZipFullName points into a folder that existed at startup.
    /// </summary>
    static ZipUtil()
    {
        _zipDir = Path.Combine(Microsoft.Maui.Storage.FileSystem.AppDataDirectory, "zips");
        if (!Directory.Exists(_zipDir))
        {
            Directory.CreateDirectory(_zipDir);
        }
    }

    /// <summary>
    /// 生成压缩文件
    /// </summary>
    /// <param name="files"></param>
    /// <returns></returns>
    public static async Task<(bool, string, string)> CompressFile(List<FileInfo> files)
    {
        string msg = string.Empty;
        string zipFileName = string.Empty;
        try
        {

            //1.创建一个压缩文件，传入路径，如果路径不存在，那么创建压缩文件时会抛出异常，？文件写入流
            zipFileName = GetZipFullName();
            // File.Create overwrites a file of the same name; clashes are avoided because
            // GetZipFullName adds a fresh GUID to each name.
            using (var stream = File.Create(zipFileName))
            {
                //2.创建一个新的zip文件，加入第一个参数是压缩包，形式也是一个流FileStream，这里用using扩住
                using (var zipStream = new ICSharpCode.SharpZipLib.Zip.ZipOutputStream(stream))
                {
                    //3.设置压缩级别 压缩级别越大，对压缩库的质量要求越高
                    zipStream.SetLevel(6);

                    //创建一个crc变量（校验变量） 作用：用来计算我们这个源文件的crc的值，以便在解压的时候，重新计算crc的值，通过我们的分别计算出来的crc是否一致，
                    //一致的话表明文件没有在传输过程中损坏，反之亦然，文件流格式，
                    //当然除了用crc变量，还可以通过MD5加密，检验是否一致
                    var crc = new ICSharpCode.SharpZipLib.Checksum.Crc32();
                    for (int i = 0; i < files.Count; i++)
                    {
                        var file = files[i];
                        // Missing files are skipped without notice, so the archive can hold fewer
                        // entries than the list, or none at all.
                        if (file.Exists)
                        {
                            using (var fs = file.OpenRead())
                            {
                                // The whole file is buffered, so memory use grows with the size of
                                // the largest input file.
                                byte[] buffer = new byte[fs.Length];
                                await fs.ReadExactlyAsync(buffer);
                                //创建一个新的entry，在压缩包内的条目
                                var entry = new ICSharpCode.SharpZipLib.Zip.ZipEntry(file.Name);

                                //设置时间日期
                                entry.DateTime = DateTime.Now;
                                entry.Size = fs.Length;
                                fs.Close();
                                // Reset clears the checksum left over from the previous file;
                                // without it, each CRC would also cover every earlier file.
                                crc.Reset();
                                crc.Update(buffer);
                                entry.Crc = crc.Value;

                                //将entry放进压缩包
                                zipStream.PutNextEntry(entry);

                                zipStream.Write(buffer, 0, buffer.Length);
                            }
                        }

                    }
                    //8.结束压缩，释放资源
                    zipStream.Finish();
                    zipStream.Close();
                }
            }
            // Returns (success, archive path, error message); on success the message is empty.
            return (true, zipFileName, msg);
        }
        catch (Exception ex)
        {
            // On failure the returned path is empty if the name had not yet been generated;
            // otherwise it names the file already created.
            LogUtil.Error($"生成压缩文件异常,异常信息：{ex}");
            msg = ex.Message;
            return (false, zipFileName, msg);
        }

    }

    /// <summary>
    /// 生成压缩文件
    /// </summary>
    /// <param name="file"></param>
    /// <returns></returns>
    public static async Task<byte[]> CompressFile(FileInfo file)
    {
        try
        {
            byte[] filedata = null;
            //1.创建一个压缩文件，传入路径，如果路径不存在，那么创建压缩文件时会抛出异常，？文件写入流
            using (var ms = new MemoryStream())
            {
                //2.创建一个新的zip文件，加入第一个参数是压缩包，形式也是一个流FileStream，这里用using扩住
                using (var zipStream = new ICSharpCode.SharpZipLib.Zip.ZipOutputStream(ms))
                {
                    //3.设置压缩级别 压缩级别越大，对压缩库的质量要求越高
                    zipStream.SetLevel(6);

                    //创建一个crc变量（校验变量） 作用：用来计算我们这个源文件的crc的值，以便在解压的时候，重新计算crc的值，通过我们的分别计算出来的crc是否一致，
                    //一致的话表明文件没有在传输过程中损坏，反之亦然，文件流格式，
                    //当然除了用crc变量，还可以通过MD5加密，检验是否一致
                    var crc = new ICSharpCode.SharpZipLib.Checksum.Crc32();
                    var filePath = file.FullName;
                    // If the file does not exist, no entry is added and the result is the bytes of
                    // an empty archive.
                    if (file.Exists)
                    {
                        // FileShare.ReadWrite lets this open a file that another handle still has
                        // open for writing, which the OpenRead call in the list overload does not
                        // allow.
                        using var fs = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                        byte[] buffer = new byte[fs.Length];
                        await fs.ReadExactlyAsync(buffer);

                        //创建一个新的entry，在压缩包内的条目
                        var entry = new ICSharpCode.SharpZipLib.Zip.ZipEntry(file.Name);

                        //设置时间日期
                        entry.DateTime = DateTime.Now;
                        entry.Size = fs.Length;
                        fs.Close();
                        crc.Reset();
                        crc.Update(buffer);
                        entry.Crc = crc.Value;

                        //将entry放进压缩包
                        zipStream.PutNextEntry(entry);

                        zipStream.Write(buffer, 0, buffer.Length);
                    }

                    //8.结束压缩，释放资源
                    zipStream.Finish();
                    // The bytes are copied after Finish has completed the archive, so the array
                    // holds the whole zip.
                    filedata = ms.ToArray();
                    zipStream.Close();
                }
            }


            return filedata;
        }
        catch (Exception ex)
        {
            LogUtil.Error($"生成压缩文件异常,异常信息：{ex}");
            // Any failure is logged and returned as null rather than thrown.
            return null;
        }
    }

    /// <summary>
    /// 创建压缩的目录文件
    /// </summary>
    /// <returns></returns>
    private static string GetZipFullName()
    {
        // Names are the current time as yyyyMMddHHmm, a dash, and a GUID as 32 hex digits without
        // dashes, followed by .zip.
        return Path.Combine(_zipDir, $"{DateTime.Now:yyyyMMddHHmm}-{Guid.NewGuid().ToString().Replace("-", "")}.zip");
    }

    //删除已经过程日期的文件
    public static void DeleteFiles(int days = 15)
    {
        if (Directory.Exists(_zipDir))
        {
            DirectoryInfo info = new DirectoryInfo(_zipDir);
            var files = info.GetFiles();
            List<FileInfo> lstFiles = new List<FileInfo>();
            foreach (var file in files)
            {
                // The write date is taken at midnight, so with days=15 a file is deleted once it
                // was written 15 or more calendar days before today, whatever the time of day.
                if (file.LastWriteTime.Date <= DateTime.Now.AddDays(-days))
                {
                    lstFiles.Add(file);
                }
                else if (file.Name.StartsWith("___bak"))
                {
                    lstFiles.Add(file);
                }
            }
            if (!lstFiles.IsNullOrEmpty())
            {
                foreach (var item in lstFiles)
                {
                    // An exception from Delete propagates and leaves the remaining files in place.
                    item.Delete();
                }
            }
        }
    }
}
