/*
 * A Blazor page that loads one quick inventory ticket by id, turns its detail rows into a map
 * keyed by specId, and shows a keyword-filtered view of that map. Details is the shared state. The
 * quantity dialog callback and the product popup both work on it, and Query rebuilds
 * DetailsForShow from it after every change. Loading has to finish first, because SubmitData,
 * including the warehouse id that SelectProduct checks, is copied from the loaded ticket. The
 * ticket can also be deleted or audited, and each of these asks for confirmation.
 */
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.SELVITIA.Business;
using DALLALIN.RENRIRA.SELVITIA.Business.Services.Inventory;
using DALLALIN.RENRIRA.SELVITIA.Business.Services.Product;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.Dialog;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Layout;
using DALLALIN.RENRIRA.SELVITIA.Common;
using DALLALIN.RENRIRA.SELVITIA.Model.Enums;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.Inventory;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Inventory;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Product;
using System.Linq;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Inventory.InventoryQuick
{
    /// <summary>
    /// 快速盘点详情页
    /// </summary>
    [Layout(typeof(NormalLayout))]
    public partial class QuickInventoryDetailPage : BasePage
    {
        [Inject]
        QuickInventoryService QuickInventoryService { get; set; }

        [Inject]
        ProductService ProductService { get; set; }

        /// <summary>
        /// Used to fetch the ticket on load and to delete it.
        /// </summary>
        [Parameter, EditorRequired]
        public long TicketId { get; set; }

        /// <summary>
        /// 单据详情
        /// </summary>
        QucikInventoryDetailVModel Ticket { get; set; } = new QucikInventoryDetailVModel();

        /// <summary>
        /// 提交数据
        /// </summary>
        QuickInventorySubmitRequest SubmitData { get; set; } = new QuickInventorySubmitRequest();

        /// <summary>
        /// 详情对象
        /// key: specId，value: 商品信息Dictionary
        /// </summary>
        Dictionary<long, Dictionary<string, object>> Details { get; set; } = new Dictionary<long, Dictionary<string, object>>();

        /// <summary>
        /// 展示的详情列表
        /// </summary>
        List<Dictionary<string, object>> DetailsForShow { get; set; } = new List<Dictionary<string, object>>();

        /// <summary>
        /// 搜索关键词
        /// </summary>
        private string Keyword { get; set; } = string.Empty;


        /// <summary>
        /// 处理系统参数字段
        /// </summary>
        ProductSettingVModel ProductSetting { get; set; } = new ProductSettingVModel();

        protected override async Task OnInitializedAsync()
        {
            // IsLoadSuccess keeps the result of the loading wrapper around the whole fetch
            // sequence.
            this.IsLoadSuccess = await InvokeInLoading(async () =>
            {
                Ticket = await this.QuickInventoryService.QuickInventoryGet(TicketId);

                // Copies the header fields from the fetched ticket. SelectProduct refuses to open
                // while warehouseId is still 0.
                SubmitData = new QuickInventorySubmitRequest()
                {
                    ticketId = this.Ticket.ticketId,
                    ticketNo = this.Ticket.ticketNo,
                    warehouseId = this.Ticket.warehouseId,
                    description = this.Ticket.description
                };

                // Rows that share a specId collapse into the first one. For example, rows with
                // specIds 5, 5 and 7 give two entries, and the entry for 5 keeps the first of its
                // rows.
                Details = Ticket.details.GroupBy(o => o.GetValueOrDefault("specId").ToLong()).ToDictionary(g => g.Key, g => g.FirstOrDefault());
                // The shown list holds the same dictionary instances as Details, so a value
                // written to a row through either collection is visible in both.
                DetailsForShow.AddRange(Details.Values);

                ProductSetting = await this.ProductService.ProductSetting();
            });

            await base.OnInitializedAsync();
        }

        private Task Search(string value)
        {
            this.Keyword = value;
            return Query();
        }

        private Task Query()
        {
            // An empty keyword refills the existing list with every entry in Details instead of
            // filtering.
            if (Keyword.IsNullOrEmpty())
            {
                this.DetailsForShow.Clear();
                this.DetailsForShow.AddRange(this.Details.Values);
            }
            else
            {
                // Uses a case-sensitive substring match on product number, subNo or product name,
                // and replaces the list with a new instance. For example, the keyword "A1" matches
                // productNo "XA12" but not "xa12".
                this.DetailsForShow = this.Details.Values.Where(o =>
                    o.GetValueOrDefault("productNo").ToStr().Contains(Keyword) ||
                    o.GetValueOrDefault("subNo").ToStr().Contains(Keyword) ||
                    o.GetValueOrDefault("productName").ToStr().Contains(Keyword)).ToList();
            }

            StateHasChanged();
            return Task.CompletedTask;
        }

        /// <summary>
        /// 显示弹窗编辑商品数量
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        private async Task ShowCheckQuantityDailog(Dictionary<string, object> item)
        {
            // The keys match the dialog's parameter names. The callback captures this row, so the
            // quantity entered in the dialog is applied to the row that was tapped.
            Dictionary<string, object> pairs = new Dictionary<string, object>()
            {
                { "WarehouseId", this.SubmitData.warehouseId },
                { "SpecId", item.GetValueOrDefault("specId").ToLong() },
                { "ProductName", item.GetValueOrDefault("productName").ToStr() },
                { "ProductNo", item.GetValueOrDefault("productNo").ToStr() },
                { "BatchStockFlag", item.GetValueOrDefault("batchStockFlag").ToInt() },
                { "BatchNo", item.GetValueOrDefault("batchNo").ToStr() },
                { "CheckQuantity", item.GetValueOrDefault("checkQuantity").ToDecimal() },
                { "CheckQuantityChanged", EventCallback.Factory.Create(this, async (InventoryQuantityVModel data) => {
                    await InputCheckQuantity(item, data);
                }) },
            };
            await this.OverlayCompService.ShowDialogAsync<CheckProductQuantityDialog>(pairs);
        }

        /// <summary>
        /// 输入商品数量
        /// </summary>
        /// <param name="item"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        private async Task InputCheckQuantity(Dictionary<string, object> item, InventoryQuantityVModel data)
        {
            var specId = item.GetValueOrDefault("specId").ToLong();

            // If the row is already in Details, a positive quantity overwrites its count and batch
            // number. Zero or a negative quantity resets both and removes the row from Details, so
            // the next Query drops it from the list.
            var detail = Details.GetValueOrDefault(specId);
            if (detail != null)
            {
                if (data.Quantity > decimal.Zero)
                {
                    detail["checkQuantity"] = data.Quantity;
                    detail["batchNo"] = data.BatchNo;
                }
                else
                {
                    detail["checkQuantity"] = 0;
                    detail["batchNo"] = string.Empty;
                    Details.Remove(specId);
                }
            }
            else
            {
                // If the row is not in Details, it is added only when the quantity is positive. A
                // zero entry for an unknown row changes nothing.
                if (data.Quantity > decimal.Zero)
                {
                    item["checkQuantity"] = data.Quantity;
                    item["batchNo"] = data.BatchNo;
                    Details[specId] = item;
                }
            }

            // Re-runs the current keyword filter so that additions and removals show up at once.
            await Query();
            StateHasChanged();
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <returns></returns>
        private async Task Delete()
        {
            // The delete call runs only after the warning confirmation. On success the page shows
            // a message and returns to the previous page.
            await InvokeInLoading(async () =>
            {
                await this.QuickInventoryService.QuickInventoryDelete(TicketId);
            },
            async () =>
            {
                await ShowInfo("删除成功");
                await GoBack();
            },
            "是否确定删除该快速盘点单？", "", DialogType.Warn);
        }

        /// <summary>
        /// 审核
        /// </summary>
        /// <returns></returns>
        private async Task Audit()
        {
            await InvokeInLoading(async () =>
            {
                // Sends the id taken from the loaded ticket. After success the page goes to the
                // quick inventory list.
                await this.QuickInventoryService.QuickInventoryAudit(Ticket.ticketId);
            },
            async () =>
            {
                await ShowInfo("审核成功");
                await NavigateTo("inventory/quick/list");
            },
            "是否确定审核？");
        }

        /// <summary>
        /// 选择商品
        /// </summary>
        /// <returns></returns>
        private async Task SelectProduct()
        {
            if (SubmitData.warehouseId == 0)
            {
                await this.ShowError("请选择仓库");
                return;
            }

            // Passes the same SubmitData and Details instances, not copies. When the popup closes,
            // Query rebuilds the visible rows from whatever Details then holds.
            Dictionary<string, object> pairs = new Dictionary<string, object>()
            {
                { "SubmitData", SubmitData },
                { "SelectedItems", Details },
            };
            await this.OverlayCompService.ShowPopupAsync<QuickCheckProductListOverlayPage, bool>(pairs);

            await Query();
        }
    }
}
