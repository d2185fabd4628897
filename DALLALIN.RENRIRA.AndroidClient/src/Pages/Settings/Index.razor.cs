/*
 * Backs the settings pages and the peripheral setup panels. The log page lists the files in the
 * log folder and lets each one be deleted, viewed in a dialog, uploaded as text, or zipped
 * together with the others and uploaded. The label-ticket, sale-ticket and UI-style pages set up
 * form state from defaults or from Define. Each peripheral panel reads its stored values from
 * BusinessDataCache on init and writes them back through PeripheralIndex.SaveConfigs, which stops
 * at the first key that fails to save. It then reports through PeripheralIndex.ShowResult.
 */
using System.Text;
using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.AndroidBusiness.PrintEngine;
using DALLALIN.RENRIRA.AndroidBusiness.PrintEngine.Printer;
using DALLALIN.RENRIRA.AndroidClient.Common;
using DALLALIN.RENRIRA.AndroidClient.Data;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidClient.Pages.Settings.Peripheral;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using PrintItemCutType = DALLALIN.RENRIRA.AndroidBusiness.PrintEngine.PrintItemCutType;
using PrintItemAlign = DALLALIN.RENRIRA.AndroidBusiness.PrintEngine.PrintItemAlign;
using DALLALIN.RENRIRA.AndroidBusiness.PrintEngine.Define;
using DALLALIN.RENRIRA.AndroidBusiness.PrintEngine.Template;
using DALLALIN.RENRIRA.AndroidCommon.Helpers;
using System.Text.Json;
using Microsoft.AspNetCore.Components.Web;
namespace DALLALIN.RENRIRA.AndroidClient.Pages.Settings
{
    [Route("/setting-systemlog")]
    public partial class SystemLogs : BasePage
    {
        /// <summary>
        /// Starts as an empty list rather than null, so the page shows no rows when the log folder
        /// is missing or has no files.
        /// </summary>
        private List<FileData> fileDatas = new List<FileData>();
        /// <summary>
        /// Lists only the files directly under Define.LogPath, because GetFiles does not look into
        /// subfolders. Each row gets its own delete, read and upload actions.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            // The base page's initialisation is awaited first, so anything it prepares is ready
            // before the log folder is read.
            await base.OnInitializedAsync();

            DirectoryInfo rootDir = new DirectoryInfo(Define.LogPath);
            // A missing log folder is not treated as an error: the method returns and the list
            // stays empty.
            if (rootDir.Exists == false)
            {
                return;
            }
            // Only the top-level files are returned, in whatever order the file system gives, and
            // the list keeps that order with no sorting.
            FileInfo[] files = rootDir.GetFiles();
            if (files == null || files.Length == 0)
            {
                return;
            }
            // A write time later than the device clock is shown as the current time. For example,
            // a file stamped 10:05 when the clock reads 10:00 is listed as 10:00. Each lambda
            // captures the FileInfo from its own Select step, so a row's buttons always act on
            // that row's file.
            fileDatas = files.Select(file => new FileData
            {
                Name = file.Name,
                Path = file.FullName,
                Length = file.Length,
                LastTime = DateTime.Now < file.LastWriteTime ? DateTime.Now : file.LastWriteTime,
                Delete = () => DeleteLogFile(file),
                Read = () => ReadLogFile(file),
                Upload = async () =>
                {
                    // The loading toast is raised before the upload starts, not after it.
                    await ToastService.Show(Toast.CreateLoadingToast());
                    // UploadLog is awaited after the toast, so an upload error surfaces through
                    // UploadLog's own Invoke wrapper rather than through this lambda.
                    await UploadLog(file);
                },
            }).ToList();
        }
        /// <summary>
        /// Injected by Blazor after construction, so it is available by the time any row action
        /// runs, but not in field initialisers.
        /// </summary>
        [Inject]
        private ToastService ToastService { get; set; } = default!;

        /// <summary>
        /// 删除日志文件
        /// </summary>
        /// <param name="file"></param>
        private void DeleteLogFile(FileInfo file)
        {
            // The file is deleted from disk before the row is removed, so if Delete throws, the
            // list and the screen stay unchanged.
            file.Delete();
            // Rows are matched by full path, which is unique within one folder, so only the
            // deleted file's row goes.
            fileDatas.RemoveAll(x => x.Path == file.FullName);
            // Asks Blazor to re-render so the removed row disappears from the table.
            StateHasChanged();
        }

        /// <summary>
        /// 查看日志文件
        /// </summary>
        /// <param name="file"></param>
        private void ReadLogFile(FileInfo file)
        {
            // The returned task is discarded, so this method returns at once and does not wait for
            // the dialog to close. Only the path goes to the dialog, keyed by the FilePath
            // property name, so the file is not read here.
            _ = AlertDialog.ShowDialog<ReadSystemLog, DialogResult>(new Components.DialogCompOption()
            {
                Title = file.Name,
                ComponentParamters = new Dictionary<string, object?>()
                {
                    { nameof(ReadSystemLog.FilePath), file.FullName }
                }
            });
        }

