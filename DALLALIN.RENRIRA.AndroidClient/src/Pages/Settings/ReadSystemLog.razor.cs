/*
 * Shows a log file in pages of 200 lines and keeps one reader open between pages. The first page
 * is read on init, and ReadMore appends each later page to the same StringBuilder. When a read
 * reaches end of file, the reader is disposed and set to null.
 */
using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using System;
using System.IO;
using System.Text;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Settings
{
    public partial class ReadSystemLog : BaseDialog<DialogResult>,IDisposable
    {
        [Parameter]
        public string FilePath { get; set; }

        StringBuilder fileContent = new StringBuilder();

        private int currentIndex = 0;
        /// <summary>
        /// ShouldRender returns this flag, so the dialog skips rendering until the first page has
        /// been read. Nothing here sets it back to false.
        /// </summary>
        private bool shouldRender = false;

        private StreamReader reader;

        /// <summary>
        /// 每次读取的行数
        /// </summary>
        const int PageLines = 200;

        protected override void OnInitialized()
        {
            base.OnInitialized();
            // 日志可能正被写入，按共享读写打开
            reader = new StreamReader(new FileStream(FilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete));
            ReadLines();
        }

        protected override bool ShouldRender() => shouldRender;

        /// <summary>
        /// 读取后面的一页
        /// </summary>
        private Task ReadMore()
        {
            ReadLines();
            return Task.CompletedTask;
        }

        /// <summary>
        /// 从当前位置读取一页，读完时关闭文件
        /// </summary>
        private void ReadLines()
        {
            for (var i = 0; i < PageLines; i++)
            {
                var line = reader.ReadLine();
                // At end of file the reader is released at once and nulled, which is why Dispose
                // checks for null before disposing.
                if (line == null)
                {
                    reader.Dispose();
                    reader = null;
                    break;
                }
                fileContent.AppendLine(line);
                // Counts every line read across all pages; for example, after two full pages it
                // holds 400.
                currentIndex++;
            }
            shouldRender = true;
        }

        public void Dispose()
        {
            reader?.Dispose();
        }
    }
}
