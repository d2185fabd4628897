/*
 * Exposes product settings by awaiting a single ProductApi call and returning its view model
 * unchanged, with no checks or changes.
 */
using DALLALIN.RENRIRA.SELVITIA.Business.APIs.Product;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Product;

namespace DALLALIN.RENRIRA.SELVITIA.Business.Services.Product;

public class ProductService(ProductApi api) : BaseService
{
    /// <summary>
    /// 商品设置
    /// </summary>
    /// <returns></returns>
    public async Task<ProductSettingVModel> ProductSetting()
    {
        return await api.ProductSetting();
    }
}
