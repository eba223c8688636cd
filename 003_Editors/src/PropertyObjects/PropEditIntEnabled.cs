/*
 * Extends the int property with an IsEnabled flag that is cloned, compared and copied alongside
 * Value, forwarding the remaining members to the base class.
 */
using System;



namespace Editors.PropertyObjects
{
	public class PropEditIntEnabled : PropEditInt, IPropertyEnabled, IDisposable
	{
		bool m_IsEnabled = false;

		public bool IsEnabled
		{
			get { return m_IsEnabled; }
			set
			{
				if (m_IsEnabled != value)
				{
					m_IsEnabled = value;
					SetChanged("IsEnabled");
				}
			}
		}
		
		public override object Clone()

		{
			// The base clone creates this runtime type, so the cast holds and only the flag
			// remains to copy.
			PropEditIntEnabled tsPropertyInt = (PropEditIntEnabled)base.Clone();
			tsPropertyInt.IsEnabled = this.IsEnabled;

			return tsPropertyInt;
		}

		public override int CompareTo(object obj)
		{
			PropEditIntEnabled compareTPBool = obj as PropEditIntEnabled;
			
			// The result is 0 only when both Value and IsEnabled match; every other case,
			// including an argument of another type, returns 1 and never a negative number.
			if (compareTPBool != null && base.CompareTo(compareTPBool) == 0)
			{
				bool v = compareTPBool.IsEnabled;
				if (v.CompareTo(this.IsEnabled) == 0)
				{
					return 0;
				}
			}
			

			return 1;
		}

		public override void SetValue(object newValue, string propertyName)
		{
			PropEditIntEnabled newTPInt = newValue as PropEditIntEnabled;
			if (newTPInt == null)
				return;


			
			// A source that is not a PropEditIntEnabled is ignored; for "IsEnabled" only the flag
			// is copied, and any other name copies Value.
			if (propertyName == "IsEnabled")
			{
				IsEnabled = newTPInt.IsEnabled;
				return;
			}

			base.SetValue(newValue, propertyName);

		}



		[System.ComponentModel.Browsable(false)]
		public override bool IsCommonPropertyEqual
		{
			get
			{
				return base.IsCommonPropertyEqual;
			}
			set
			{
				base.IsCommonPropertyEqual = value;
			}
		}

		[System.ComponentModel.Browsable(false)]
		public override bool IsSampleProperty
		{
			get { return base.IsSampleProperty; }
			set { base.IsSampleProperty = value; }
		}
	}
}