        /// <summary>
        /// 上传日志文件
        /// </summary>
        /// <param name="file"></param>
        /// <returns></returns>
        private async Task UploadLog(FileInfo file)
        {
            // The read and the upload run as one delegate passed to Invoke. The delegate reaches
            // its final return true only if both finish without throwing.
            await Invoke(async () =>
            {
                string data;
                // FileShare.ReadWrite allows opening a log that another writer still holds open,
                // where a stricter share mode would fail with a sharing error. The whole file is
                // read into one string in memory.
                using (var reader = new StreamReader(new FileStream(file.FullName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                {
                    data = await reader.ReadToEndAsync();
                }
                // Sends the text with the file's bare name, not its full path.
                await new DALLALIN.RENRIRA.AndroidBusiness.Apis.CommonApi().UploadLogs(data, file.Name);
                // Reached only after UploadLogs has returned, so a failed upload shows no success
                // toast.
                await ToastService.Success("提示", "日志上传成功");
                return true;
            });
        }

        /// <summary>
        /// 打包上传全部日志文件
        /// </summary>
        /// <returns></returns>
        private async Task UploadAllLogs()
        {
            // The loading toast is shown before the zip is built, because packing many files can
            // take a while.
            await ToastService.Show(Toast.CreateLoadingToast());
            await Invoke(async () =>
            {
                // The zip goes in the app cache directory. Its name joins PosNo with a 14-digit
                // yyyyMMddHHmmss stamp, so runs made at least a second apart get different names.
                var zipFile = Path.Combine(FileSystem.Current.CacheDirectory, $"logs_{DALLALIN.RENRIRA.AndroidBusiness.BusinessConsts.PosNo}_{DateTime.Now:yyyyMMddHHmmss}.zip");
                // Create mode opens the path with CreateNew, so Open throws if a file of that name
                // already exists.
                using (var archive = System.IO.Compression.ZipFile.Open(zipFile, System.IO.Compression.ZipArchiveMode.Create))
                {
                    // Iterates the rows as currently shown rather than rescanning the folder.
                    // Deleted rows are already gone, and files written after the page loaded are
                    // not included.
                    foreach (var file in fileDatas)
                    {
                        // Both streams are disposed at the end of each pass. This matters because
                        // a ZipArchive in Create mode allows only one entry stream open at a time,
                        // so the next CreateEntry needs the previous one closed.
                        using var source = new FileStream(file.Path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                        // Each entry is named after the file's bare name, and names are unique
                        // because all rows come from one folder.
                        using var entry = archive.CreateEntry(file.Name).Open();
                        await source.CopyToAsync(entry);
                    }
                }
                // The archive's using block has closed by this point, so the zip's central
                // directory is written before the file is uploaded.
                try
                {
                    await new DALLALIN.RENRIRA.AndroidBusiness.Apis.CommonApi().UploadZipFile(zipFile);
                }
                finally
                {
                    // The finally block removes the temporary zip whether or not the upload
                    // throws. Any exception still propagates to Invoke afterwards.
                    File.Delete(zipFile);
                }
                await ToastService.Success("提示", "日志上传成功");
                return true;
            });
        }

        /// <summary>
        /// One row of the log list. Length is the size in bytes, as FileInfo.Length reports it.
        /// </summary>
        public class FileData
        {
            /// <summary>
            /// Name is shown and used as the zip entry name. Path is the full path used for removal
            /// and as the zip source.
            /// </summary>
            public string Name { get; set; }
            public string Path { get; set; }
            public long Length { get; set; }
            public DateTime LastTime { get; set; }
            /// <summary>
            /// Delete and Read are synchronous. Only Upload returns a task that the caller can
            /// await.
            /// </summary>
            public Action Delete { get; set; }
            public Action Read { get; set; }
            public Func<Task> Upload { get; set; }
        }
    }
}
namespace DALLALIN.RENRIRA.AndroidClient.Pages.Settings
{
    /// <summary>
    /// 标签打印设置
    /// </summary>
    [Route("/setting-ticketforlabel")]
    public partial class TicketForLabelSetting : BasePage
    {
        [Inject]
        private BusinessDataService BusinessDataService { get; set; } = default!;
        /// <summary>
        /// These fields hold the form state for the label-ticket markup. Nothing in this class
        /// loads or saves them, so they keep their initial values.
        /// </summary>
        private string labelTempSign = string.Empty;
        private string cbxLabelSpec = string.Empty;
        private int labelWidthCom = 0;
        private int labelHeightCom = 0;
        private int labelRowLengthCom = 0;
        private int labelTopPaddingCom = 0;
        private int labelLeftPaddingCom = 0;
        /// <summary>
        /// Both option lists start empty, and no code here fills them.
        /// </summary>
        IEnumerable<SelectedItem> fontSizes = new List<SelectedItem>();

        IEnumerable<SelectedItem> rotateSizes = new List<SelectedItem>();
        /// <summary>
        /// printDpi starts from Define.DefaultDpi. Every other label field here starts at zero or
        /// empty.
        /// </summary>
        private int printDpi = Define.DefaultDpi;
        /// <summary>
        /// Only the base initialisation runs, so printDpi keeps Define.DefaultDpi and the other
        /// fields stay at their defaults.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
        }
    }
    /// <summary>
    /// 销售小票设置
    /// </summary>
    [Route("/setting-ticketforsale")]
    public partial class TicketForSaleSetting : BasePage
    {

        #region 数据字典
        /// <summary>
        /// The cut-type, alignment and font option lists start empty, and no code here fills them.
        /// </summary>
        IEnumerable<SelectedItem> allCutTypes = new List<SelectedItem>();
        IEnumerable<SelectedItem> allAlignTypes = new List<SelectedItem>();
        IEnumerable<SelectedItem> allFontTypes = new List<SelectedItem>();
        int betweenSpace = 0;
        int numberCharLength = 0;

        PagerType pageType = new PagerType();

        bool chkOrderType = false;
        bool chkFlow = false;
        bool chkCashier = false;
        bool chkCashierNo = false;
        bool chkOrderNo = false;
        bool chkPerson = false;
        bool chkPosNo = false;
        bool chkSaleTime = false;

        /// <summary>
        /// Each printed column (product name, barcode, quantity, price, original price and total)
        /// has the same set of settings: a show flag, a caption, a width, a cut type, an alignment
        /// and a new-line flag.
        /// </summary>
        bool chkProductName = false;

        SelfDesignerEnum designerStyle = SelfDesignerEnum.自定义;

        string txtProductName = string.Empty;
        //格子韩元宽度
        int numberProductWidth = 0;
        //格子韩元切换
        PrintItemCutType cmbProductCut = new PrintItemCutType();
        //格子韩元对齐
        PrintItemAlign cmbProductAlign = new PrintItemAlign();
        //格子韩元是否换行
        bool chkProductNewLine = false;

        bool chkOrderCode = false;
        string txtBarCode = string.Empty;
        //格子韩元宽度
        int numberBarCodeWidth = 0;
        //格子韩元切换
        PrintItemCutType cmbBarCodeCut = new PrintItemCutType();
        //格子韩元对齐
        PrintItemAlign cmbBarCodeAlign = new PrintItemAlign();
        //格子韩元是否换行
        bool chkBarCodeNewLine = false;
        bool chkNumber = false;
        string txtQuantity = string.Empty;
        //格子韩元宽度
        int numberQuantityWidth = 0;
        //格子韩元切换
        PrintItemCutType cmbNumberCut = new PrintItemCutType();
        //格子韩元对齐
        PrintItemAlign cmbNumberAlign = new PrintItemAlign();
        //格子韩元是否换行
        bool chkNumberNewLine = false;
        bool chkPrice = false;
        string txtPrice = string.Empty;
        //格子韩元宽度
        int numberPriceWidth = 0;
        //格子韩元切换
        PrintItemCutType cmbPriceCut = new PrintItemCutType();
        //格子韩元对齐
        PrintItemAlign cmbPriceAlign = new PrintItemAlign();
        //格子韩元是否换行
        bool chkPriceNewLine = false;
        bool chkOriginPrice = false;
        string txtOldPrice = string.Empty;
        //格子韩元宽度
        int numberOriginPriceWidth = 0;
        //格子韩元切换
        PrintItemCutType cmbOriginPriceCut = new PrintItemCutType();
        //格子韩元对齐
        PrintItemAlign cmbOriginPriceAlign = new PrintItemAlign();
        //格子韩元是否换行
        bool chkOriginPriceNewLine = false;
        bool chkTotal = false;
        string txtTotal = string.Empty;
        //格子韩元宽度
        int numberTotalWidth = 0;
        //格子韩元切换
        PrintItemCutType cmbTotalCut = new PrintItemCutType();
        //格子韩元对齐
        PrintItemAlign cmbTotalAlign = new PrintItemAlign();
        //格子韩元是否换行
        bool chkTotalNewLine = false;


        bool chkProductCount = false;

        bool chkReceivableAmount = false;

        bool chkSaleAmount = false;

        bool chkProductSum = false;

        bool chkWipe = false;

        bool chkConsumeAmount = false;

        bool chkPayDetails = false;

        QRCodeSizeMode cmbBarCode = new QRCodeSizeMode();

        PrintItemAlign cmbCodeAlign = new PrintItemAlign();

        bool chkPlusConsume = false;
        bool chkVipName = false;
        bool chkVipNo = false;
        bool chkSurplusConsume = false;
        bool chkCard = false;
        bool chkMemberPhone = false;
        bool chkPoint = false;
        bool chkSurplusAmount = false;
        bool chkSmallChange = false;
        bool chkPointResidue = false;
        bool chkSurplusAmountResidue = false;
        bool chkSmallChangeResidue = false;

        /// <summary>
        /// Written in hex but simply zero, the same starting value as numberTickFootRows.
        /// </summary>
        int numberTickHeadRows = 0x00;
        /// <summary>
        /// 售票单位
        /// </summary>
        bool chkStoreName = false;
        string txtStoreName = string.Empty;

        PrintItemFontSize cmbStoreFont = new PrintItemFontSize();

        int numberTickFootRows = 0;
        bool chkTitle = false;
        string txtTitle = string.Empty;

        PrintItemFontSize cmbTitleFont = new PrintItemFontSize();
        bool chkPhone = false;
        bool chkAddress = false;
        bool chkRemark = false;
        bool chkPrintTime = false;
        bool chkFootMsg = false;
        string txtFootMsg = string.Empty;

        /// <summary>
        /// tickParamer and sbPreview start empty and are not touched by any code in this class.
        /// </summary>
        SalesOrderTemplate tickParamer = new SalesOrderTemplate();
        StringBuilder sbPreview = new StringBuilder();
        #endregion
        /// <summary>
        /// Only the base initialisation runs, so every sale-ticket field keeps its declared
        /// default.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
        }
    }
}
namespace DALLALIN.RENRIRA.AndroidClient.Pages.Settings
{
    [Route("/setting-uistyle")]
    public partial class UIStyleSetting : BasePage
    {
        /// <summary>
        /// This page injects its own AlertDialog instead of relying on one supplied elsewhere.
        /// </summary>
        [Inject]
        private AlertDialog AlertDialog { get; set; } = default!;

