// Stand-in for Mono.Android's Java.IO.FileInputStream: reads a file's bytes.
namespace Java.IO
{
    public class FileInputStream : Java.Lang.Object
    {
        private readonly System.IO.FileStream _stream;

        /// <summary>
        /// Opens the file; throws FileNotFoundException (an IOException) when it cannot.
        /// </summary>
        public FileInputStream(File file)
        {
            try
            {
                _stream = System.IO.File.OpenRead(file.Path);
            }
            catch (System.Exception ex) when (ex is System.IO.IOException or System.UnauthorizedAccessException)
            {
                throw new IOException($"{file.Path}: open failed: {ex.Message}");
            }
        }

        /// <summary>
        /// Reads up to b.Length bytes into b; the number read, or -1 at the end of the file.
        /// </summary>
        public int Read(byte[] b)
        {
            int count = _stream.Read(b, 0, b.Length);
            return count == 0 && b.Length > 0 ? -1 : count;
        }

        public void Close()
        {
            _stream.Dispose();
        }
    }
}
