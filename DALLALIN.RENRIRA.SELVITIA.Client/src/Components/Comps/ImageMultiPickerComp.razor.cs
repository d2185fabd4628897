/*
 * Lets the user pick images one at a time, compresses each one, uploads it and keeps the bound
 * ImageUrls list in step through ImageUrlsChanged. PickImage reads and compresses the chosen file
 * into pickResult and then calls Upload. Upload either replaces the entry equal to oldImageUrl or
 * appends the new file path. Incoming URLs are rewritten to relative paths each time parameters
 * are set, and DelImg removes an entry. The list is edited in place, so the parent's own list
 * object has already changed when the callback fires.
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
    public partial class ImageMultiPickerComp : BaseFilePickerComp
    {
        /// <summary>
        /// Holds the last picked and compressed file. Upload sends it only while uploadResult is
        /// still null, so one pick is uploaded at most once.
        /// </summary>
        private UploadFileVModel pickResult;

        private UploadResultVModel uploadResult;

        [Parameter]
        public List<string> ImageUrls { get; set; }

        [Parameter]
        public EventCallback<List<string>> ImageUrlsChanged { get; set; }

        [Parameter]
        public string DefImageUrl { get; set; }

        [Inject]
        private CommonService CommonService { get; set; }

        /// <summary>
        /// Stays false for a whole pick, so taps that come while a pick is still running are
        /// ignored.
        /// </summary>
        private bool isPickFinished = true;

        protected override async Task OnParametersSetAsync()
        {
            if (ImageUrls.IsNullOrEmpty() == false)
            {
                var isChanged = false;
                for (int i = 0, l = ImageUrls.Count; i < l; i++)
                {
                    var imageUrl = ImageUrls[i];

                    var relativeImageUrl = GetRelativePath(imageUrl);

                    if (relativeImageUrl != imageUrl)
                    {
                        isChanged = true;

                        ImageUrls[i] = relativeImageUrl;
                    }
                }

                // The callback fires once, after the whole list is scanned, and only when some
                // entry was rewritten. A parameter set whose URLs are already relative therefore
                // does not notify the parent again.
                if (isChanged)
                {
                    await ImageUrlsChanged.InvokeAsync(ImageUrls);
                }
            }

            await base.OnParametersSetAsync();
        }

        protected override FilePickerFileType GetFileType()
        {
            return FilePickerFileType.Images;
        }

        private async Task PickImage(string oldImageUrl)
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

                    // The limit is checked against the original file size, before compression.
                    if (stream.Length > MaxFileSize)
                    {
                        await ShowError("文件大小不能超过" + FormatFileSize(MaxFileSize));

                        return;
                    }

                    byte[] imageBytes = new byte[stream.Length];

                    await stream.ReadExactlyAsync(imageBytes);

                    imageBytes = await ImageUtil.CompressImage(imageBytes, 600f, 704f, 50);

                    pickResult = new UploadFileVModel
                    {
                        ExtensionName = Path.GetExtension(filePickerFileResult.FileName),
                        FileName = filePickerFileResult.FileName,
                        FullFileName = filePickerFileResult.FullPath,
                        Content = imageBytes,
                        ContentType = filePickerFileResult.ContentType
                    };

                    // Clearing the previous result lets Upload send this new pick.
                    uploadResult = null;

                    await Upload(oldImageUrl);

                    StateHasChanged();
                }
            });

            isPickFinished = true;
        }

        private async Task Upload(string oldImageUrl)
        {
            if (pickResult != null && uploadResult == null)
            {
                var uploadResults = await CommonService.ImageUpload(new List<UploadFileVModel> { pickResult });

                uploadResult = uploadResults.FirstOrDefault();

                if (uploadResult != null)
                {
                    // A non-empty oldImageUrl means that image is replaced. If it is no longer in
                    // the list, index is -1 and nothing is added, yet ImageUrlsChanged still fires
                    // with the unchanged list.
                    if (oldImageUrl.IsNullOrEmpty() == false)
                    {
                        var index = ImageUrls.IndexOf(oldImageUrl);

                        if (index >= 0)
                        {
                            ImageUrls[index] = uploadResult.FilePath;
                        }
                    }
                    else
                    {
                        ImageUrls.Add(uploadResult.FilePath);
                    }

                    await ImageUrlsChanged.InvokeAsync(ImageUrls);
                }
            }
        }

        private async Task DelImg(string imageUrl)
        {
            // List.Remove drops only the first matching entry when the same URL appears twice.
            ImageUrls.Remove(imageUrl);

            await ImageUrlsChanged.InvokeAsync(ImageUrls);

            pickResult = null;

            uploadResult = null;
        }
    }
}
