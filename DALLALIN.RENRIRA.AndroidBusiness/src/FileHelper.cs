/*
 * Static file-system helpers: open a file for reading, read a whole file into a Base64 string,
 * list a directory's subfolders and files as FileInformation rows, and overwrite a file before
 * deleting it. The methods share no state and can be called in any order. Each method opens and
 * closes its own handles except GetFileStream, which hands its open stream to the caller.
 */
using DALLALIN.RENRIRA.AndroidModel;

namespace DALLALIN.RENRIRA.AndroidBusiness
{
    public class FileHelper
    {
        /// <summary>
        /// 获取文件流
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public static FileStream GetFileStream(string fileName)
        {
            // Stays null when the name is empty or the file is missing, so callers must check for
            // null; otherwise the caller owns the open stream and must dispose it.
            FileStream stream = null;
            if (!string.IsNullOrEmpty(fileName) && File.Exists(fileName))
            {
                // FileShare.ReadWrite lets other handles keep reading and writing the file while
                // this read-only stream is open.
                stream = new FileStream(fileName, FileMode.Open, FileAccess.Read,FileShare.ReadWrite);
            }
            return stream;
        }

        /// <summary>
        /// File转成二进制
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public static string FileToByteString(string filePath)
        {
            // OpenOrCreate creates a missing path as an empty file instead of throwing, giving an
            // empty Base64 result; ReadWrite access needs write permission even though the method
            // only reads.
            using (FileStream fileStream = new FileStream(filePath, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite))
            {
                // The buffer is sized to the whole file length, so the entire file sits in memory
                // at once, and the Base64 text is about a third larger again.
                byte[] fileBuffer = new byte[fileStream.Length];
                fileStream.Read(fileBuffer, 0, fileBuffer.Length);

                string base64String = Convert.ToBase64String(fileBuffer);
                return base64String;
            }
        }

        /// <summary>
        /// 获取文件列表
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static List<FileInformation> GetFileExplore(string path)
        {
            var time_format = "yyyy-MM-dd HH:mm:ss";//定义输出的时间格式
            List<FileInformation> files = new List<FileInformation>();
            System.IO.DirectoryInfo directoryInfo = new System.IO.DirectoryInfo(path);
            // Folders are listed first, then files, each in the order the file system returns
            // them; a missing path makes GetDirectories throw DirectoryNotFoundException.
            foreach (System.IO.DirectoryInfo current in directoryInfo.GetDirectories())
            {
                // Folder rows carry FileType.Explore and leave Length unset, which lets callers
                // tell them apart from file rows.
                files.Add(new FileInformation()
                {
                    Name = current.Name,
                    FullName = current.FullName,
                    FileType = FileType.Explore,
                    LastWriteTime = current.LastWriteTime.ToString(time_format)
                });
            }
            System.IO.FileInfo[] fileInfos = directoryInfo.GetFiles();
            for (int i = 0; i < fileInfos.Length; i++)
            {
                System.IO.FileInfo fileInfo = fileInfos[i];
                files.Add(new FileInformation()
                {
                    Name = fileInfo.Name,
                    FullName = fileInfo.FullName,
                    FileType = FileType.File,
                    LastWriteTime = fileInfo.LastWriteTime.ToString(time_format),
                    Length = fileInfo.Length
                });
            }
            return files;
        }

        /// <summary>
        /// Overwrites the file in chunks of up to 1,024,000 bytes, renames it to a random digit
        /// name in the same folder, and deletes it. Each chunk is filled with random bytes, with
        /// zeros when blanks is set, or with the byte value deleteCount when neither is set, and is
        /// written deleteCount times at the same offset. Returns false only when both this path and
        /// the fallback delete fail.
        /// </summary>
        public static bool KillFile(string filename, int deleteCount, bool randomData = true, bool blanks = false)
        {
            bool isDelete = true;
            try
            {
                using (FileStream fileStream = new FileStream(filename, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite))
                {
                    FileInfo info = new FileInfo(filename);
                    long fileToDelete = info.Length;
                    long offset = 0;
                    byte[] fileData = new byte[1024000];
                    while (fileToDelete >= 0) // keeps going until the file has 0 bytes left.
                    {
                        // The read moves the position to offset + i, and each write below also
                        // ends at offset + i, so the next read picks up the following chunk.
                        int i = fileStream.Read(fileData, 0, 1024000);
                        if (i == 0)
                        {
                            break;
                        }
                        if (randomData)
                        {
                            // Random refills the whole buffer, but only the first i bytes are
                            // written back.
                            Random R = new Random();
                            R.NextBytes(fileData);
                        }
                        else
                        {
                            if (blanks)
                            {
                                for (int j = 0; j < i; j++)
                                {
                                    fileData[j] = 0;
                                }
                            }
                            else
                            {
                                for (int j = 0; j < i; j++)
                                {
                                    // A deleteCount above 255 makes Convert.ToByte throw
                                    // OverflowException; the outer catch then falls back to a
                                    // plain delete.
                                    fileData[j] = Convert.ToByte(Convert.ToChar(deleteCount));
                                }
                            }
                        }

                        // With deleteCount 3, a 1,500,000-byte file is handled as chunks of
                        // 1,024,000 and 476,000 bytes, and each chunk is written three times at
                        // offsets 0 and 1,024,000; with deleteCount 0 nothing is written.
                        for (int j = 0; j < deleteCount; j++)
                        {
                            fileStream.Seek(offset, SeekOrigin.Begin);
                            fileStream.Write(fileData, 0, i);
                        }
                        offset = offset + i;
                        fileToDelete = fileToDelete - i;
                    }
                }
                string order = "";
                do
                {
                    Random Algernon = new Random();
                    string name = Path.GetFileName(filename);
                    string folder = Path.GetDirectoryName(filename);
                    int rand = Algernon.Next(9);
                    // The digit count is the name length plus a random 0 to 8. For example,
                    // "report.txt" (10 characters) with rand 3 gives 13 digits, each from 0 to 8.
                    for (int i = 0; i < name.Length + rand; i++)
                    {
                        order = order + Algernon.Next(9).ToString();
                    }

                    // The folder and digits are joined with a backslash, and the do loop repeats
                    // while that path already exists.
                    order = folder + "\\" + order;
                } while (File.Exists(order));
                File.Move(filename, order);
                File.Delete(order);
            }
            catch
            {
                try
                {
                    // Any failure above, such as a missing or locked file, ends here; File.Delete
                    // does not throw for a missing file, so a nonexistent path still returns true.
                    File.Delete(filename);
                }
                catch
                {
                    isDelete = false;
                }
            }
            return isDelete;
        }
    }
}
