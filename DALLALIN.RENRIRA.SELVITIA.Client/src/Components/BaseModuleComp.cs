/*
 * Binds a Blazor component to its own JavaScript module. During OnInitializedAsync, OnLoadJSModule
 * reads ModuleAutoLoaderAttribute from the concrete component type. Without the attribute nothing
 * is imported, Module stays null and every Invoke helper does nothing or returns default. With it,
 * the attribute's flags are copied, an optional DotNetObjectReference is created for JS callbacks,
 * the script is imported and wrapped in JSModule, and its init is called with Id. DisposeAsync
 * undoes this in reverse order: it drops the interop reference, calls the module's dispose with
 * Id, and then releases the module.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using DALLALIN.RENRIRA.SELVITIA.Client.Common;
using DALLALIN.RENRIRA.SELVITIA.Common;
using DALLALIN.RENRIRA.SELVITIA.Common.Attributes;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components
{
    public abstract class BaseModuleComp : BaseComp
    {

        public virtual string Id { get; set; }


        /// <summary>
        /// 组件的JS对象的引用
        /// </summary>
        protected JSModule Module { get; set; }


        protected string ModulePath { get; set; }

        /// <summary>
        /// js 回调 需要
        /// </summary>
        protected DotNetObjectReference<BaseModuleComp> Interop { get; set; }

        /// <summary>
        /// 是否自动调用初始化 调用js的init方法
        /// </summary>
        protected bool AutoInvokeInit { get; set; } = true;
        /// <summary>
        /// 是否自动调用销毁 调用js的dispose方法
        /// </summary>
        protected bool AutoInvokeDispose { get; set; } = true;


        public BaseModuleComp()
        {
            // Each instance gets its own generated id in the constructor. JS init and dispose
            // receive this id, so it is what the script uses to tell instances apart.
            Id = "comp_" + SnowFlakeUtil.GetIdStr();
        }
        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            // The import and the JS init both run here, during initialisation and before the first
            // render.
            await OnLoadJSModule();
        }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {

            await base.OnAfterRenderAsync(firstRender);
        }
        protected virtual async Task OnLoadJSModule()
        {
             Type type = GetType();
            var attr = type.GetCustomAttribute<ModuleAutoLoaderAttribute>();
            if (attr != null)
            {
                // The attribute values replace the property defaults of true, so the attribute is
                // what decides whether init and dispose are called.
                AutoInvokeDispose = attr.AutoInvokeDispose;
                AutoInvokeInit = attr.AutoInvokeInit;
                if (attr.JSObjectReference)
                {
                    Interop = DotNetObjectReference.Create(this);
                }

                // The path comes through the virtual LoadModulePath, so a subclass can change
                // where the script is loaded from.
                ModulePath = LoadModulePath(attr, type);

                // An override of LoadModulePath can return null or empty to skip the import.
                // LoadJsPath itself always returns a path that starts with "./".
                if (!ModulePath.IsNullOrEmpty())
                {
                    // Calls the browser's dynamic import through JS interop. The returned
                    // IJSObjectReference stays alive until DisposeAsync releases it.
                    var module = await JSRuntime.InvokeAsync<IJSObjectReference>("import", ModulePath);

                    Module = new JSModule(module);
                    if (AutoInvokeInit)
                    {
                        await InvokeInitAsync();
                    }
                }
            }
        }

        protected virtual string LoadModulePath(ModuleAutoLoaderAttribute attr, Type type)
        {
            return LoadJsPath(attr, type);
        }
        /// <summary>
        /// 加载js模块地址
        /// </summary>
        /// <param name="attr"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        protected virtual string LoadJsPath(ModuleAutoLoaderAttribute attr, Type type)
        {
            string jsPath;
            // Example: if GetTypeModuleName returns "Comps/Demo", the path is
            // "./Comps/Demo.razor.js". If the attribute Path is "js/a.js", the path is
            // "./js/a.js".
            if (string.IsNullOrEmpty(attr.Path))
            {
                var typeModuleName = type.GetTypeModuleName();
                jsPath = $"./{typeModuleName}.razor.js";
            }
            else
            {
                jsPath = $"./{attr.Path}";

            }
            return jsPath;
        }
        #region JS互操作函数

        /// <summary>
        /// 初始化模块
        /// </summary>
        /// <returns></returns>
        protected virtual Task InvokeInitAsync()
        {
            // Passes Id so the script can associate its state with this component instance.
            return InvokeVoidAsync("init", Id);
        }

        #region Void类型

        protected Task InvokeVoidAsync(string identifier, params object[] args)
        {
            // Passes CancellationToken.None explicitly so the token overload is chosen rather than
            // the TimeSpan one.
            return InvokeVoidAsync(identifier, CancellationToken.None, args);
        }

        protected async Task InvokeVoidAsync(
            string identifier,
            TimeSpan timeout,
            params object[] args)
        {
            // When no module was loaded, the call completes without doing anything.
            if (Module != null)
            {
                await Module.InvokeVoidAsync(identifier, timeout, args);
            }
        }

        protected async Task InvokeVoidAsync(
            string identifier,
            CancellationToken cancellationToken = default,
            params object[] args)
        {
            if (Module != null)
            {
                await Module.InvokeVoidAsync(identifier, cancellationToken, args);
            }
        }

        #endregion
        
        #region 指定类型

        protected Task<TValue> InvokeAsync<
            [DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.All)] 
            TValue>(string identifier, params object[] args)
        {
            return InvokeAsync<TValue>(identifier, CancellationToken.None, args);

        }

        protected async Task<TValue> InvokeAsync<
            [DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.All)] 
            TValue>(string identifier, TimeSpan timeout, params object[] args)
        {
            // Returns default(TValue) when no module is loaded, so a caller cannot tell a missing
            // module from a JS call that returned a default value.
            var result = default(TValue);
            if (Module != null)
            {
                result = await Module.InvokeAsync<TValue>(identifier, timeout, args);
            }
            return result;
        }

        protected async Task<TValue> InvokeAsync<
            [DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.All)]
            TValue>(string identifier, CancellationToken cancellationToken = default, params object[] args)
        {
            var result = default(TValue);
            if (Module != null)
            {
                result = await Module.InvokeAsync<TValue>(identifier, cancellationToken, args);
            }
            return result;
        }
        #endregion


        #endregion

        /// <summary>
        /// Order matters here. The interop reference is released first, then the module's dispose
        /// runs while Module is still set, and only then is the module released and nulled. After
        /// that, later Invoke calls do nothing.
        /// </summary>
        protected override async ValueTask DisposeAsync(bool disposing)
        {
            ConsoleLog($"Dispose {GetType().Name}");
            if (disposing)
            {
                //调用完Dispose后，这个组件就无效了
                Interop?.Dispose();
                if (Module != null)
                {
                    //自动调用销毁
                    if (AutoInvokeDispose)
                    {
                        // This must run before Module.DisposeAsync, because InvokeVoidAsync needs
                        // a live module.
                        await JsModuleDispose();
                    }
                    await Module.DisposeAsync();
                    Module = null;

                }
            }

            // Tells the GC not to run a finalizer for this object after disposal.
            GC.SuppressFinalize(this);
        }
        protected virtual async Task JsModuleDispose()
        {
            await InvokeVoidAsync("dispose", Id);
        }
        
    }
}