        [Inject]
        private BusinessDataService businessDataService { get; set; } = default!;

        /// <summary>
        /// 商品样式及商品扩展项设置是否启动
        /// </summary>
        private bool productStyleEnable = false;
        /// <summary>
        /// These fields copy Define.FontStyle, Define.ImageStyle and Define.SystemConfig once, when
        /// the component is created. A config change made later is not seen by an open page, and
        /// assigning these fields does not change the config.
        /// </summary>
        private string fontStyle = Define.FontStyle;
        private string imageStyle = Define.ImageStyle;
        private bool hidePrice = Define.SystemConfig.HidePrice;
        private bool showBarcode = Define.SystemConfig.ShowBarcode;
        private bool showUsejin = Define.SystemConfig.ShowUsejin;
        private bool showWeight = Define.SystemConfig.ShowWeight;
        private bool showUnit = Define.SystemConfig.ShowUnit;
        private bool showPicture = Define.SystemConfig.ShowPicture;
        private string productOrderByType = Define.SystemConfig.ProductOrderByType;
        /// <summary>
        /// The row count comes from Define.ProductPagerSize, while the column count comes from
        /// SystemConfig.
        /// </summary>
        private int rows = Define.ProductPagerSize;
        private int columns = Define.SystemConfig.ProductGridColumns;
        /// <summary>
        /// 商品分类启动设置
        /// </summary>
        private bool categorySettingEnable = false;
        /// <summary>
        /// 商品分类销售模式启用
        /// </summary>
        private bool categorySalesEnable = false;
        /// <summary>
        /// keyword, the category tree and the selection lists all start empty, and nothing in this
        /// class fills them.
        /// </summary>
        private string keyword = string.Empty;
        private List<TreeViewItem<TreeData>> productCategory = new();
        private List<ProductCategory> categorys = new List<ProductCategory>();
        /// <summary>
        /// Selections are held as plain strings, separately from the ProductCategory objects.
        /// </summary>
        private List<string> selectedCategorys = new List<string>();
        /// <summary>
        /// Unlike categorys, this list is nullable, so code that reads it must allow for null.
        /// </summary>
        private List<ProductCategory>? allCategorys = new List<ProductCategory>();

