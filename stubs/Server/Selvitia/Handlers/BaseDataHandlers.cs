// Stand-in for the backend that can't be had: the SELVITIA base-data lists (002 BaseDataApi), filtered by the
// request's ids/id/no/keyword/limit (and parentCode, storeId, workerType, areaId where the request carries them).
// A plain list gives the enabled rows (and, for stores and warehouses, only those linked to the signed-in
// worker's store); an "all." list, or isAll, also gives the disabled ones.
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.BaseData;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.BaseData;

namespace StandIn.Server.Selvitia.Handlers
{
    public static class BaseDataHandlers
    {
        public static void Register(SelvitiaBackend backend)
        {
            backend.Register("store.list", call => StoreList(call, false));
            backend.Register("all.store.list", call => StoreList(call, true));
            backend.Register("warehouse.list", call => WarehouseList(call, false));
            backend.Register("all.warehouse.list", call => WarehouseList(call, true));
            backend.Register("category.list", CategoryList);
            backend.Register("all.category.list", CategoryList);
            backend.Register("brand.list", BrandList);
            backend.Register("all.brand.list", BrandList);
            backend.Register("pay.mode.list", PayModeList);
            backend.Register("base.parameter.list", BaseParameterList);
            backend.Register("supplier.list", call => SupplierList(call, false));
            backend.Register("all.supplier.list", call => SupplierList(call, true));
            backend.Register("worker.list", call => WorkerList(call, false));
            backend.Register("all.worker.list", call => WorkerList(call, true));
            backend.Register("customer.area.list", CustomerAreaList);
            backend.Register("customer.level.list", CustomerLevelList);
            backend.Register("customer.route.list", CustomerRouteList);
            backend.Register("member.type.list", MemberTypeList);
            backend.Register("member.card.type.list", MemberCardTypeList);
            backend.Register("member.level.list", MemberLevelList);
            backend.Register("member.tags", MemberTags);
        }

        #region 通用过滤

        /// <summary>
        /// Applies the filters every BaseDataRequest carries: ids, id, no (exact code), keyword (in code or name),
        /// then limit.
        /// </summary>
        private static List<T> Filter<T>(IEnumerable<T> rows, BaseDataRequest req, Func<T, long> id, Func<T, string> no, params Func<T, string>[] keywordOf)
        {
            if (req.ids != null && req.ids.Count > 0)
            {
                rows = rows.Where(o => req.ids.Contains(id(o)));
            }
            if (req.id > 0)
            {
                rows = rows.Where(o => id(o) == req.id);
            }
            if (!string.IsNullOrEmpty(req.no))
            {
                rows = rows.Where(o => no(o) == req.no);
            }
            if (!string.IsNullOrWhiteSpace(req.keyword))
            {
                var keyword = req.keyword.Trim();
                rows = rows.Where(o => Contains(no(o), keyword) || keywordOf.Any(f => Contains(f(o), keyword)));
            }
            if (req.limit > 0)
            {
                rows = rows.Take(req.limit);
            }
            return rows.ToList();
        }

        private static bool Contains(string value, string keyword) =>
            value != null && value.Contains(keyword, StringComparison.OrdinalIgnoreCase);

        #endregion

        #region 门店/仓库

        /// <summary>
        /// Stores the signed-in worker may work in: every store for a head-store worker, else the worker's own store.
        /// </summary>
        private static IEnumerable<StoreVModel> LinkedStores(ApiCall call)
        {
            var session = call.NeedSession();
            return call.Data.stores.Where(o => session.IsHeadStore || o.id == session.BelongStoreId);
        }

        private static object StoreList(ApiCall call, bool all)
        {
            var req = call.Body<BaseDataRequest>();
            all |= req.isAll;
            var rows = all
                ? call.Data.stores.Where(o => o.deleteFlag == 0)
                : LinkedStores(call).Where(o => o.deleteFlag == 0 && o.status == 1);
            return Filter(rows, req, o => o.id, o => o.code, o => o.name);
        }

        private static object WarehouseList(ApiCall call, bool all)
        {
            var req = call.Body<BaseDataRequest>();
            all |= req.isAll;
            IEnumerable<WarehouseVModel> rows;
            if (all)
            {
                rows = call.Data.warehouses.Where(o => o.deleteFlag == 0);
            }
            else
            {
                var storeIds = LinkedStores(call).Select(o => o.id).ToList();
                rows = call.Data.warehouses.Where(o => o.deleteFlag == 0 && o.status == 1 && storeIds.Contains(o.storeId));
            }
            return Filter(rows, req, o => o.id, o => o.no, o => o.name);
        }

        #endregion

        #region 商品类别/品牌/供应商

        private static object CategoryList(ApiCall call)
        {
            var req = call.Body<BaseDataRequest>();
            return Filter(call.Data.categories, req, o => o.id, o => o.code, o => o.name);
        }

        private static object BrandList(ApiCall call)
        {
            var req = call.Body<BaseDataRequest>();
            var rows = call.Data.brands.Where(o => o.deleteFlag == 0).OrderBy(o => o.orderNo).ThenBy(o => o.id);
            return Filter(rows, req, o => o.id, o => o.brandNo, o => o.name);
        }

        /// <summary>
        /// 供应商：普通列表不含冻结业务的供应商
        /// </summary>
        private static object SupplierList(ApiCall call, bool all)
        {
            var req = call.Body<BaseDataRequest>();
            all |= req.isAll;
            var rows = call.Data.suppliers.Where(o => all || o.frozenBusiness == 0).OrderBy(o => o.orderNo).ThenBy(o => o.id);
            return Filter(rows, req, o => o.id, o => o.no, o => o.name, o => o.contacts, o => o.mobile);
        }

