/*
 * Member search dialog. A typed or scanned value is looked up as a card number or phone number.
 * The found member is settled on the server through APIClient and passed to OnAcceptClick, and the
 * dialog closes. A scanned barcode carrying member JSON takes a separate path that settles the
 * member and adds it through BusinessDataService. Search also writes the global
 * AppDataAccess.MemberCardNoType from selectedType, TryValidate checks query input, ClearMember
 * undoes a settle, and Dispose detaches the barcode handler.
 */
using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidClient.Shared.JsInterops;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.VModels;
using DALLALIN.RENRIRA.AndroidBusiness;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Cashier
{
    public partial class SearchVipDialog : BaseDialog<DialogResult>, IDisposable
    {
        /// <summary>
        /// Chosen search type. Its Value is the numeric MemberCardNoType as text, and it is
        /// converted with Convert.ToInt32 wherever it is used.
        /// </summary>
        private SelectedItem selectedType;
        private List<SelectedItem> items;
        private bool memberJudeStyleVisible;
        private string txtValue;
        private string TxtValue { get => txtValue; set => txtValue = value; }
        private BootstrapInput<string>   searchInput;
        /// <summary>
        /// 弹框关闭或取消事件
        /// </summary>
        private EventCallback<TransparentEventArgs> OnAcceptClickEvent; [Parameter] public EventCallback<TransparentEventArgs> OnAcceptClick { get => OnAcceptClickEvent; set => OnAcceptClickEvent = value; }


        /// <summary>
        /// 发送会员
        /// </summary>
        private Member _member;
        private string _identificateCode;
        private string _selectStyle;
        /// <summary>
        /// Status text set after a successful lookup or scan.
        /// </summary>
        private string tip = "";
        /// <summary>
        /// 开启会中心界面后，扫描小票二维码或者一维码打印小票的时，不弹出键盘
        /// </summary>
        private bool disabledKeyboardWhenPrintMember = false;

        [Parameter]
        public string Param { get; set; }
        
        protected override bool EnabledShortcutKey => true;

        async Task Search(ModuleKeyCode.Number number, string value)
        {
            // The global card-number type is updated before the lookup runs, so it changes even
            // when no member is found.
            AppDataAccess.MemberCardNoType = (MemberCardNoType)Convert.ToInt32(selectedType.Value);
            var (type, member) = await BusyExecuteAsync(async () =>
            {
                var res = await BusinessDataService.FetchMemberAsync((MemberCardNoType)Convert.ToInt32(selectedType.Value), value);

                if (null == res)
                {
                    // A null lookup result is raised as a BusinessException with a not-found
                    // message.
                    throw new BusinessException($@"不存在此会员卡信息");
                }

                return res;
            });

            // The tip follows the type the lookup reports; any type other than CardNo is treated
            // as phone.
            if (type == MemberCardNoType.CardNo)
            {
                tip = "会员卡扫描成功";
            }
            else
            {
                tip = "会员手机扫描成功";
            }
            LogHelper.LogInformation($"AppDataAccess.MemberCardNoType == {AppDataAccess.MemberCardNoType}");

            await BusyExecuteAsync(async () =>
            {
                // If settling reports failure or throws, the error is dropped and the member from
                // the lookup is kept for the callback.
                try
                {
                    var m = await APIClient.SettleAsync(member.CardId);
                    if (!m.Successful)
                        throw new Exception(m.ErrorMessage);
                    member = m.Data.Member;
                }
                catch  
                {
                }
                // 有权限，就不弹出验证码窗口，直接执行回调，关闭弹出框
                var evt = new TransparentEventArgs(this, member);
                // The callback is skipped when no handler is bound, but the dialog still closes.
                if (OnAcceptClick.HasDelegate)
                    await OnAcceptClick.InvokeAsync(evt);
                await CancelHandlerAsync(null);
            });
             
        }
        /// <summary>
        /// 清空发送信息
        /// </summary>
        /// <returns></returns>
        async Task ClearMember()
        {
            // The fields are reset only after UnSettleAsync completes; if that call throws, they
            // keep their values.
            await BusyExecuteAsync(async () =>
            {
                await APIClient.UnSettleAsync();
                _identificateCode = null;
                _selectStyle = null;
                _member = null;
                disabledKeyboardWhenPrintMember = false;
                StateHasChanged();

            });

        }

        async Task ShowScan()
        {
            var dialog = await DialogService2.ShowModalAsync<ScanForm>();
            // The scan form returns "cancel" when cancelled. Any other result is used as the
            // search text in phone mode.
            if ( "cancel" == (dialog as string))
            {
                return;
            }
            else
            { 
                // items must contain a Phone entry, or First throws.
                selectedType = items.First(g => Convert.ToInt32(g.Value) == (int)MemberCardNoType.Phone);
                txtValue= dialog as string; 
                StateHasChanged();
                await InputChangeSearch(); 
                await CancelHandlerAsync(null); 
            }
            
        }

        protected async Task InputChangeSearch()
        {
            await Task.CompletedTask;
        }

        /// <summary>
        /// Detaches CurrentReadEvent from the app-wide barcode event so a disposed dialog stops
        /// handling scans.
        /// </summary>
        public void Dispose()
        {
            AppEvents.AppEvent.CurrentReadEvent -= CurrentReadEvent;
        }

        /// <summary>
        /// 二维码扫描
        /// </summary>
        /// <param name="evt"></param>
        /// <returns></returns>
        async Task CurrentReadEvent(AppEvents.BarcodeReadEvent evt)
        {
            // A null event is ignored.
            if (null != evt)
            {
                await BusyExecuteAsync(async () =>
                {
                    try
                    {
                        var json = evt.Barcode.ToString();
                        // Both print-clear app attributes are reset to empty before the barcode is
                        // parsed.
                        await AndroidJsInvoker.SetAppAttribute(AppFormAttributeSettings.prints_clear_ai_config, string.Empty);
                        await AndroidJsInvoker.SetAppAttribute(AppFormAttributeSettings.prints_clear, string.Empty);
                        // The barcode text is read as member JSON; null means it did not describe
                        // a member.
                        var member = json.ToJson<Member>();
                        if (member != null)
                        {
                            tip = "会员卡扫描成功";
                            await BusyExecuteAsync(async () =>
                            {
                                try
                                {
                                    // Only failures other than BusinessException are dropped. A
                                    // BusinessException leaves the inner block before
                                    // AddMemberAsync runs.
                                    var m = await APIClient.SettleAsync(member.CardId);
                                    if (!m.Successful)
                                        throw new BusinessException(m.ErrorMessage);
                                    member = m.Data.Member;
                                }
                                catch (Exception ex) when (ex is not BusinessException)
                                {
                                }
                                // Adds the settled member, or the scanned one when settling threw
                                // a non-business exception.
                                var addResult = await BusinessDataService.AddMemberAsync(member);
                            });
                            // Closes the dialog only on the member path; a failed parse just shows
                            // a toast.
                            await DialogService2.CloseDialogAsync();
                        }
                        else
                        {
                            UtilityHelper.ShowToast("会员卡扫描失败", "会员卡异常");
                        }

                    }
                    catch (BusinessException ex)
                    {
                        // Business errors show the innermost exception's message. Other errors get
                        // a generic processing-failed message.
                        var resultStr = ex.GetBaseException().Message;
                        UtilityHelper.ShowError(resultStr);
                    }
                    catch (Exception ex)
                    {
                        UtilityHelper.ShowErrorMessage(ex, "处理二维码失败");
                    }
                });
            }
        }

        async Task<bool> TryValidate(ModuleKeyCode.Command command, string source)
        {
            // Only Query input is checked; every other command passes.
            switch (command)
            {
                case ModuleKeyCode.Command.Query:
                    if (string.IsNullOrWhiteSpace(source))
                    {
                        // Blank input shows a validation message on searchInput and fails.
                        searchInput.ShowValidate("", "输入有误，请重新输入!");
                        return false;
                    }
                    else 
                    {
                        bool isPhone = (MemberCardNoType)Convert.ToInt32(selectedType.Value) == MemberCardNoType.Phone;

                        // In phone mode the text must pass IsPhone. Card numbers get no format
                        // check.
                        if (isPhone && source.IsPhone() == false)
                        {
                            searchInput.ShowValidate("", "请输入正确手机号!");
                            return false;
                        }
                         
                    } 
                    break;

                default: break;
            }

            return true; ;
        }
    }
}