        /// <summary>
        /// Starts as null, meaning no tree node is selected.
        /// </summary>
        private TreeData? selectedTreeData = null;

        /// <summary>
        /// Only the base initialisation runs, so the style fields keep the values copied from
        /// Define at construction.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
        }
    }
}
namespace DALLALIN.RENRIRA.AndroidClient.Pages.Settings.Peripheral
{
    using DALLALIN.RENRIRA.AndroidBusiness;
    using DALLALIN.RENRIRA.AndroidBusiness.AISteelyard;
    using DALLALIN.RENRIRA.AndroidBusiness.Apis;
    using DALLALIN.RENRIRA.AndroidBusiness.Utils;
    using DALLALIN.RENRIRA.AndroidCommon;
    using DALLALIN.RENRIRA.AndroidModel.VModels;
    public partial class AIConfig : BaseComponent
    {
        /// <summary>
        /// Nullable, and starts as null. Checks must handle null separately from false.
        /// </summary>
        private bool? isActived = null;
        private string licenseNo = string.Empty;
        /// <summary>
        /// The rect values are copied from SystemConfig when the component is created.
        /// </summary>
        private int rectX = Define.SystemConfig.RectX;
        private int rectY = Define.SystemConfig.RectY;
        private int rectHeight = Define.SystemConfig.RectHeight;
        private int rectWidth = Define.SystemConfig.RectWidth;
        private bool enabled = false;
        private string cameraImage = string.Empty;
        private bool isInitError = false;
        /// <summary>
        /// A stored non-empty licence counts as activated at once, without asking the server to
        /// check it again.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            enabled = BusinessDataCache.Cache.GlobalConfigBoolValue(BusinessConsts.AI_INDENTIFY_ENABLED);
            licenseNo = BusinessDataCache.Cache.GlobalConfigStringValue(BusinessConsts.AI_KEY_CODE);
            isActived = !string.IsNullOrEmpty(licenseNo);
        }

