namespace DALLALIN.RENRIRA.SELVITIA.Common.Attributes
{
    /// <summary>
    /// 组件自动加载js模块
    /// Path为空时按类型加载同名的 .razor.js
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class ModuleAutoLoaderAttribute : Attribute
    {
        public ModuleAutoLoaderAttribute()
        {
        }

        public ModuleAutoLoaderAttribute(string path)
        {
            Path = path;
        }

        /// <summary>
        /// 模块地址
        /// </summary>
        public string Path { get; set; }

        /// <summary>
        /// 加载后自动调用init
        /// </summary>
        public bool AutoInvokeInit { get; set; } = true;

        /// <summary>
        /// 释放时自动调用dispose
        /// </summary>
        public bool AutoInvokeDispose { get; set; } = true;

        /// <summary>
        /// 创建.NET对象引用供js回调
        /// </summary>
        public bool JSObjectReference { get; set; }
    }
}
