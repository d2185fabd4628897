/*
 * Fetches product settings by calling the inherited Post with only the operation name
 * product.setting and no request object.
 */
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Product;

namespace DALLALIN.RENRIRA.SELVITIA.Business.APIs.Product;

public class ProductApi : BaseApi
{
    /// <summary>
    /// 获取商品设置
    /// </summary>
    public async Task<ProductSettingVModel> ProductSetting()
    {
        return await Post<ProductSettingVModel>("product.setting");
    }

}
