/// <summary>
///  Android平台的应用程序所有资源的自动生成类。
///  不要修改此文件中的任何内容，因为在您添加或删除资源时构建过程会重新生成它。
/// </summary>
namespace DALLALIN.RENRIRA.SELVITIA.Business {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Android.Resource.Designer", "9.0.0.0")]
    public partial class Resource : global::_Microsoft.Android.Resource.Designer.Resource {
        public Resource() : base() {
        }
    }
}
