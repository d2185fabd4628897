/*
 * Lets file picker subclasses narrow the file types offered; the base returns null, which means no
 * restriction.
 */
using Microsoft.Maui.Storage;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components
{
    /// <summary>
    /// 文件选择组件基类：可选的文件类型
    /// </summary>
    public partial class BaseFilePickerComp
    {
        /// <summary>
        /// 选择器提供的文件类型；null：所有文件。子类覆盖（如图片选择：FilePickerFileType.Images）
        /// </summary>
        protected virtual FilePickerFileType GetFileType()
        {
            return null;
        }
    }
}
