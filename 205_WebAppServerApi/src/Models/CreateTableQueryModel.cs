namespace WebAppServerApi.Models
{
	/// <summary>
	/// 创建表查询模型
	/// </summary>
    public class CreateTableQueryModel
    {
		/// <summary>
		/// 文档名称
		/// </summary>
		public string DocName { get; set; }

		/// <summary>
		/// 查询名
		/// </summary>
		public string QueryName { get; set; }
		/// <summary>
		/// 表名
		/// </summary>
		public string TableName { get; set; }
		/// <summary>
		/// 关键值
		/// </summary>
		public string Key { get; set; }
		/// <summary>
		/// 值
		/// </summary>
		public string Value { get; set; }
		/// <summary>
		/// 时间戳
		/// </summary>
		public string Ts { get; set; }
		/// <summary>
		/// 质量
		/// </summary>
		public string Quality { get; set; }

	}
}
