/*
 * Supplies the store-name print value: the data source value first, then the current store's print
 * name, then the template default, each used when the earlier one is null or prints as empty.
 */
namespace DALLALIN.RENRIRA.AndroidBusiness.PrintEngine;

/// <summary>
/// 门店名称：数据源没有门店名称时打印当前门店的打印名称
/// </summary>
public class StoreNamePrintItem : CommonPrintItem
{
    public StoreNamePrintItem(PrintItemTemplate printFormatDetailInfo) : base(printFormatDetailInfo)
    {
    }

    public override object Value
    {
        get
        {
            var value = GetDataSourceValue(this.ItemKey);
            if (value == null || value.ToString() == string.Empty)
            {
                value = BusinessConsts.Store?.PrintName;
            }
            return value == null || value.ToString() == string.Empty ? this.PrintFormatDetailInfo.DefaultValue : value;
        }
    }
}
