/*
 * Wraps an int as an editable property object that can be cloned, compared and overwritten from
 * another instance, and reports changes through the inherited SetChanging/SetChanged calls. Value,
 * IsEnable, Visibility and IsCommonPropertyEqual notify only when the stored value actually
 * differs, while IsSampleProperty never notifies.
 */
using System;
using System.Runtime.Serialization;
using Kernel.Helpers;
using WPFHelpers.InterfacesWpf;
using System.Windows;


namespace Editors.PropertyObjects
{
	public class PropEditInt : AbstractPropertyContainer, ICloneable, IComparable, ICommonTagProperty, IPGVisibility, ICommonProperty
	{
		[DataMember(Name = "Value")]
		protected int m_nValue;

		[HideProperty]
		public virtual int Value
		{
			get { return m_nValue; }

			set
			{
				if (m_nValue != value)
				{
					// During undo/redo the assignment is skipped entirely, so the field keeps its
					// old value instead of changing without notification.
					if (!InUndoRedo)
					{
						SetChanging("Value");
						m_nValue = value;
						SetChanged("Value");
					}
				}
			}
		}

		public virtual object Clone()
		{
			// Creating the runtime type makes a subclass clone an instance of that subclass, which
			// lets overrides cast base.Clone(); the type needs a public parameterless constructor.
			PropEditInt tsPropertyInt = (PropEditInt)Activator.CreateInstance(this.GetType());
			tsPropertyInt.Value = this.Value;
			tsPropertyInt.IsEnable = this.IsEnable;
			tsPropertyInt.Visibility = this.Visibility;
			return tsPropertyInt;
		}

		public virtual int CompareTo(object obj)
		{
			PropEditInt compareTPInt = obj as PropEditInt;

			if (compareTPInt != null)
			{
				int v = compareTPInt.Value;
				// The argument's value is compared against this one, so this 3 versus other 5
				// yields a positive result; anything that is not a PropEditInt, including null,
				// gives 1.
				return v.CompareTo(this.Value);
			}

			return 1;
		}

		public virtual void SetValue(object newValue, string propertyName)
		{
			PropEditInt newTPInt = newValue as PropEditInt;
			if (newTPInt == null)
				return;


			// propertyName is ignored here, and the copy goes through the setter so the change
			// notifications fire.
			this.Value = newTPInt.Value;
		}

		bool m_bIsEqual = true;

		[System.ComponentModel.Browsable(false)]
		public virtual bool IsCommonPropertyEqual
		{
			get { return m_bIsEqual; }
			set
			{
				if (m_bIsEqual != value)
				{
					m_bIsEqual = value;
					SetChanged("IsCommonPropertyEqual");
				}
			}
		}

		bool m_IsSampleProperty = false;

		[System.ComponentModel.Browsable(false)]
		public virtual bool IsSampleProperty
		{
			get { return m_IsSampleProperty; }
			set { m_IsSampleProperty = value; }
		}

		public bool IsEnable
		{
			get { return m_bIsEnableProperty; }

			set
			{
				if (m_bIsEnableProperty != value)
				{
					m_bIsEnableProperty = value;
					SetChanged("IsEnable");
				}
			}
		}

		Visibility m_Visibility = Visibility.Visible;

		public Visibility Visibility
		{
			get { return m_Visibility; }
			set
			{
				if (m_Visibility != value)
				{
					m_Visibility = value;
					SetChanged("Visibility");
				}
			}
		}

		public void CloneValidationEvents(object oTargetObject)
		{
		}

		bool m_bIsEnableProperty = true;
	}
}