        #endregion

        #region 支付方式/基础参数

        private static object PayModeList(ApiCall call)
        {
            var req = call.Body<BaseDataRequest>();
            var rows = call.Data.payModes.Where(o => o.deleteFlag == 0).OrderBy(o => o.orderNo).ThenBy(o => o.no);
            return Filter(rows, req, o => o.id, o => o.no, o => o.name);
        }

        /// <summary>
        /// 基础参数：按父级编码（parentCode）或父级编号（parentId，即父项的id）取子项
        /// </summary>
        private static object BaseParameterList(ApiCall call)
        {
            var req = call.Body<BaseDataForBaseParameterRequest>();
            IEnumerable<BaseParameterVModel> rows = call.Data.baseParameters;
            if (!string.IsNullOrEmpty(req.parentCode))
            {
                rows = rows.Where(o => string.Equals(o.parentCode, req.parentCode, StringComparison.OrdinalIgnoreCase));
            }
            if (req.parentId > 0)
            {
                var parentCode = call.Data.baseParameters.FirstOrDefault(o => o.id == req.parentId)?.code;
                rows = rows.Where(o => parentCode != null && string.Equals(o.parentCode, parentCode, StringComparison.OrdinalIgnoreCase));
            }
            return Filter(rows, req, o => o.id, o => o.code, o => o.name);
        }

        #endregion

        #region 员工

        /// <summary>
        /// 员工：可按所属门店与员工类型（type 为逗号分隔的类型号）过滤
        /// </summary>
        private static object WorkerList(ApiCall call, bool all)
        {
            var req = call.Body<BaseDataForWorkerRequest>();
            all |= req.isAll;
            IEnumerable<SeedWorker> rows = call.Data.workers.Where(o => o.deleteFlag == 0 && (all || o.status == 1));
            if (req.storeId > 0)
            {
                rows = rows.Where(o => o.storeId == req.storeId);
            }
            if (req.workerType > 0)
            {
                var type = req.workerType.ToString();
                rows = rows.Where(o => (o.type ?? string.Empty).Split(',', StringSplitOptions.TrimEntries).Contains(type));
            }
            return Filter(rows, req, o => o.id, o => o.no, o => o.name, o => o.mobile).Select(o => o.ToVModel()).ToList();
        }

        #endregion

        #region 客户

        private static object CustomerAreaList(ApiCall call)
        {
            var req = call.Body<BaseDataRequest>();
            return Filter(call.Data.customerAreas, req, o => o.id, o => o.code, o => o.name);
        }

        private static object CustomerLevelList(ApiCall call)
        {
            var req = call.Body<BaseDataRequest>();
            return Filter(call.Data.customerLevels, req, o => o.id, o => o.code, o => o.name);
        }

        /// <summary>
        /// 客户线路：areaId 为 0 时取全部片区
        /// </summary>
        private static object CustomerRouteList(ApiCall call)
        {
            var req = call.Body<BaseDataForCustomerRouteRequest>();
            var rows = call.Data.customerRoutes.Where(o => o.deleteFlag == 0 && (req.areaId == 0 || o.areaId == req.areaId));
            return Filter(rows, req, o => o.id, o => o.code, o => o.name);
        }

        #endregion

        #region 会员

        // 默认项排在最前（取第一条即默认项）

        private static object MemberTypeList(ApiCall call)
        {
            var req = call.Body<BaseDataRequest>();
            var rows = call.Data.memberTypes.Where(o => o.deleteFlag == 0 && (req.isAll || o.enable == 1))
                .OrderByDescending(o => o.defaultFlag).ThenBy(o => o.id);
            return Filter(rows, req, o => o.id, o => o.no, o => o.name);
        }

        private static object MemberCardTypeList(ApiCall call)
        {
            var req = call.Body<BaseDataRequest>();
            var rows = call.Data.memberCardTypes.Where(o => o.deleteFlag == 0 && (req.isAll || o.enable == 1))
                .OrderByDescending(o => o.defaultFlag).ThenBy(o => o.id);
            return Filter(rows, req, o => o.id, o => o.no, o => o.name);
        }

        private static object MemberLevelList(ApiCall call)
        {
            var req = call.Body<BaseDataRequest>();
            var rows = call.Data.memberLevels.Where(o => o.deleteFlag == 0 && (req.isAll || o.enable == 1))
                .OrderByDescending(o => o.defaultFlag).ThenBy(o => o.level).ThenBy(o => o.id);
            return Filter(rows, req, o => o.id, o => o.no, o => o.name);
        }

        /// <summary>
        /// 会员标签：按分组返回启用的分组及其启用的标签
        /// </summary>
        private static object MemberTags(ApiCall call)
        {
            var tags = call.Data.memberTags.Where(o => o.deleteFlag == 0 && o.enable == 1).ToList();
            return call.Data.memberTagGroups
                .Where(o => o.deleteFlag == 0 && o.enable == 1)
                .OrderBy(o => o.orderNo).ThenBy(o => o.id)
                .Select(g => new MemberTagGroupFullVModel
                {
                    Group = g,
                    Tags = tags.Where(t => t.groupId == g.id).OrderBy(t => t.orderNo).ThenBy(t => t.id).ToList(),
                })
                .ToList();
        }

        #endregion
    }
}
