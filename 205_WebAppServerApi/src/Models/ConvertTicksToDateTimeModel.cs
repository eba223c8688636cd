namespace WebAppServerApi.Models
{
	/// <summary>
	/// 将Ticks转换位DateTime模型
	/// </summary>
	public class ConvertTicksToDateTimeModel
	{
		/// <summary>
		/// 是否DateTime采用UTC
		/// </summary>
		public bool IsUTC { get; set; }
		/// <summary>
		/// Ticks值
		/// </summary>
		public long Ticks { get; set; }
	}
}
