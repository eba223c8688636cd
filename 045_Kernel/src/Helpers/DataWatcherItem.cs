namespace Kernel.Helpers
{
	/// <summary>
	/// 监视项
	/// </summary>
	public class DataWatcherItem
	{

		/// <summary>
		/// 变量名称
		/// </summary>
		public string TagName { get; set; }

		/// <summary>
		/// 变量行类型
		/// </summary>
		public Tag.RowStructType RowType { get; set; }

		/// <summary>
		/// 变量类型
		/// </summary>
		public string Type { get; set; }

		/// <summary>
		/// 变量索引
		/// </summary>
		public string Index { get; set; }

		/// <summary>
		/// 构造方法
		/// </summary>
		/// <param name="tagName">变量名称</param>
		/// <param name="rowType">变量行类型</param>
		/// <param name="type">变量类型</param>
		public DataWatcherItem(string tagName, Tag.RowStructType rowType, string type) :
			this(tagName, rowType, type, "")
		{
		}

		/// <summary>
		/// 构造方法
		/// </summary>
		/// <param name="tagName">变量名称</param>
		/// <param name="rowType">变量行类型</param>
		/// <param name="type">变量类型</param>
		/// <param name="index">A区的索引</param>
		public DataWatcherItem(string tagName, Tag.RowStructType rowType, string type, string index)
		{
			// Both constructors end here; the three-argument form passes an empty Index, so Index
			// is never null from that path, but a caller of this overload may still pass null.
			TagName		= tagName;
			RowType		= rowType;
			Type		= type;
			// Index is kept as a string and not parsed here, so an empty value marks an entry with
			// no index and any numeric check is left to whoever reads it.
			Index		= index;
		}

	}



	/// <summary>
	/// 监视项运行时对象(内存对象)
	/// </summary>
	public class DataWatcherItemRT : DataWatcherItem
	{

		/// <summary>
		/// 变量值
		/// </summary>
		public Tag.ITagProperty TagValue { get; set; }

		/// <summary>
		/// 变量质量
		/// </summary>
		public Tag.ITagProperty TagQuality { get; set; }

		/// <summary>
		/// 变量时间
		/// </summary>
		public Tag.ITagProperty TagTimestamp { get; set; }

		/// <summary>
		/// 变量单位
		/// </summary>
		public Tag.ITagProperty TagSize1 { get; set; }

		/// <summary>
		/// 构造方法
		/// </summary>
		/// <param name="tagName">变量名称</param>
		/// <param name="rowType">变量行类型</param>
		/// <param name="type">变量类型</param>
		/// <param name="index">A区的索引</param>
		public DataWatcherItemRT(string tagName, Tag.RowStructType rowType, string type, string index) :
			base(tagName, rowType, type, index)
		{
		}

	}

}
