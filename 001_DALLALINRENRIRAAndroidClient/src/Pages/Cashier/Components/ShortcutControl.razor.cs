using DALLALIN.RENRIRA.AndroidModel;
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

    }
}
