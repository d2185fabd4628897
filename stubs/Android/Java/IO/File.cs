// Stand-in for Mono.Android's Java.IO.File: a file path.
namespace Java.IO
{
    public class File : Java.Lang.Object
    {
        public File(string pathname)
        {
            Path = pathname;
        }

        public string Path { get; }

        public string AbsolutePath => System.IO.Path.GetFullPath(Path);

        public string Name => System.IO.Path.GetFileName(Path);

        /// <summary>
        /// The file's size in bytes; 0 when it does not exist.
        /// </summary>
        public long Length()
        {
            var info = new System.IO.FileInfo(Path);
            return info.Exists ? info.Length : 0;
        }
    }
}
