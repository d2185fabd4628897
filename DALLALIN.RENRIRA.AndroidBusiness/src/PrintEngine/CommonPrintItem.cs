/*
 * Works out what one template item prints. A value assigned through the setter is returned as it
 * is. AutoText items return their default value. Any other item reads, by reflection, the property
 * named after its ItemCode, and falls back to the default value when that property is missing or
 * null or prints as an empty string. IsEmpty applies the same empty test to the value that
 * results.
 */
using System;

namespace DALLALIN.RENRIRA.AndroidBusiness.PrintEngine;

/// <summary>
/// 通用打印项：值取循环数据（没有该属性时取页面数据源）中与打印项同名的属性，为空时取默认值；AutoText直接取默认值
/// </summary>
public class CommonPrintItem : IPrintItem
{
    private object _value;

    public CommonPrintItem(PrintItemTemplate printFormatDetailInfo)
    {
        this.PrintFormatDetailInfo = printFormatDetailInfo;
    }

    public virtual object Value
    {
        get
        {
            // A value that has been set is returned even when it is empty, and the default value
            // is then never consulted.
            if (_value != null)
            {
                return _value;
            }
            if (this.PrintFormatDetailInfo.ItemCode == PrintItemNameEnums.AutoText)
            {
                return this.PrintFormatDetailInfo.DefaultValue;
            }
            var value = GetDataSourceValue(this.ItemKey);
            // Only the string form is tested. A property holding "" gives DefaultValue, while a
            // property holding 0 prints as "0".
            return value == null || value.ToString() == string.Empty ? this.PrintFormatDetailInfo.DefaultValue : value;
        }
        set
        {
            _value = value;
        }
    }

    public PrintPage PrintPage { get; set; }

    public string ItemKey
    {
        get { return this.PrintFormatDetailInfo.ItemCode.ToString(); }
    }

    public PrintItemTemplate PrintFormatDetailInfo { get; set; }

    public bool IsEmpty
    {
        get
        {
            var value = this.Value;
            return value == null || value.ToString() == string.Empty;
        }
    }

    public object LoopItemDataSource { get; set; }

    /// <summary>
    /// 取数据中名为name的属性值：先找循环数据，再找页面数据源；都没有时为null
    /// </summary>
    protected object GetDataSourceValue(string name)
    {
        // The loop row is searched before the page source, so a row property hides a page property
        // of the same name. A property that is found but holds null still ends the search.
        foreach (var source in new[] { this.LoopItemDataSource, this.PrintPage?.DataSource })
        {
            var property = source?.GetType().GetProperty(name);
            if (property != null)
            {
                return property.GetValue(source, null);
            }
        }
        return null;
    }

    public object Clone()
    {
        // MemberwiseClone copies references, so the clone shares PrintFormatDetailInfo, PrintPage
        // and LoopItemDataSource with the original.
        return this.MemberwiseClone();
    }
}
