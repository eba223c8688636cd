/*
 * Adapts an expression object into an editable tag with UI settings. Tag reads and writes the
 * inherited Expression. The tag dictionary comes from a delegate chain supplied by the owner and
 * is fetched again on every read of ScreenTagDic. Each setter raises a change notification only
 * when the value really differs. Only IsEnabledText and IsEnabledChecked are data members; the
 * other settings are restored to defaults after deserialization.
 */
using Graphics.Objects.Properties;
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Serialization;
using System.Windows.Interop;

namespace Graphics.Objects.Properties
{
	[DataContract(Name ="GPropEditTag", Namespace = "Graphics.Objects.Properties")]
	public class GPropEditTag : GExpr
	{
		/// <summary>
		/// Tag stores its value in Expression, so setting Tag also changes what CompareTo and
		/// SetValue compare and copy.
		/// </summary>
		public string Tag { get => Expression; set
			{
				if (Expression != value)
				{
					Expression = value;
					SetChanged("Tag");
				}
			}
		}

		// Pour cette classe, les screenTag correspondent aux tag d'édition
		ScreenTags screenTagsHandler;
		/// <summary>
		/// These accessors add and remove handlers without a lock. If another thread swapped the
		/// delegate between the read and the compare-exchange, the returned value differs from b
		/// and the loop retries with the fresh delegate.
		/// </summary>
		public event ScreenTags getScreenTag
		{
			add
			{
				ScreenTags a, b;
				a = screenTagsHandler;
				do
				{
					b = a;
					a = Interlocked.CompareExchange<ScreenTags>(ref screenTagsHandler, b + value, b);
				}
				while ((object)a != (object)b);
			}
			remove
			{
				ScreenTags a, b;
				a = screenTagsHandler;
				do
				{
					b = a;
					a = Interlocked.CompareExchange<ScreenTags>(ref screenTagsHandler, b - value, b);
				}
				while ((object)a != (object)b);
			}
		}

		DictionaryOfScreenTags screenTagDic;
		public DictionaryOfScreenTags ScreenTagDic {
			get
			{
				// Invoking a multicast delegate returns only the last handler's result, so with
				// several handlers the earlier dictionaries are discarded. With no handler, the
				// cached dictionary is returned, which is the empty one from the constructor
				// unless the setter replaced it.
				if (screenTagsHandler != null)
					screenTagDic = screenTagsHandler();
				return screenTagDic;
			}
			set
			{
				screenTagDic = value;
			}
		}

		/// <summary>
		/// Handlers with the same method as e are removed first, so registering the same method
		/// twice leaves one entry instead of two.
		/// </summary>
		public void RegisterScreenTag(ScreenTags e)
		{
			if (screenTagsHandler == null)
				getScreenTag += e;
			else
			{
				UnregisterScreenTag(e);
				getScreenTag += e;
			}
		}

		public void UnregisterScreenTag(ScreenTags e)
		{
			if (screenTagsHandler == null) return;
			Delegate[] dd = screenTagsHandler.GetInvocationList();
			for (int i = 0; i < dd.Length; i++)
			{
				var d = dd[i] as ScreenTags;
				// Only the method is compared, not the target, so handlers with this method on any
				// instance are removed.
				if (d.Method == e.Method)
				{
					getScreenTag -= d;
				}
			}
		}

		public bool IsScreenTagEventRegistered(ScreenTags handler)
		{
			var result = false;
			if (screenTagsHandler != null)
			{
				var d = screenTagsHandler.GetInvocationList();
				for (int i = 0; i < d.Length; i++)
				{
					// Matching is by method name alone, so a different method with the same name
					// counts as registered.
					if ((d[i] as ScreenTags).Method.Name == handler.Method.Name)
					{
						result = true;
						break;
					}
				}
			}
			return result;
		}

		public delegate DictionaryOfScreenTags ScreenTags();

		public bool IsEnabled { get =>  isEnabled; set
			{
				if (isEnabled != value)
				{
					isEnabled = value;
					SetChanged("IsEnabled");
				}
			}
		}
		bool isEnabled;
		public bool AcceptsDataType { get => acceptsDataType; set
			{
				if (AcceptsDataType != value) 
				{
					acceptsDataType = value;
					SetChanged("AcceptsDataType");
				}
			}
		}
		bool acceptsDataType;
		public bool InsertBracketInVectors { get => insertBracketInVectors; set
			{
				if (insertBracketInVectors != value)
				{
					insertBracketInVectors = value;
					SetChanged("InsertBracketInVectors");
				}
			}
		}
		bool insertBracketInVectors;

