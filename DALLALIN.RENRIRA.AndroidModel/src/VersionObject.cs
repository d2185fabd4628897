using System;

namespace DALLALIN.RENRIRA.AndroidModel.VModels
{
	/// <summary>
	/// 版本信息
	/// </summary>
	[Serializable]
	public class VersionObject
    {
		/// <summary>
		/// 终端类型(PDWPOS_NET_POS_BLUETTH)
		/// </summary>
		public string terminalType { get; set; }

		/// <summary>
		/// 版本号
		/// </summary>
		public string versionNum { get; set; }

        /// <summary>
        /// 是否有新版本
        /// </summary>
		public bool hasNew { get; set; }

		/// <summary>
		/// 启动应用
		/// </summary>
		public string startApplication { get; set; }

		/// <summary>
		/// 文件大小
		/// </summary>
		public long length { get; set; }

		/// <summary>
		/// 文件校验码
		/// </summary>
		public string checkNum { get; set; }

		/// <summary>
		/// 自动上传日志
		/// </summary>
		public string uploadLog { get; set; }

        /// <summary>
        /// 强制更新
        /// </summary>
		public int forceUpload { get; set; }

		/// <summary>
		/// 更新说明
		/// </summary>
		public string description { get; set; }

		/// <summary>
		/// 下载地址
		/// </summary>
		public string url { get; set; }

        /// <summary>
        /// 日志上传接口
        /// </summary>
        public string uploadFile { get; set; }
    }
}
