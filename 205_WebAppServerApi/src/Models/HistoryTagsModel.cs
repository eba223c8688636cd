using System.Collections.Generic;

namespace WebAppServerApi.Models
{
	/// <summary>
	/// 添加标签数据库模型
	/// </summary>
	public class AppendTagsDatabaseModel
	{
		/// <summary>
		/// 数据库文档名称
		/// </summary>
		public string DocName { get; set; }
		/// <summary>
		/// 标签字典
		/// </summary>
		public Dictionary<string, string> Tags { get; set; }
	}

	/// <summary>
	/// 从数据库移除标签模型
	/// </summary>
    public class RemoveTagsFromDatabaseModel
    {
		/// <summary>
		/// 数据库文档名称
		/// </summary>
		public string DocName { get; set; }
		/// <summary>
		/// 要移除的标签列表
		/// </summary>
		public List<string> Tags { get; set; }
	}
}
