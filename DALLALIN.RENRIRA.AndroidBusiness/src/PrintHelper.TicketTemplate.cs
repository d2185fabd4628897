/*
 * Turns ticket templates and variable values into printer byte buffers, and switches ticket
 * printing on or off. GetPrintTicketData either loads the generic template for a ticket and page
 * width from the config cache or uses content that is already built, then hands it to GetDoPrint.
 * GetDoPrint parses the template, picks a path by printer brand, and returns a tuple of success
 * flag, message and byte arrays. GetSalesOrderTemplate looks up a tenant-specific sales template
 * and falls back to the generic one.
 */
using Newtonsoft.Json;
using DALLALIN.RENRIRA.AndroidBusiness.PrintEngine.Define;
using DALLALIN.RENRIRA.AndroidBusiness.PrintEngine.Printer;
using DALLALIN.RENRIRA.AndroidBusiness.PrintEngine.Template;
using DALLALIN.RENRIRA.AndroidCommon;
using DALLALIN.RENRIRA.AndroidModel;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Threading.Tasks;

namespace DALLALIN.RENRIRA.AndroidBusiness
{
    /// <summary>
    /// 打印工具
    /// </summary>
    public static partial class PrintHelper
    {
        /// <summary>
        /// 切换蓝牙打印小票开关
        /// </summary>
        /// <returns></returns>
        public static async Task ChangeOpenTicketPrintSwitch()
        {
            try
            {
                // The flag defaults to true when unset, and the inverse is saved, so true stores
                // "0" and false stores "1".
                bool enableTicketPrint = BusinessDataCache.Cache.GlobalConfigBoolValue("ticketPrintEnable", true);
                await BusinessDataCache.Cache.SaveConfig("ticketPrint", "ticketPrintEnable", enableTicketPrint ? "0" : "1");
                // Only the switch from enabled to disabled is logged; turning printing back on
                // leaves no log entry.
                if (enableTicketPrint)
                {
                    string remark = $"门店:{BusinessConsts.Store.Name},[{BusinessConsts.Worker.Name}]执行了[打印关闭]操作";

                    LogBusiness.Instance.Write(LogAction.Check, ModuleKeyCode.BluetoothPrint, remark);
                }

            }
            catch (Exception ex)
            {
                // Failures are logged and swallowed, so callers never see an exception from the
                // toggle.
                LogUtil.Error(ex, "屏蔽或开启小票打印发生异常");
            }
        }

        private static Tuple<bool, string, List<byte[]>> GetPrintTicketData(PrintTicketEnum ticket, PrinterObject pobject, List<VariableValue> args, string busNo, List<PrintContent> printContents = null)
        {
            Tuple<bool, string, List<byte[]>> tuple = new Tuple<bool, string, List<byte[]>>(false, null, null);
            try
            {
                DesignerSurface ds = null;
                // When printContents is supplied, an empty surface is passed, and GetDoPrint
                // builds output from the contents rather than from a template.
                if (printContents != null)
                {
                    ds = new DesignerSurface();
                    tuple = GetDoPrint(pobject, args, ds, printContents);
                }
                else
                {
                    // For example, a page width of 58 gives the key "{ticket}_通用模版_58"; this is
                    // the same generic key GetSalesOrderTemplate falls back to.
                    var KeyName = $"{ticket}_通用模版_{pobject.PageWidth}";
                    var content = BusinessDataCache.Cache.GetConfigStringValue(KeyName);
                    ds = JSON.Deserialize<DesignerSurface>(content);
                    tuple = GetDoPrint(pobject, args, ds);
                }
            }
            catch (Exception ex)
            {
                LogUtil.Error(ex, $"打印单据<{ticket.ToString()}>信息异常");
                // Unlike the toggle, errors are rethrown after logging, so callers must handle
                // them.
                throw;
            }
            return tuple;
        }

        /// <summary>
        /// 根据模板转换成打印数组
        /// </summary>
        /// <param name="surface">模板</param>
        /// <param name="args">实体</param>
        /// <returns></returns>
        public static Tuple<bool, string, List<byte[]>> GetDoPrint(PrinterObject pobject, List<VariableValue> args,
            DesignerSurface surface, List<PrintContent> printContents = null)
        {
            // Starts as success with no bytes; the brand branch below returns this unchanged.
            Tuple<bool, string, List<byte[]>> tuple = new Tuple<bool, string, List<byte[]>>(true, null, null);
            if (surface != null)
            {
                PrinterTemplate pt = null;
                if (surface.DataSource != null)
                {
                    pt = surface.Parse(args);
                }

                List<PrintContent> pc = null;
                // For this scale brand, text content is produced and then cleared, and no byte
                // conversion happens.
                if (pobject.BrandName=="托利多iSmart或FreshWayPC秤")
                {
                    if (printContents == null)
                    {
                        pc = pt.Parse2TextContent(pobject, args);
                    }
                    else
                    {
                        pc = new PrinterTemplate().Parse2TextContent2(pobject, printContents);
                    }

                    pc.Clear();
                }
                else
                {
                    if (printContents == null)
                    {
                        pc = pt.ParseEx(pobject, args);
                    }
                    else
                    {
                        pc = new PrinterTemplate().Parse(pobject, printContents);
                    }
           
                    // Only this path fills the tuple with byte arrays from the parsed content.
                    tuple = PrinterUtils.GetPrintContent(pobject, pc);
                }
            }
            else
            {
                // A null surface gives failure with the message "模板为空" and no data.
                tuple = new Tuple<bool, string, List<byte[]>>(false, "模板为空", null);
            }
            return tuple;
        }

        /// <summary>
        /// 获取销售单打印模板（标准版）
        /// </summary>
        /// <param name="ticket">小票枚举</param>
        /// <param name="pageWidth">纸张大小</param>
        /// <returns></returns>
        public static SalesOrderTemplate GetSalesOrderTemplate(PrintTicketEnum ticket, int pageWidth)
        {
            //先找到门店对应的打印模版
            String keyName = string.Format("Print_{0}_{1}_{2}", ticket.ToStr(), BusinessConsts.TenantId, pageWidth);
            // The tenant key uses ticket.ToStr(), while the fallback key below interpolates the
            // enum directly, so the two conversions may differ.
            string json = BusinessDataCache.Cache.GetConfigStringValue(keyName);
            if (!string.IsNullOrWhiteSpace(json))
            {
                SalesOrderTemplate salesOrderTemplate = JsonUtils.Deserialize<SalesOrderTemplate>(json);
                // A null result from deserialization also falls through to the generic template.
                if (salesOrderTemplate != null)
                {
                    return salesOrderTemplate;
                }
            }

            //找不到门店对应的打印模版则取通用的模板
            keyName = $"{ticket}_通用模版_{pageWidth}";
            SalesOrderTemplate template = JsonUtils.Deserialize<SalesOrderTemplate>(BusinessDataCache.Cache.GetConfigStringValue(keyName));

            return template;
        }
    }
}
