/*
 * Reorders the cashier-page modules. OnInitialized takes deep copies of the Android modules in
 * OrderNo order, and Move swaps the selected one with a neighbour. Save renumbers OrderNo from 1
 * in list order, writes the copies back and refreshes the module cache.
 */
using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Caching.Memory;
using DALLALIN.RENRIRA.AndroidClient.Data;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidBusiness;
using DALLALIN.RENRIRA.AndroidModel.VModels.Api;
using System.Collections.Generic;
namespace DALLALIN.RENRIRA.AndroidClient.Pages.Settings
{
    [Route("/menusetting")]
    public partial class MenuSetting : BasePage
    {
        #region
        /// <summary>
        /// The module list starts empty.
        /// </summary>
        private List<Module> _modules = new List<Module>();

        /// <summary>
        /// Id of the module that Move acts on.
        /// </summary>
        string selectedId = "";

        /// <summary>
        /// This starts true, so the page begins in the loading state.
        /// </summary>
        private bool isLoading = true;
        #endregion

        /// <summary>
        /// 模块的位置（ShowFlag）：快捷栏、更多，隐藏的不在收银页出现
        /// </summary>
        static readonly (int Flag, string Text)[] Places = { (1, "快捷栏"), (0, "更多"), (HideFlag, "隐藏") };

        /// <summary>
        /// 隐藏的模块的 ShowFlag
        /// </summary>
        public const int HideFlag = -1;

        protected override void OnInitialized()
        {
            base.OnInitialized();
            // 复制一份编辑，保存时才写回
            _modules = (BusinessDataCache.Cache.Modules ?? new List<Module>())
                .FindAll(x => x.Area == ModuleArea.Android.ToString())
                .OrderBy(x => x.OrderNo)
                .Select(x => DALLALIN.RENRIRA.SELVITIA.Common.ObjectCopyUtil.DeepCloneByEmit(x))
                .ToList();
            isLoading = false;
        }

        /// <summary>
        /// 选中的模块上移或下移一位
        /// </summary>
        private void Move(int step)
        {
            // Gives -1 when nothing is selected.
            var index = _modules.FindIndex(x => x.Id == selectedId);
            // Moves past either end are ignored: with three modules, step -1 on the first or +1 on
            // the last does nothing.
            if (index < 0 || index + step < 0 || index + step >= _modules.Count)
            {
                return;
            }
            (_modules[index], _modules[index + step]) = (_modules[index + step], _modules[index]);
        }

        /// <summary>
        /// 保存模块的顺序与位置，收银页的快捷栏与更多菜单按它显示
        /// </summary>
        private async Task Save()
        {
            // Position becomes OrderNo, so the first module gets 1.
            for (var i = 0; i < _modules.Count; i++)
            {
                _modules[i].OrderNo = i + 1;
            }
            await Invoke(async () =>
            {
                await BusinessDataCache.Cache.Update(_modules);
                // Refreshes the cached modules after the update.
                await BusinessDataCache.Cache.UpdateCache<Module>();
                return true;
            });
            await AlertDialog.ShowConfirm("菜单设置已保存", "提示", false);
        }
    }
}
