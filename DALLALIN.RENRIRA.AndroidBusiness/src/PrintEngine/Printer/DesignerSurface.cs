/*
 * Turns a layout saved by the designer into a PrinterTemplate. Parse first merges the JSON
 * dictionaries of every Simple data source into one table of variables. It then copies the paper
 * settings and walks Controls in order, skipping a control whose Visible variable reads false.
 * Each known control type is mapped to a row format, and control types with no mapping are
 * dropped. The template content of each control is passed on as it is.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace DALLALIN.RENRIRA.AndroidBusiness.PrintEngine.Printer
{
    /// <summary>
    /// 模板设计器保存的通用模板（配置“{小票}_通用模版_{纸宽}”）：纸张、绑定的数据源及按顺序排列的控件
    /// </summary>
    [Serializable]
    [JsonObject(MemberSerialization.OptIn)]
    public class DesignerSurface
    {
        /// <summary>
        /// 纸张类型（每行字符数）
        /// </summary>
        [JsonProperty(PropertyName = "pager")]
        public PagerType PagerType { get; set; }

        /// <summary>
        /// 一行最大长度，未设置时取纸张类型的字符数
        /// </summary>
        [JsonProperty(PropertyName = "maxlength")]
        public int MaxLength { get; set; }

        /// <summary>
        /// 模板绑定的数据源名称
        /// </summary>
        [JsonProperty(PropertyName = "datasource")]
        public List<string> DataSource { get; set; }

        /// <summary>
        /// 控件
        /// </summary>
        [JsonProperty(PropertyName = "controls")]
        public List<DesignerControl> Controls { get; set; } = new List<DesignerControl>();

        /// <summary>
        /// 按数据转换成打印模板：显示条件（@变量@）取值为false的控件不打印
        /// </summary>
        /// <param name="args">数据源</param>
        /// <returns></returns>
        public PrinterTemplate Parse(List<VariableValue> args)
        {
            // 单条数据源中的变量，用于判断控件是否显示
            var variables = new Dictionary<string, string>();
            // A null args list counts as empty. When two sources share a key, the later source
            // wins.
            foreach (var arg in (args ?? new List<VariableValue>()).Where(x => x.DataType == DataType.Simple && x.Value != null))
            {
                // Each Simple value must be a JSON object of string values. A blank string
                // deserializes to null and is skipped, while malformed JSON makes Parse throw.
                var dic = JSON.Deserialize<Dictionary<string, string>>(arg.Value.ToString());
                if (dic != null)
                {
                    foreach (var item in dic)
                    {
                        variables[item.Key] = item.Value;
                    }
                }
            }

            // A MaxLength of 0 or less falls back to the numeric value of the PagerType enum.
            var template = new PrinterTemplate
            {
                PagerType = this.PagerType,
                MaxLength = this.MaxLength > 0 ? this.MaxLength : (int)this.PagerType
            };
            foreach (var control in this.Controls)
            {
                // Only an explicit "false", in any letter case, hides a control. A missing
                // variable or any other value keeps the control.
                if (!string.IsNullOrWhiteSpace(control.Visible)
                    && variables.TryGetValue(control.Visible, out var visible)
                    && "false".Equals(visible, StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }
                RowFormat format;
                switch (control.ControlType)
                {
                    case ControlType.单行模版: format = RowFormat.Line; break;
                    case ControlType.两列模版: format = RowFormat.Column; break;
                    case ControlType.表格模版: format = RowFormat.Grid; break;
                    case ControlType.条码模版: format = RowFormat.Barcode; break;
                    case ControlType.二维码模版: format = RowFormat.QRCode; break;
                    case ControlType.位图模版: format = RowFormat.Bitmap; break;
                    default: continue;
                }
                // The template object is stored as given, and nothing checks that it matches the
                // chosen format.
                template.AddRow(new RowTemplate { RowFormat = format, Template = control.Template });
            }
            return template;
        }
    }

    /// <summary>
    /// 设计器控件：类型、显示条件及该类型的模板内容
    /// </summary>
    [Serializable]
    [JsonObject(MemberSerialization.OptIn)]
    public class DesignerControl
    {
        [JsonProperty(PropertyName = "type")]
        public ControlType ControlType { get; set; }

        /// <summary>
        /// 显示条件：单条数据源中的变量名（如@是否打印会员@），其值为false时不打印
        /// </summary>
        [JsonProperty(PropertyName = "visible")]
        public string Visible { get; set; }

        /// <summary>
        /// The shape of this object depends on ControlType.
        /// </summary>
        [JsonProperty(PropertyName = "template")]
        public object Template { get; set; }
    }
}
