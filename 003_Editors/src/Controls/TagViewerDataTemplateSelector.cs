/*
 * Chooses the WPF DataTemplate for a tag viewer grid cell from the row's property name and the
 * runtime type of its value. The templates are plain properties set from outside, and
 * SelectTemplate only reads them; a template left unset comes back as null. The row is read from
 * the DataContext of the enclosing DataGridCell, not from the item argument. The checks run in a
 * fixed order, and the first one that matches decides.
 */
using System.Windows;
using System.Windows.Controls;
using Kernel.Alarm;
using Kernel.Helpers;
using Kernel.Tag;

namespace Editors.Controls;

public class TagViewerDataTemplateSelector : DataTemplateSelector
{
	/// <summary>
	/// Backing fields for the template properties, each null until its setter is called.
	/// </summary>
	private DataTemplate generic;

	private DataTemplate readOnly;

	private DataTemplate tagProperty;

	private DataTemplate tagPropertyBool;

	private DataTemplate tagPropertyComm;

	private DataTemplate tagManager;

	private DataTemplate limitAlarm;

	private DataTemplate deviationAlarm;

	private DataTemplate watchDogAlarm;

	private DataTemplate freezeAlarm;

	private DataTemplate booleanAlarm;

	private DataTemplate commUri;

	private DataTemplate boolTemplate;

	private DataTemplate nullTemplate;

	private DataTemplate tagNameProperty;

	public DataTemplate Generic
	{
		get
		{
			return generic;
		}
		set
		{
			generic = value;
		}
	}

	public DataTemplate ReadOnly
	{
		get
		{
			return readOnly;
		}
		set
		{
			readOnly = value;
		}
	}

	public DataTemplate TagProperty
	{
		get
		{
			return tagProperty;
		}
		set
		{
			tagProperty = value;
		}
	}

	public DataTemplate TagPropertyBool
	{
		get
		{
			return tagPropertyBool;
		}
		set
		{
			tagPropertyBool = value;
		}
	}

	public DataTemplate TagPropertyComm
	{
		get
		{
			return tagPropertyComm;
		}
		set
		{
			tagPropertyComm = value;
		}
	}

	public DataTemplate TagManager
	{
		get
		{
			return tagManager;
		}
		set
		{
			tagManager = value;
		}
	}

	public DataTemplate LimitAlarm
	{
		get
		{
			return limitAlarm;
		}
		set
		{
			limitAlarm = value;
		}
	}

	public DataTemplate DeviationAlarm
	{
		get
		{
			return deviationAlarm;
		}
		set
		{
			deviationAlarm = value;
		}
	}

	public DataTemplate WatchDogAlarm
	{
		get
		{
			return watchDogAlarm;
		}
		set
		{
			watchDogAlarm = value;
		}
	}

	public DataTemplate FreezeAlarm
	{
		get
		{
			return freezeAlarm;
		}
		set
		{
			freezeAlarm = value;
		}
	}

	public DataTemplate BooleanAlarm
	{
		get
		{
			return booleanAlarm;
		}
		set
		{
			booleanAlarm = value;
		}
	}

	public DataTemplate CommUri
	{
		get
		{
			return commUri;
		}
		set
		{
			commUri = value;
		}
	}

	public DataTemplate Bool
	{
		get
		{
			return boolTemplate;
		}
		set
		{
			boolTemplate = value;
		}
	}

	public DataTemplate Null
	{
		get
		{
			return nullTemplate;
		}
		set
		{
			nullTemplate = value;
		}
	}

	public DataTemplate TagNameProperty
	{
		get
		{
			return tagNameProperty;
		}
		set
		{
			tagNameProperty = value;
		}
	}

	public override DataTemplate SelectTemplate(object item, DependencyObject container)
	{
		// This assumes the container is a ContentPresenter whose Parent is a DataGridCell; the
		// cell's DataContext is the row being shown.
		TagViewerItem tagViewerItem = ((FrameworkElement)(container as System.Windows.Controls.ContentPresenter).Parent as DataGridCell).DataContext as TagViewerItem;
		// A cell whose DataContext is not a TagViewerItem gets Generic.
		if (tagViewerItem == null)
		{
			return Generic;
		}
		// These three property names always get ReadOnly, whatever their value. For example, a
		// "Type" row holding a bool gets ReadOnly, not Bool.
		if (tagViewerItem.Property.CompareTo("Type") == 0 || tagViewerItem.Property.CompareTo("StringType") == 0 || tagViewerItem.Property.CompareTo("AtomicName") == 0)
		{
			return ReadOnly;
		}
		// This is tested before TagProperty, so a value that is both gets TagNameProperty.
		if (tagViewerItem.Value is Kernel.Tag.TagNameProperty)
		{
			return TagNameProperty;
		}
		if (tagViewerItem.Value is Kernel.Tag.TagProperty)
		{
			// The Boolean tag type wins over the row name, so a Boolean TagProperty on the "Comm"
			// row gets TagPropertyBool.
			if (((Kernel.Tag.TagProperty)tagViewerItem.Value).Type == Kernel.Tag.EnumTagType.Boolean)
			{
				return TagPropertyBool;
			}
			if (tagViewerItem.Property.CompareTo("Comm") == 0)
			{
				return TagPropertyComm;
			}
			return TagProperty;
		}
		if (tagViewerItem.Value is Kernel.Tag.TagManager)
		{
			return TagManager;
		}
		// The alarm types are tested in this order, and a value matching several of them takes the
		// first.
		if (tagViewerItem.Value is Kernel.Alarm.LimitAlarm)
		{
			return LimitAlarm;
		}
		if (tagViewerItem.Value is Kernel.Alarm.FreezeAlarm)
		{
			return FreezeAlarm;
		}
		if (tagViewerItem.Value is Kernel.Alarm.DeviationAlarm)
		{
			return DeviationAlarm;
		}
		if (tagViewerItem.Value is Kernel.Alarm.WatchDogAlarm)
		{
			return WatchDogAlarm;
		}
		if (tagViewerItem.Value is Kernel.Alarm.BooleanAlarm)
		{
			return BooleanAlarm;
		}
		if (tagViewerItem.Value is Kernel.Helpers.CommURI)
		{
			return CommUri;
		}
		// This catches boxed bool values that matched none of the types above.
		if (tagViewerItem.Value is bool)
		{
			return Bool;
		}
		// A null value fails every earlier type test, so it reaches this check. Any other value
		// left unmatched falls through to Generic.
		if (tagViewerItem.Value == null)
		{
			return Null;
		}
		return Generic;
	}
}
