/*
 * Wraps the MAUI file picker for Blazor components. Pick and PickMultiple both build the same
 * PickOptions, with the Title parameter as the dialog title and GetFileType as the allowed types,
 * and then await FilePicker.Default.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.Maui.Storage;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components
{
    /// <summary>
    /// 文件选择组件基类
    /// </summary>
    public partial class BaseFilePickerComp:BaseComp
    {
        [Parameter]
        public string Id { get; set; }

        

        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
        }

        /// <summary>
        /// Builds a new options object on each call, so a change to Title between picks takes
        /// effect on the next pick.
        /// </summary>
        private PickOptions GetPickOptions()
        {
            PickOptions options = new PickOptions
            {
                PickerTitle = Title,
                FileTypes = GetFileType()
            }; 
            return options;
        }
        public async Task<FileResult> Pick()
        {
            var options = GetPickOptions();
            // The MAUI picker returns null when the user cancels, so callers must handle a null
            // result.
            return await FilePicker.Default.PickAsync(options);
        }

        public async Task<IEnumerable<FileResult>> PickMultiple()
        {
            var options = GetPickOptions();
            return await FilePicker.Default.PickMultipleAsync(options);
        }

        [Parameter]
        public string Title { get; set; } = "请选择文件";
        [Parameter]
        public long MaxFileSize { get; set; } = 1048576;

    }
}
