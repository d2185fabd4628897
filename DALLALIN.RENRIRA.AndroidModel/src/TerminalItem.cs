using System;
using Newtonsoft.Json;
using DALLALIN.RENRIRA.AndroidCommon;

namespace DALLALIN.RENRIRA.AndroidModel.VModels
{
	/// <summary>
	/// 终端
	/// </summary>
	[Serializable]
	[JsonObject(MemberSerialization.OptIn)]
	public class TerminalItem : IEquatable<TerminalItem>
    {
        /// <summary>
        /// 设备名称
        /// </summary>
        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

		/// <summary>
		/// 设备串口
		/// </summary>
		[JsonProperty(PropertyName = "port")]
		public string Port { get; set; }

		/// <summary>
		/// 参数
		/// </summary>
		[JsonProperty(PropertyName = "parameter")]
		public TerminalParameter Parameter { get; set; }

		/// <summary>
		/// 是否相同
		/// </summary>
		/// <param name="other"></param>
		/// <returns></returns>
		public bool Equals(TerminalItem other)
		{
			// A null item never equals an instance.
			if (other == null)
			{
				return false;
			}

			// Equality compares the serialized JSON text. Only JsonProperty members count,
			// including every value inside Parameter.
			return JsonUtils.Serialize(this).Equals(JsonUtils.Serialize(other));
		}
	}
}