        /// <summary>
        /// 激活识别授权码（服务端解码授权码，成功后保存）
        /// </summary>
        private async Task Activate()
        {
            // Activation asks the server to decode the typed licence. An empty or null reply is
            // treated as not activated.
            var data = await Invoke(() => new AISteelyardApi().DecodeCDKey(licenseNo));
            isActived = !string.IsNullOrEmpty(data);
            // The licence is saved only on success, so a failed attempt leaves the stored key
            // unchanged, though the typed text stays in licenseNo.
            if (isActived == true)
            {
                await PeripheralIndex.SaveConfigs(BusinessConsts.AI_INDENTIFY_GROUP, (BusinessConsts.AI_KEY_CODE, licenseNo));
            }
        }

        /// <summary>
        /// 打开摄像头，取当前图像（用来调整识别区域）
        /// </summary>
        private async Task TakePicture()
        {
            try
            {
                // The camera is opened before the frame is saved. A failure in either step lands
                // in the catch, and cameraImage then keeps its previous value.
                AISteelyardUtil.OpenCamera();
                cameraImage = await AISteelyardUtil.SaveCameraImage();
                isInitError = false;
            }
            catch (Exception ex)
            {
                LogUtil.Error(ex, "打开摄像头失败");
                isInitError = true;
            }
        }

        private async Task Save()
        {
            // The in-memory SystemConfig is updated before persisting, so it already holds the new
            // rect even if SaveConfigs throws.
            Define.SystemConfig.RectX = rectX;
            Define.SystemConfig.RectY = rectY;
            Define.SystemConfig.RectWidth = rectWidth;
            Define.SystemConfig.RectHeight = rectHeight;
            // The enabled flag is stored as "1" or "0". The crop rect is stored in
            // x,y,width,height order, for example rectX 10, rectY 20, width 300, height 200 gives
            // "10,20,300,200".
            await PeripheralIndex.SaveConfigs(BusinessConsts.AI_INDENTIFY_GROUP, (BusinessConsts.AI_INDENTIFY_ENABLED, enabled ? "1" : "0"),
                (BusinessConsts.AI_INDENTIFY_CROPRECT, $"{rectX},{rectY},{rectWidth},{rectHeight}"));
            // Reached only if every key saved, since SaveConfigs throws on the first failure.
            await PeripheralIndex.ShowResult(AlertDialog, true, "保存成功", null);
        }