		public Visibility GroupBoxVisibility { get => groupBoxVisibility; set
			{
				if (groupBoxVisibility != value)
				{
					groupBoxVisibility = value;
					SetChanged("GroupBoxVisibility");
				}
			}
		}
		Visibility groupBoxVisibility;

		[DataMember(Name = "IsEnabledText")]
		string isEnabledText;
		public string IsEnabledText { get => isEnabledText; set
			{
				if (isEnabledText != value)
				{
					isEnabledText = value;
					SetChanged("IsEnabledText");
				}
			}
		}
		[DataMember(Name = "IsEnabledChecked")]
		bool isEnabledChecked;
		public bool IsEnabledChecked { get => isEnabledChecked; set
			{
				if (isEnabledChecked != value)
				{
					// During undo or redo the pre-change notification is skipped, so replaying a
					// step is not recorded again. The change notification still fires.
					if (!InUndoRedo)
						SetChanging("IsEnabledChecked");
					isEnabledChecked = value;
					SetChanged("IsEnabledChecked");
				}
			}
		}

		Thickness margin;
		public Thickness Margin
		{
			get => margin;
			set
			{
				if (margin != value) 
				{
					if (!InUndoRedo)
						SetChanging("Margin");
					margin = value;
					SetChanged("Margin");
				}
			}
		}

		/// <summary>
		/// Values are assigned through the clone's setters, so any value that differs from the
		/// clone's defaults raises notifications on the clone.
		/// </summary>
		public override object Clone()
		{
			var result = base.Clone() as GPropEditTag;
			result.AcceptsDataType = acceptsDataType;
			result.GroupBoxVisibility = groupBoxVisibility;
			result.IsEnabledChecked = isEnabledChecked;
			result.IsEnabledText = isEnabledText;
			result.IsEnabled = isEnabled;
			result.Margin = margin;
			return result;
		}

		/// <summary>
		/// The result is 0 only for another GPropEditTag with an equal Expression. Every other case
		/// returns 1, so this method tests equality and gives no ordering.
		/// </summary>
		public override int CompareTo(object obj)
		{
			var other = obj as GPropEditTag;
			if (other != null)
				if (this.Expression == other.Expression)
					return 0;
			return 1;
		}

		/// <summary>
		/// propertyName is ignored, and only Tag is copied from newValue. A non-GPropEditTag value
		/// is silently ignored.
		/// </summary>
		public override void SetValue(object newValue, string propertyName)
		{
			var newState = newValue as GPropEditTag;
			if (newState == null) return;
			Tag = newState.Tag;
		}

		[Browsable(false)]
		public override bool IsCommonPropertyEqual { get => base.IsCommonPropertyEqual; 
			set {
			   	base.IsCommonPropertyEqual = value;
			} }

		/// <summary>
		/// Fields that are not data members come back with their type defaults, so they are reset
		/// here to the constructor's values.
		/// </summary>
		[OnDeserialized]
		public void Deserialized(StreamingContext context)
		{
			base.Deserialized(context);
			insertBracketInVectors = true;
			acceptsDataType = true;
			isEnabled = true;
			groupBoxVisibility = Visibility.Collapsed;
			margin = new Thickness(0);
		}
		public bool IsGetScreenTagEventHandlerRegistered(ScreenTags prospectiveHandler)
		{
			if (screenTagsHandler != null)
			{
				Delegate[] existingHandlers = screenTagsHandler.GetInvocationList();
				for (int i = 0; i < existingHandlers.Length; ++i)
					if (((ScreenTags)existingHandlers[i]).Method.Name == prospectiveHandler.Method.Name)
						return true;
			}

			return false;
		}

		bool disposed = false;

		/// <summary>
		/// The flag makes repeated Dispose calls reach the base disposal only once.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposed)
				return;
			base.Dispose(disposing);
			disposed = true;
		}

		/// <summary>
		/// UI defaults: enabled, accepts data types, inserts brackets, group box collapsed, zero
		/// margin.
		/// </summary>
		public GPropEditTag() 
		{
			screenTagDic =new DictionaryOfScreenTags ();
			isEnabled = true;
			acceptsDataType = true;
			insertBracketInVectors = true;
			groupBoxVisibility = Visibility.Collapsed;
			isEnabledText = "";
			margin = new Thickness(0);
		}
	}
}
