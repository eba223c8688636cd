namespace WebAppServerApi.Models
{
	/// <summary>
	/// 发送模型
	/// </summary>
	public class SendModel
	{
		/// <summary>
		/// 消息组
		/// </summary>
		public string Group { get; set; }
		/// <summary>
		/// 优先级
		/// </summary>
		public int Priority { get; set; }
		/// <summary>
		/// 信息
		/// </summary>
		public string Message { get; set; }
	}
}