        private Task ClearData()
        {
            // Returns the dialog task so the caller can await the clear-data dialog.
            return AlertDialog.ShowDialog<AISteelyardnClearData, DialogResult>(new Components.DialogCompOption { Title = "清空秤端数据" });
        }
    }
    /// <summary>
    /// 清空秤端数据
    /// </summary>
    public partial class AISteelyardnClearData : BaseDialog<DialogResult>
    {
        private string searchText = string.Empty;
        private List<ProductExt> products = new List<ProductExt>();
        /// <summary>
        /// Keyed by product id. A product that is not in the dictionary has no checked state
        /// recorded.
        /// </summary>
        private Dictionary<string, bool> checkeds = new Dictionary<string, bool>();
        private Task ClearData(bool isAll = true)
        {
            return Task.CompletedTask;
        }

        public Task OnSearch()
        {
            // A null product list counts as empty. With empty searchText every saleable product
            // matches. Otherwise a product matches if its name contains the text, using
            // case-sensitive Contains, or if its barcode equals the text exactly. A null name
            // never matches. At most 50 products are kept.
            products = (ProductBusiness.Instance.GetCanSaleProduct() ?? new List<ProductExt>())
                .Where(x => string.IsNullOrEmpty(searchText) || (x.Name?.Contains(searchText) ?? false) || x.BarCode == searchText).Take(50).ToList();
            return Task.CompletedTask;
        }

        private Task Selected(string productId)
        {
            // A product with no entry reads as false, so its first click sets it to true.
            checkeds[productId] = !checkeds.GetValueOrDefault(productId);
            return Task.CompletedTask;
        }

        private Task SelectedAll()
        {
            // If any shown product is unchecked, all shown products are checked. Otherwise all are
            // cleared. For example, with 3 shown and 2 checked, all 3 become checked; with all 3
            // checked, all 3 are cleared. Entries for products not in the current list are left as
            // they are.
            var all = products.Any(x => !checkeds.GetValueOrDefault(x.Id));
            products.ForEach(x => checkeds[x.Id] = all);
            return Task.CompletedTask;
        }

        protected override Task OnInitializedAsync()
        {
            // The dialog opens with empty search text, so it first lists up to 50 saleable
            // products.
            return OnSearch();
        }
    }
    /// <summary>
    /// 副屏配置
    /// </summary>
    public partial class ViceScreenConfig : BaseComponent
    {
        private bool Enabled { get; set; }
        private ViceSettingParam Setting { get; set; } = new ViceSettingParam();
        /// <summary>
        /// Starts with one blank AdvertPicture rather than an empty list.
        /// </summary>
        private List<AdvertPicture> Pictures { get; set; } = new List<AdvertPicture>() { new AdvertPicture() };
        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            // The flag and the setting both come from the cached global config. Pictures come from
            // a separate cache query.
            Enabled = BusinessDataCache.Cache.GlobalConfigBoolValue(BusinessConsts.VICESCREEN_ENABLE);
            Setting = LoadSetting();
            var pictures = await BusinessDataCache.Cache.Query<AdvertPicture>();
            if (pictures.Count > 0)
            {
                // Stored pictures are shown in ascending OrderNo. With none stored, the single
                // blank AdvertPicture is kept.
                Pictures = pictures.OrderBy(x => x.OrderNo).ToList();
            }
        }

        /// <summary>
        /// 副屏设置（副屏页面按它显示）
        /// </summary>
        public static ViceSettingParam LoadSetting()
        {
            // Static so other code can read the setting without this component. An empty stored
            // value yields a ViceSettingParam with its defaults.
            var value = BusinessDataCache.Cache.GlobalConfigStringValue(BusinessConsts.VICESCREEN_PARAMETER);
            return string.IsNullOrEmpty(value) ? new ViceSettingParam() : JsonUtils.Deserialize<ViceSettingParam>(value);
        }

        private async Task Save()
        {
            // Only the flag and the serialised Setting are saved here. The Pictures list is not
            // written by this method.
            await PeripheralIndex.SaveConfigs(BusinessConsts.VICESCREEN_GROUP, (BusinessConsts.VICESCREEN_ENABLE, Enabled ? "1" : "0"),
                (BusinessConsts.VICESCREEN_PARAMETER, JsonUtils.Serialize(Setting)));
            await PeripheralIndex.ShowResult(AlertDialog, true, "保存成功", null);
        }
    }
}
namespace DALLALIN.RENRIRA.AndroidClient.Pages.Settings.Peripheral
{
    using DALLALIN.RENRIRA.AndroidBusiness;
    using DALLALIN.RENRIRA.AndroidBusiness.AISteelyard;
    using DALLALIN.RENRIRA.AndroidBusiness.Apis;
    using DALLALIN.RENRIRA.AndroidBusiness.Utils;
    using DALLALIN.RENRIRA.AndroidCommon;
    using DALLALIN.RENRIRA.AndroidModel.VModels;
    /// <summary>
    /// 钱箱设置
    /// </summary>
    public partial class CashboxConfig : BaseComponent
    {
        private bool enabled = false;
        private IEnumerable<SelectedItem> printItems = new List<SelectedItem>();
        /// <summary>
        /// Stays empty until an entry from printItems is chosen.
        /// </summary>
        private string printItemId = string.Empty;
        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            // A null printer list counts as empty. Each printer's Id is the option value and its
            // Name is the label.
            printItems = (BusinessDataCache.Cache.PrinterItems ?? new List<PrinterItem>()).Select(x => new SelectedItem(x.Id, x.Name)).ToList();
            enabled = BusinessDataCache.Cache.GlobalConfigBoolValue(BusinessConsts.CASHBOX_ENABLE);
            var value = BusinessDataCache.Cache.GlobalConfigStringValue(BusinessConsts.CASHBOX_PARAMETER);
            // Only the Device field of the stored JSON is used, so printItemId is empty when
            // nothing is stored.
            printItemId = string.IsNullOrEmpty(value) ? string.Empty : JsonUtils.Deserialize<CashBoxParam>(value).Device;
        }

        /// <summary>
        /// 保存：钱箱接在所选的收银打印机上
        /// </summary>
        private async Task Save()
        {
            // The connect type is always saved as Printer, paired with the chosen printer id.
            await PeripheralIndex.SaveConfigs(BusinessConsts.CASHBOX_GROUP, (BusinessConsts.CASHBOX_ENABLE, enabled ? "1" : "0"),
                (BusinessConsts.CASHBOX_PARAMETER, JsonUtils.Serialize(new CashBoxParam { Device = printItemId, ConnectType = (int)CashBoxConnectTypeEnum.Printer })));
            await PeripheralIndex.ShowResult(AlertDialog, true, "保存成功", null);
        }

        private async Task OpenCashBox()
        {
            // Item1 of the result is the success flag and Item2 the error text shown on failure.
            var result = await PrintHelper.OpenCashBox();
            await PeripheralIndex.ShowResult(AlertDialog, result.Item1, "已发送开钱箱指令", result.Item2);
        }
    }
}
namespace DALLALIN.RENRIRA.AndroidClient.Pages.Settings.Peripheral
{
    using DALLALIN.RENRIRA.AndroidBusiness;
    using DALLALIN.RENRIRA.AndroidBusiness.AISteelyard;
    using DALLALIN.RENRIRA.AndroidBusiness.Apis;
    using DALLALIN.RENRIRA.AndroidBusiness.Utils;
    using DALLALIN.RENRIRA.AndroidCommon;
    using DALLALIN.RENRIRA.AndroidModel.VModels;
    /// <summary>
    /// 客显配置
    /// </summary>
    public partial class GuestShowConfig : BaseComponent
    {
        private bool enabled = false;
        private IEnumerable<SelectedItem> serialDeviceList = new List<SelectedItem>();

