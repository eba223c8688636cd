/*
 * A plain holder for one browse result: a name, an item ID and two flags, each stored and returned
 * unchanged with no checks.
 */
namespace SvOpcDA
{
	public class SvBrowseItem
	{
		private string _Name;

		private string _ItemId;

		private bool _HasChildren;

		private bool _IsItem;

		public string Name
		{
			get
			{
				return _Name;
			}
			set
			{
				_Name = value;
			}
		}

		public string ItemID
		{
			get
			{
				return _ItemId;
			}
			set
			{
				_ItemId = value;
			}
		}

		public bool HasChildren
		{
			get
			{
				return _HasChildren;
			}
			set
			{
				_HasChildren = value;
			}
		}

		public bool IsItem
		{
			get
			{
				return _IsItem;
			}
			set
			{
				_IsItem = value;
			}
		}

		/// <summary>
		/// Both strings stay null and both flags false until a caller sets them.
		/// </summary>
		public SvBrowseItem()
		{
		}
	}
}
