/*
 * Creates the SQLite tables for every model type that declares [Table] itself, then seeds the
 * default cash-register modules and print templates into them. The seeding runs only after the
 * tables exist, and both seed steps first check what is already stored, so a repeated run adds
 * only what is missing.
 */
using DALLALIN.RENRIRA.AndroidCommon;
using DALLALIN.RENRIRA.AndroidModel;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SQLite;
using System.Reflection;
using Module = DALLALIN.RENRIRA.AndroidModel.Module;

namespace DALLALIN.RENRIRA.AndroidBusiness
{
    public partial class InitBusiness : BaseBusiness
    {
        /// <summary>
        /// 创建数据表：模型中自己声明了[Table]的实体各建一张表（已有的表补上新增的列）；
        /// [Table]会被继承，只从父类继承来的（如ProductExt）只是查询结果，不建表
        /// </summary>
        public async Task CreateTables()
        {
            // IsTableEntity also accepts an inherited [Table], so IsDefined with inherit false is
            // what excludes subclasses that only inherit it.
            var types = typeof(BaseEntity).Assembly.GetTypes()
                .Where(type => IsTableEntity(type) && type.IsDefined(typeof(TableAttribute), false))
                .ToArray();
            // SQLite-net creates the missing tables and adds new columns to existing ones; it
            // keeps existing rows.
            await GetDb().CreateTablesAsync(CreateFlags.None, types);
            await InitModules();
            await InitPrintTemplates();
        }

        /// <summary>
        /// 通用模版（“{小票}_通用模版_{纸宽}”）：随程序带的默认模版，本机没有该键时写入，不覆盖门店自己的模版
        /// </summary>
        private async Task InitPrintTemplates()
        {
            using var reader = new StreamReader(typeof(InitBusiness).Assembly.GetManifestResourceStream("GeneralTemplates.json"));
            // The keys come from every Config row, whatever its group, so any config key that
            // equals a template name blocks that template.
            var keys = (await GetDb().Table<Config>().ToListAsync()).Select(x => x.Keys).ToHashSet();
            // Each top-level JSON property becomes one Config row; for example, a property "A"
            // whose value is an object is stored with Keys "A" and that object as compact JSON in
            // Values.
            var templates = JObject.Parse(await reader.ReadToEndAsync()).Properties().Where(x => !keys.Contains(x.Name)).Select(x => new Config()
            {
                Id = SnowFlakeUtil.GetIdStr(),
                Group = BusinessConsts.PrintTemplate.GroupPrintTemplate,
                Keys = x.Name,
                Values = x.Value.ToString(Formatting.None),
            }).ToList();
            // When nothing is new, the insert and the cache reload are both skipped.
            if (templates.Count > 0)
            {
                await GetDb().InsertAllAsync(templates);
                // 已读入缓存时（如设置恢复后再次创建数据表）重新读入
                if (BusinessDataCache.Cache.Configs != null)
                {
                    await BusinessDataCache.Cache.UpdateCache<Config>();
                }
            }
        }

        /// <summary>
        /// 收银页的模块（快捷栏与“更多”菜单）：本机没有时写入默认的模块
        /// </summary>
        private async Task InitModules()
        {
            var area = ModuleArea.Android.ToString();
            // Even one existing Android-area module skips the whole default list, so defaults are
            // never merged into an existing list.
            if (await GetDb().Table<Module>().Where(x => x.Area == area).CountAsync() > 0)
            {
                return;
            }
            var modules = new (string Code, string Name, int ShowFlag)[]
            {
                (ModuleCodes.Quantity, "数量", 1), (ModuleCodes.ChangePrice, "改价", 1), (ModuleCodes.Discount, "折扣", 1), (ModuleCodes.Delete, "删除", 1),
                (ModuleCodes.HangOrder, "挂单", 1), (ModuleCodes.TakeOrder, "取单", 1), (ModuleCodes.OrderDiscount, "整单折扣", 1), (ModuleCodes.Search, "查询", 1),
                (ModuleCodes.Bargain, "议价", 0), (ModuleCodes.OrderBargain, "整单议价", 0), (ModuleCodes.Gift, "赠送", 0), (ModuleCodes.Spec, "规格", 0),
                (ModuleCodes.Make, "做法", 0), (ModuleCodes.Sales, "营业员", 0), (ModuleCodes.WeightRound, "称重取整", 0), (ModuleCodes.PromotionPlan, "促销方案", 0),
                (ModuleCodes.GiftProduct, "选赠品", 0), (ModuleCodes.NewProduct, "新建商品", 0), (ModuleCodes.AIRecognize, "AI识别", 0), (ModuleCodes.Clear, "清空", 0),
                (ModuleCodes.Deposit, "寄存", 0), (ModuleCodes.TakeDeposit, "取件", 0),
                (ModuleCodes.Checkout, "结账", 1), (ModuleCodes.Refund, "退货", 0), (ModuleCodes.ReserveFund, "备用金", 0),
            };
            // OrderNo follows array position from 1, so Quantity gets 1 and ReserveFund, the 25th
            // entry, gets 25.
            await GetDb().InsertAllAsync(modules.Select((x, i) => new Module()
            {
                Id = SnowFlakeUtil.GetIdStr(),
                Area = area,
                Code = x.Code,
                Name = x.Name,
                OrderNo = i + 1,
                ShowFlag = x.ShowFlag,
            }));
        }

        /// <summary>
        /// Only classes carrying SQLite-net's [Table] attribute count as table entities; unmarked
        /// model classes return false.
        /// </summary>
        private bool IsTableEntity(Type type)
        {
            // GetCustomAttribute returns null when absent and throws if the attribute appears more
            // than once.
            var attribute = type.GetCustomAttribute(typeof(TableAttribute)) as TableAttribute;
            return attribute != null;
        }
    }
}
