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
            await base.OnInitializedAsync();

            DirectoryInfo rootDir = new DirectoryInfo(Define.LogPath);
            // A missing log folder is not treated as an error: the method returns and the list
            // stays empty.
            if (rootDir.Exists == false)
            {
                return;
            }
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
                    await UploadLog(file);
                },
            }).ToList();
        }
        [Inject]
        private ToastService ToastService { get; set; } = default!;

        /// <summary>
        /// 删除日志文件
        /// </summary>
        /// <param name="file"></param>
        private void DeleteLogFile(FileInfo file)
        {
            file.Delete();
            fileDatas.RemoveAll(x => x.Path == file.FullName);
            StateHasChanged();
        }

        /// <summary>
        /// 查看日志文件
        /// </summary>
        /// <param name="file"></param>
        private void ReadLogFile(FileInfo file)
        {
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
            await Invoke(async () =>
            {
                string data;
                using (var reader = new StreamReader(new FileStream(file.FullName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                {
                    data = await reader.ReadToEndAsync();
                }
                await new DALLALIN.RENRIRA.AndroidBusiness.Apis.CommonApi().UploadLogs(data, file.Name);
                await ToastService.Success("提示", "日志上传成功");
                return true;
            });
        }

        /// <summary>
        /// One row of the log list. Length is the size in bytes, as FileInfo.Length reports it.
        /// </summary>
        public class FileData
        {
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
    public class TicketForLabelSetting : BasePage
    {
        [Inject]
        private BusinessDataService BusinessDataService { get; set; } = default!;
        private string labelTempSign = string.Empty;
        private string cbxLabelSpec = string.Empty;
        private int labelWidthCom = 0;
        private int labelHeightCom = 0;
        private int labelRowLengthCom = 0;
        private int labelTopPaddingCom = 0;
        private int labelLeftPaddingCom = 0;
        IEnumerable<SelectedItem> fontSizes = new List<SelectedItem>();

        IEnumerable<SelectedItem> rotateSizes = new List<SelectedItem>();
        /// <summary>
        /// printDpi starts from Define.DefaultDpi. Every other label field here starts at zero or
        /// empty.
        /// </summary>
        private int printDpi = Define.DefaultDpi;
        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
        }
    }
    /// <summary>
    /// 销售小票设置
    /// </summary>
    [Route("/setting-ticketforsale")]
    public class TicketForSaleSetting : BasePage
    {

        #region 数据字典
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

        SalesOrderTemplate tickParamer = new SalesOrderTemplate();
        StringBuilder sbPreview = new StringBuilder();
        #endregion
        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
        }
    }
}
namespace DALLALIN.RENRIRA.AndroidClient.Pages.Settings
{
    [Route("/setting-uistyle")]
    public class UIStyleSetting : BasePage
    {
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
        private string keyword = string.Empty;
        private List<TreeViewItem<TreeData>> productCategory = new();
        private List<ProductCategory> categorys = new List<ProductCategory>();
        private List<string> selectedCategorys = new List<string>();
        /// <summary>
        /// Unlike categorys, this list is nullable, so code that reads it must allow for null.
        /// </summary>
        private List<ProductCategory>? allCategorys = new List<ProductCategory>();

        /// <summary>
        /// Starts as null, meaning no tree node is selected.
        /// </summary>
        private TreeData? selectedTreeData = null;

        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
        }
    }
}
namespace DALLALIN.RENRIRA.AndroidClient.Pages.Settings.Peripheral
{
    public class AIConfig : BaseComponent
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
        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
        }
    }
    /// <summary>
    /// 清空秤端数据
    /// </summary>
    public class AISteelyardnClearData : BaseDialog<DialogResult>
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
            return Task.CompletedTask;
        }

        private Task Selected(string productId)
        {
            return Task.CompletedTask;
        }

        private Task SelectedAll()
        {
            return Task.CompletedTask;
        }
    }
    /// <summary>
    /// 副屏配置
    /// </summary>
    public class ViceScreenConfig : BaseComponent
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
        }
    }
}
namespace DALLALIN.RENRIRA.AndroidClient.Pages.Settings.Peripheral
{
    /// <summary>
    /// 钱箱设置
    /// </summary>
    public class CashboxConfig : BaseComponent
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
        }
    }
}
namespace DALLALIN.RENRIRA.AndroidClient.Pages.Settings.Peripheral
{
    /// <summary>
    /// 客显配置
    /// </summary>
    public class GuestShowConfig : BaseComponent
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
        }
    }
}
namespace DALLALIN.RENRIRA.AndroidClient.Pages.Settings.Peripheral
{
    [Route("/setting-peripheral-index")]
    public class PeripheralIndex : BasePage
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
    }

}
namespace DALLALIN.RENRIRA.AndroidClient.Pages.Settings.Peripheral
{
    /// <summary>
    /// 电子称配置
    /// </summary>
    public class SteelyardConfig : BaseComponent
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
        }
    }
}
