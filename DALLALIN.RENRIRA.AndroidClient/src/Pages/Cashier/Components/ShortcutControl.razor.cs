/*
 * Supplies the cashier shortcut bar. Once at init it loads from the cache the Android-area modules
 * in OrderNo order, the key bindings of the cashier group, and the modules flagged to show;
 * HookKeyName then looks up a module's key in those bindings.
 */
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidBusiness;
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidModel.DataModels;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Cashier.Components
{
    public partial class ShortcutControl:BaseComponent
    {
        /// <summary>
        /// 鼠标按下事件
        /// </summary>
        [Parameter]
        public EventCallback<Module> OnMouseDown { get; set; }
        /// <summary>
        /// _dataSource and _hookKeyDataSource start null; showShortcutItem has no initial value.
        /// </summary>
        private List<Module> _dataSource = null;
        public List<HookKeyItem>  _hookKeyDataSource = null;

        public List<Module> showShortcutItem;

        /// <summary>
        /// “更多”的模块编码（打开更多菜单）
        /// </summary>
        public const string MoreCode = ModuleCodes.More;

        /// <summary>
        /// 收银页的全部模块（按排序）
        /// </summary>
        public List<Module> DataSource => _dataSource;

        protected override void OnInitialized()
        {
            base.OnInitialized();
            // Area is compared as a string with the enum name, so only modules stored with exactly
            // that name are kept.
            _dataSource = (BusinessDataCache.Cache.Modules ?? new List<Module>())
                .FindAll(x => x.Area == ModuleArea.Android.ToString())
                .OrderBy(x => x.OrderNo).ToList();
            _hookKeyDataSource = (BusinessDataCache.Cache.HookKeyItems ?? new List<HookKeyItem>())
                .FindAll(x => x.Group == HookKeyGroupEnum.Cashier.ToString());
            showShortcutItem = _dataSource.FindAll(x => x.ShowFlag == 1);
        }

        /// <summary>
        /// 更多：其余模块
        /// </summary>
        private Task OnMore()
        {
            // The More entry is built here and is not in the data source; its Code lets the
            // handler tell it apart from real modules.
            return OnMouseDown.InvokeAsync(new Module() { Code = MoreCode, Name = "更多" });
        }

        /// <summary>
        /// 模块设置的快捷键
        /// </summary>
        public string HookKeyName(Module module)
        {
            // Returns null when no key is bound to the module; with several bindings the first one
            // wins.
            return _hookKeyDataSource?.FirstOrDefault(x => x.Module == module.Code)?.KeyCode;
        }
    }
}
