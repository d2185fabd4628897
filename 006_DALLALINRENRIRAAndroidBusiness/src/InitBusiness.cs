using DALLALIN.RENRIRA.AndroidCommon;
using DALLALIN.RENRIRA.AndroidModel;
using SQLite;
using System.Reflection;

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
            var types = typeof(BaseEntity).Assembly.GetTypes()
                .Where(type => IsTableEntity(type) && type.IsDefined(typeof(TableAttribute), false))
                .ToArray();
            await GetDb().CreateTablesAsync(CreateFlags.None, types);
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
