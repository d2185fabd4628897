using DALLALIN.RENRIRA.AndroidCommon;
using DALLALIN.RENRIRA.AndroidModel;
using SQLite;
using System.Reflection;

namespace DALLALIN.RENRIRA.AndroidBusiness
{
    public partial class InitBusiness : BaseBusiness
    {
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
