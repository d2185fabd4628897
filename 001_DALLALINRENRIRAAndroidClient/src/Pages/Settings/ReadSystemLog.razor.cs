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

        /// <summary>
        /// The read position starts at 0.
        /// </summary>
        private int currentIndex = 0;
        private bool shouldRender = false;

        /// <summary>
        /// The reader is kept as a field so it outlives a single method call, and the dialog is
        /// IDisposable.
        /// </summary>
        private StreamReader reader;

        public void Dispose()
        {
            reader?.Dispose();
        }
    }
}
