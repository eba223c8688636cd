/*
 * Carries one item as an address, a list of values, an integer status and a type string, all
 * exposed as plain read-write properties with no checks.
 */
using System.Collections.Generic;

namespace DorvaRex
{
	public class DriverItem
	{
		private string address;

		private List<object> values;

		private int status;

		private string svType;

		public string Address
		{
			get
			{
				return this.address;
			}
			set
			{
				this.address = value;
			}
		}

		/// <summary>
		/// Values is null until assigned, because the constructor creates no list, so adding to it
		/// first throws.
		/// </summary>
		public List<object> Values
		{
			get
			{
				return this.values;
			}
			set
			{
				this.values = value;
			}
		}

		public int Status
		{
			get
			{
				return this.status;
			}
			set
			{
				this.status = value;
			}
		}

		public string SVType
		{
			get
			{
				return this.svType;
			}
			set
			{
				this.svType = value;
			}
		}

		public DriverItem()
		{
		}
	}
}
