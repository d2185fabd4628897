/*
 * Lets the user pick one image, which is read, compressed and uploaded; the returned file path
 * becomes the bound ImageUrl through ImageUrlChanged. PickImage fills pickResult and clears
 * uploadResult before it calls Upload, so each new pick is sent once. OnParametersSetAsync
 * rewrites an incoming URL to its relative path and reports the change back. DelImg resets the URL
 * to an empty string and forgets the last pick.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.Maui.Storage;
using DALLALIN.RENRIRA.SELVITIA.Business.Services;
using DALLALIN.RENRIRA.SELVITIA.Client.Common;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.Dialog;
using DALLALIN.RENRIRA.SELVITIA.Common;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Common;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps
{
    public partial class ImagePickerComp : BaseFilePickerComp
    {
        private UploadFileVModel pickResult;

        private UploadResultVModel uploadResult;

        [Parameter]
        public string ImageUrl { get; set; }

        [Parameter]
        public EventCallback<string> ImageUrlChanged { get; set; }

        [Parameter]
        public string DefImageUrl { get; set; }

        [Inject]
        private CommonService CommonService { get; set; }

        /// <summary>
        /// Stays false for the whole pick, so repeated taps while the picker or the upload is busy
        /// return at once.
        /// </summary>
        private bool isPickFinished = true;

        protected override async Task OnParametersSetAsync()
        {
            if (ImageUrl.IsNullOrEmpty() == false)
            {
                var relativeImageUrl = GetRelativePath(ImageUrl);

                // Only a changed value is written back, so a parent re-render with an already
                // relative URL does not raise ImageUrlChanged again.
                if (relativeImageUrl != ImageUrl)
                {
                    ImageUrl = relativeImageUrl;

                    await ImageUrlChanged.InvokeAsync(ImageUrl);
                }
            }

            await base.OnParametersSetAsync();
        }

        protected override FilePickerFileType GetFileType()
        {
            return FilePickerFileType.Images;
        }

        private async Task PickImage()
        {
            if (!isPickFinished)
            {
                return;
            }

            isPickFinished = false;

            await Invoke(async () =>
            {
                var filePickerFileResult = await Pick();

                if (filePickerFileResult != null)
                {
                    using var stream = await filePickerFileResult.OpenReadAsync();

                    if (stream.Length > MaxFileSize)
                    {
                        await ShowError("文件大小不能超过" + FormatFileSize(MaxFileSize));

                        return;
                    }

                    byte[] imageBytes = new byte[stream.Length];

                    await stream.ReadExactlyAsync(imageBytes);

                    // The compressed bytes, not the original file content, become the upload
                    // content.
                    imageBytes = await ImageUtil.CompressImage(imageBytes, 600f, 704f, 50);

                    pickResult = new UploadFileVModel
                    {
                        ExtensionName = Path.GetExtension(filePickerFileResult.FileName),
                        FileName = filePickerFileResult.FileName,
                        FullFileName = filePickerFileResult.FullPath,
                        Content = imageBytes,
                        ContentType = filePickerFileResult.ContentType
                    };

                    uploadResult = null;

                    await Upload();

                    StateHasChanged();
                }
            });

            isPickFinished = true;
        }

        /// <summary>
        /// Public, so a parent can call it. It does nothing when there is no pick, or when the
        /// current pick has already been uploaded. If the service returns no results, ImageUrl
        /// stays as it was.
        /// </summary>
        public async Task Upload()
        {
            if (pickResult != null && uploadResult == null)
            {
                var uploadResults = await CommonService.ImageUpload(new List<UploadFileVModel> { pickResult });

                uploadResult = uploadResults.FirstOrDefault();

                if (uploadResult != null)
                {
                    ImageUrl = uploadResult.FilePath;

                    await ImageUrlChanged.InvokeAsync(ImageUrl);
                }
            }
        }

        private async Task DelImg()
        {
            ImageUrl = string.Empty;

            await ImageUrlChanged.InvokeAsync(ImageUrl);

            // Both fields are cleared so that a later Upload call cannot resend the removed image.
            pickResult = null;

            uploadResult = null;
        }
    }
}