        /// <summary>
        /// The baud rate is kept as a string, as it is stored in SystemConfig, so any numeric use
        /// needs parsing.
        /// </summary>
        private string baudRate = Define.SystemConfig.CustomDisplayBaudRate;
        private string devicePath = Define.SystemConfig.CustomDisplayDevice;
        private string displayType = Define.SystemConfig.CustomDisplayType;
        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            // Lists the device's serial ports, so the list is empty where none are reported.
            serialDeviceList = PeripheralIndex.GetSerialDevices();
            enabled = BusinessDataCache.Cache.GlobalConfigBoolValue(BusinessConsts.GUESTSHOW_ENABLE);
            var value = BusinessDataCache.Cache.GlobalConfigStringValue(BusinessConsts.GUESTSHOW_PARAMETER);
            // A stored parameter overrides the values copied from SystemConfig. With nothing
            // stored, those copies stay.
            if (!string.IsNullOrEmpty(value))
            {
                var item = JsonUtils.Deserialize<GuestShowItem>(value);
                devicePath = item.Port;
                baudRate = item.Parameter.Baud.ToString();
                displayType = item.Parameter.DisplayType;
            }
        }

        private GuestShowItem BuildItem()
        {
            // The port path is also used as the parameter Name. A non-numeric baud string becomes
            // whatever ToInt returns. The item's DisplayType is fixed at 1, while
            // Parameter.DisplayType carries the chosen string.
            return new GuestShowItem { Port = devicePath, DisplayType = 1, Parameter = new GuestShowParameter { Name = devicePath, Baud = baudRate.ToInt(), DisplayType = displayType } };
        }

        /// <summary>
        /// 保存并按新设置重建客显
        /// </summary>
        private async Task Save()
        {
            await PeripheralIndex.SaveConfigs(BusinessConsts.GUESTSHOW_GROUP, (BusinessConsts.GUESTSHOW_ENABLE, enabled ? "1" : "0"),
                (BusinessConsts.GUESTSHOW_PARAMETER, JsonUtils.Serialize(BuildItem())));
            // SystemConfig is updated only after the keys saved, and before RefreshInstance, so
            // the rebuilt display reads the new values.
            Define.SystemConfig.CustomDisplayDevice = devicePath;
            Define.SystemConfig.CustomDisplayBaudRate = baudRate;
            Define.SystemConfig.CustomDisplayType = displayType;
            GuestShowUtils.RefreshInstance();
            await PeripheralIndex.ShowResult(AlertDialog, true, "保存成功", null);
        }

        /// <summary>
        /// 在客显上显示一个价格
        /// </summary>
        private async Task Test()
        {
            var item = BuildItem();
            // Uses a temporary instance built from the unsaved form values, so a setting can be
            // tried before Save. StopNum and DataNum come from GuestShowParameter defaults, since
            // BuildItem does not set them.
            var ok = GuestShowUtils.GetTempInstance(item.Port, item.Parameter.Baud, item.Parameter.StopNum.ToString(), item.Parameter.DataNum, item).DisplayData(CustomerDisplayType.Price, "8.88", item);
            // Rebuilds the shared instance after the test, so it reflects the saved settings
            // again.
            GuestShowUtils.RefreshInstance();
            await PeripheralIndex.ShowResult(AlertDialog, ok, "客显已显示8.88", $"客显显示失败，串口{devicePath}无法打开");
        }
    }
}
namespace DALLALIN.RENRIRA.AndroidClient.Pages.Settings.Peripheral
{
    using DALLALIN.RENRIRA.AndroidBusiness;
    using DALLALIN.RENRIRA.AndroidBusiness.AISteelyard;
    using DALLALIN.RENRIRA.AndroidBusiness.Apis;
    using DALLALIN.RENRIRA.AndroidBusiness.Utils;
    using DALLALIN.RENRIRA.AndroidCommon;
    using DALLALIN.RENRIRA.AndroidModel.VModels;
    [Route("/setting-peripheral-index")]
    public partial class PeripheralIndex : BasePage
    {
        /// <summary>
        /// The TabName argument is not used, and the fragment always renders AIConfig.
        /// </summary>
        RenderFragment<string> aiRender => TabName => builder =>
        {
            // The sequence number is a fixed literal, as Blazor's render-tree diffing expects.
            // Computed sequence numbers would upset the diff.
            builder.OpenComponent<AIConfig>(0);
            builder.CloseComponent();
        };

        /// <summary>
        /// 外设页签
        /// </summary>
        static readonly string[] Tabs = { "副屏", "钱箱", "客显", "电子秤", "AI识别" };

        /// <summary>
        /// The page opens on the first tab.
        /// </summary>
        string currentTab = Tabs[0];

        /// <summary>
        /// 保存一组设置（SettingBusiness.SaveConfig），全部保存后提示
        /// </summary>
        internal static async Task SaveConfigs(string group, params (string Key, string Value)[] values)
        {
            // Keys are saved one at a time in the order given. On the first failure the method
            // throws, keys saved before it stay saved, and later ones are not tried.
            foreach (var (key, value) in values)
            {
                if (!await SettingBusiness.Instance.SaveConfig(new Config { Group = group, Keys = key, Values = value }))
                {
                    throw MessageException.GetException("保存设置失败");
                }
            }
        }

