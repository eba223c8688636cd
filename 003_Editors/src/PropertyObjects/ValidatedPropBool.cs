/*
 * A boolean property that lets subscribers of AcceptValueBoolEvent veto a switch to true before
 * the change is stored and notified. Its other overrides forward to PropBool.
 */
using System;
using System.Collections.Generic;


namespace Editors.PropertyObjects
{
	public class ValidatedPropBool : PropBool
	{
		bool m_bAcceptedValue = true;

		AcceptValueBoolHandler m_AcceptValueBoolEvent = null;

		public event AcceptValueBoolHandler AcceptValueBoolEvent
		{
			add
			{
				AcceptValueBoolHandler current;
				AcceptValueBoolHandler original;
				AcceptValueBoolHandler updated;
				current = this.m_AcceptValueBoolEvent;

				// If another thread replaced the delegate between the read and the swap,
				// CompareExchange returns that newer delegate and the loop retries on it, so
				// concurrent subscriptions are not lost.
				do
				{
					original = current;
					updated = (AcceptValueBoolHandler)System.Delegate.Combine(original, value);
					current = System.Threading.Interlocked.CompareExchange<AcceptValueBoolHandler>(ref this.m_AcceptValueBoolEvent, updated, original);
				}

				while (current != original);
			}
			remove
			{
				AcceptValueBoolHandler current;
				AcceptValueBoolHandler original;
				AcceptValueBoolHandler updated;
				current = this.m_AcceptValueBoolEvent;

				do
				{
					original = current;
					updated = (AcceptValueBoolHandler)System.Delegate.Remove(original, value);
					current = System.Threading.Interlocked.CompareExchange<AcceptValueBoolHandler>(ref this.m_AcceptValueBoolEvent, updated, original);
				}

				while (current != original);
			}
		}

		[HideProperty]
		public override bool Value
		{
			get { return m_bValue; }

			set
			{
				// Reset on each call so a previous veto never blocks a later assignment; setting
				// false is always accepted.
				m_bAcceptedValue = true;
				if (value == true && m_AcceptValueBoolEvent != null)
				{
					// The handler runs even when the value is already true; with several
					// subscribers, only the last one's return value decides.
					m_bAcceptedValue = m_AcceptValueBoolEvent(this, value);
				}

				if (m_bValue != value)
				{
					// During undo/redo nothing is stored, whether or not the value was accepted.
					if (InUndoRedo)
					{
					}
					else if (m_bAcceptedValue == true)
					{
						SetChanging("Value");
						m_bValue = value;
						SetChanged("Value");
					}
				}

			}
		}


		public override object Clone()
		{

			ValidatedPropBool b = (ValidatedPropBool)base.Clone();

			return b;
		}

		public override int CompareTo(object obj)
		{
			return base.CompareTo(obj);
		}

		public override void SetValue(object newValue, string propertyName)
		{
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
