using System;
using System.Collections.Generic;

namespace WebAppServerApi.Models
{
    /// <summary>
    /// Holds no members of its own; it only groups the driver request types, which are referenced
    /// as TordaLinModel.DriverModel and TordaLinModel.DriverReadWriteModel. Nested public classes
    /// serialize like top-level ones, so moving them out changes only the C# type names.
    /// </summary>
    public class TordaLinModel
    {
		/// <summary>
		/// 驱动
		/// </summary>
		public class DriverModel
		{
			/// <summary>
			/// 通道名
			/// </summary>
			public string ChannelName { get; set; }
			/// <summary>
			/// 文档名
			/// </summary>
			public string DocName { get; set; }
			/// <summary>
			/// 类型
			/// </summary>
			public string Type { get; set; }
			/// <summary>
			/// 配置参数
			/// </summary>
			public Dictionary<string, string> Configurations { get; set; }
			/// <summary>
			/// 配置参数标签
			/// </summary>
			public Dictionary<string, Dictionary<string,string>> ConfigurationsTags { get; set; }
			/// <summary>
			/// 标签列表
			/// </summary>
			public List<string> Tags { get; set; }
		}

		/// <summary>
		/// 驱动读写
		/// </summary>
		public class DriverReadWriteModel
		{
			/// <summary>
			/// 文档名
			/// </summary>
			public string DocName { get; set; }
			/// <summary>
			/// 驱动类型
			/// </summary>
			public string Type { get; set; }
			/// <summary>
			/// 启用
			/// </summary>
			public bool Enable { get; set; }
			/// <summary>
			/// 标签名
			/// </summary>
			public string Tag { get; set; }
			/// <summary>
			/// 时间
			/// </summary>
			public int Time { get; set; }
		}

	}
}
