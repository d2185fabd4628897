namespace DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api
{
    /// <summary>
    /// 接口响应数据
    /// </summary>
    /// <typeparam name="T">data数据对象</typeparam>
    public class ResponseData<T> : ResponseData
    {
        /// <summary>
        /// 数据对象
        /// </summary>
        public T data { get; set; }

        /// <summary>
        /// When compress is true the payload travels in compress_data instead of data, so readers
        /// must check this flag first.
        /// </summary>
        public string compress_data { get; set; }
        public bool compress { get; set; }
    }
}
