/*
 * Returns the child entries of one top-level category in the cached base-parameter list. A
 * category is an entry whose ParentId is null, empty or "0", and its children are the entries
 * whose ParentId equals the category's Id.
 */
using DALLALIN.RENRIRA.AndroidModel;

namespace DALLALIN.RENRIRA.AndroidBusiness.Utils
{
    public class BaseParameterUtils
    {
        private static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();
        /// <summary>
        /// 获取原因列表
        /// </summary>
        /// <returns></returns>
        public static List<BaseParameter> GetDetailReason(string code)
        {
            List<BaseParameter> list = new List<BaseParameter>();
            try
            {
                // A missing cache, an unknown code or any exception leaves the result as an empty
                // list, never null; exceptions are logged first.
                List<BaseParameter> baseParameters = BusinessDataCache.Cache.BaseParameters;

                if (baseParameters != null)
                {
                    List<BaseParameter> baseParameterCategroies = baseParameters.FindAll(x => string.IsNullOrEmpty(x.ParentId) || x.ParentId == "0");

                    if (baseParameterCategroies != null)
                    {
                        // The first category whose Code matches exactly, case-sensitively, wins.
                        // For example, a category with Id "12" returns every entry whose ParentId
                        // is "12".
                        BaseParameter? category = baseParameterCategroies.Find(x => x.Code == code);

                        if (category != null)
                        {
                            list = baseParameters.FindAll(x => object.Equals(x.ParentId, category.Id));
                        }
                    }
                }
            }
            catch (Exception ex) 
            { 
                logger.Error(ex, "获取辅助信息—原因异常"); 
            }
            return list;
        }
    }
}