        internal static Task ShowResult(AlertDialog alertDialog, bool ok, string okMessage, string? errorMessage)
        {
            // A null errorMessage falls back to a generic failure text. The success dialog shows
            // no cancel button.
            return ok ? alertDialog.ShowConfirm(okMessage, showCancel: false) : alertDialog.ShowErrorMessage(errorMessage ?? "操作失败");
        }

        /// <summary>
        /// 本机的串口
        /// </summary>
        internal static List<SelectedItem> GetSerialDevices()
        {
            // The as-cast yields null when the service is not a SerialManager. That case, like a
            // null port array, gives an empty list.
            var manager = Android.App.Application.Context.GetSystemService(Android.Content.Context.SerialService) as Android.Hardware.SerialManager;
            // Each port path serves as both the option value and its label.
            return (manager?.GetSerialPorts() ?? Array.Empty<string>()).Select(x => new SelectedItem(x, x)).ToList();
        }
    }

}
namespace DALLALIN.RENRIRA.AndroidClient.Pages.Settings.Peripheral
{
    using DALLALIN.RENRIRA.AndroidBusiness;
    using DALLALIN.RENRIRA.AndroidBusiness.AISteelyard;
    using DALLALIN.RENRIRA.AndroidBusiness.Apis;
    using DALLALIN.RENRIRA.AndroidBusiness.Utils;
    using DALLALIN.RENRIRA.AndroidCommon;
    using DALLALIN.RENRIRA.AndroidModel.VModels;
    /// <summary>
    /// 电子称配置
    /// </summary>
    public partial class SteelyardConfig : BaseComponent
    {
        /// <summary>
        /// Both flags start false. Brand, baud rate and device are copied from SystemConfig when
        /// the component is created.
        /// </summary>
        private bool enabled = false, weightContinue = false;
        private string steelyardBrand = Define.SystemConfig.SteelyardBrand;
        private string baudRate = Define.SystemConfig.SteelyardBaudRate;
        private string devicePath = Define.SystemConfig.SteelyardDevice;

        private IEnumerable<SelectedItem> serialDeviceList = new List<SelectedItem>();
        private IEnumerable<SelectedItem> brands = new List<SelectedItem>();
        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            serialDeviceList = PeripheralIndex.GetSerialDevices();
            // Enum member names serve as both value and label, so steelyardBrand always holds a
            // name that Save can parse back.
            brands = Enum.GetNames<SteelyardBrandEnum>().Select(x => new SelectedItem(x, x)).ToList();
            enabled = BusinessDataCache.Cache.GlobalConfigBoolValue(BusinessConsts.STEELYARD_ENABLE);
            weightContinue = BusinessDataCache.Cache.GlobalConfigBoolValue(BusinessConsts.STEELYARD_ENABLE_WEIGHT_CONTINUE);
            // Only when a device parameter is stored does LoadSteelyard replace the brand, baud
            // rate and port copied from SystemConfig.
            if (!string.IsNullOrEmpty(BusinessDataCache.Cache.GlobalConfigStringValue(BusinessConsts.STEELYARD_DEVICE_PARAMETER)))
            {
                var param = WeightUtils.Instance.LoadSteelyard();
                steelyardBrand = param.Name.ToString();
                baudRate = param.Baud.ToString();
                devicePath = param.Port;
            }
        }

        /// <summary>
        /// 保存并按新设置重开电子秤，显示秤的状态
        /// </summary>
        private async Task Save()
        {
            // Rate is fixed at 1000. Enum.Parse throws if steelyardBrand is not a member name,
            // such as an empty string, and that happens before anything is saved.
            var param = new SteelyardParam { Port = devicePath, Baud = baudRate.ToInt(), Rate = 1000, Name = Enum.Parse<SteelyardBrandEnum>(steelyardBrand) };
            await PeripheralIndex.SaveConfigs(BusinessConsts.STEELYARD_GROUP, (BusinessConsts.STEELYARD_ENABLE, enabled ? "1" : "0"),
                (BusinessConsts.STEELYARD_ENABLE_WEIGHT_CONTINUE, weightContinue ? "1" : "0"), (BusinessConsts.STEELYARD_DEVICE_PARAMETER, JsonUtils.Serialize(param)));
            Define.SystemConfig.SteelyardBrand = steelyardBrand;
            Define.SystemConfig.SteelyardBaudRate = baudRate;
            Define.SystemConfig.SteelyardDevice = devicePath;
            // The running engine is closed first, so StartEngine opens the port with the new
            // settings.
            WeightUtils.Instance.CloseEngine();
            var started = await WeightUtils.Instance.StartEngine();
            // Success is shown when the engine started or when the scale is disabled. For example,
            // enabled false with started false still shows the saved message. The error text
            // includes the engine's current status and the port.
            await PeripheralIndex.ShowResult(AlertDialog, started || !enabled, "保存成功", $"电子秤{WeightUtils.Instance.Status}：串口{devicePath}无法打开");
        }
    }
}
