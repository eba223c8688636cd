/*
 * Exposes driver settings as properties that raise change notifications, and holds the logic that
 * decides which brand-specific options apply. Several AB and Siemens options depend on whether the
 * ASComm library file exists in the install folder. Per-property logical expressions and an enable
 * expression gate what is active. The class collects the engine tags bound to this driver and
 * subscribes its expressions and trigger tags to an engine.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Media.Imaging;
using DriverEditor.Objects.Properties;
using Editors;
using Kernel.Engine;
using Kernel.Helpers;
using Kernel.Logic;
using Kernel.Tag;
using WPFHelpers;

namespace DriverEditor;

public partial class DriverDocument : AbstractDocument, IDriverDocument, IDriverAsDeviceDocument
{
	public string SubscribeItems
	{
		get
		{
			return subscribeItems;
		}
		set
		{
			// Notifies only on a real change, with SetChanging before the store and SetChanged
			// after it.
			if (subscribeItems != value)
			{
				base.SetChanging("SubscribeItems");
				subscribeItems = value;
				base.SetChanged("SubscribeItems");
			}
		}
	}

	public bool ReadOnlyOnScreen
	{
		get
		{
			return readOnlyOnScreen;
		}
		set
		{
			if (readOnlyOnScreen != value)
			{
				base.SetChanging("ReadOnlyOnScreen");
				readOnlyOnScreen = value;
				base.SetChanged("ReadOnlyOnScreen");
			}
		}
	}

	public bool IsABLegacy
	{
		get
		{
			// Only model indexes other than 0 and 1 count as legacy; for example, 2 gives true.
			if (modelIndex != 0)
			{
				return modelIndex != 1;
			}
			return false;
		}
	}

	public bool ShowABModel
	{
		get
		{
			// ShowABModel also needs ABType 0. ABType reads as 1 when the ASComm file is missing,
			// so the model is then never shown.
			if (ABType == 0 && modelIndex != 0)
			{
				return modelIndex != 1;
			}
			return false;
		}
	}

	public int ABLegacyDriverIndex
	{
		get
		{
			return ablegacydriverindex;
		}
		set
		{
			if (ablegacydriverindex != value)
			{
				base.SetChanging("ABLegacyDriverIndex");
				ablegacydriverindex = value;
				base.SetChanged("ABLegacyDriverIndex");
			}
		}
	}

	public bool IsDriverDevice
	{
		get
		{
			return isDriverDevice;
		}
		set
		{
			// Unlike the other setters, this one raises no change notification.
			isDriverDevice = value;
		}
	}

	public int SiemensType
	{
		get
		{
			// Without the ASComm file this always reads as 1, whatever value is stored.
			if (DriversMBVibibility == Visibility.Visible)
			{
				return siemensType;
			}
			return 1;
		}
		set
		{
			if (siemensType != value)
			{
				base.SetChanging("SiemensType");
				siemensType = value;
				base.SetChanged("SiemensType");
				// IsNotABSiemensGE is computed from SiemensType, so it is notified as well.
				base.SetChanged("IsNotABSiemensGE");
			}
		}
	}

	public int ABType
	{
		get
		{
			if (DriversMBVibibility != Visibility.Visible)
			{
				return 1;
			}
			return abtype;
		}
		set
		{
			if (abtype != value)
			{
				base.SetChanging("ABType");
				abtype = value;
				base.SetChanged("ABType");
				// ShowABModel and IsNotABSiemensGE both read ABType, so both are notified.
				base.SetChanged("ShowABModel");
				base.SetChanged("IsNotABSiemensGE");
			}
		}
	}

	public List<DriverDocumentProperty> PropsDocument
	{
		get
		{
			return documentProperties;
		}
		set
		{
			documentProperties = value;
		}
	}

	public string GetPropsDocumentValue(int index)
	{
		// An index at or past the end gives null instead of throwing.
		if (documentProperties.Count <= index)
		{
			return null;
		}
		return documentProperties[index].Value;
	}

	public void CreatePropDocumentLogic()
	{
		// Passes the index of the last entry, which is -1 when the list is empty.
		SyncPropsDocumentLogic(documentProperties.Count - 1);
	}

	public string GetDriverKey()
	{
		// Computed on first use and cached. An empty result is not kept, so it is worked out again
		// on the next call.
		if (string.IsNullOrEmpty(cachedText))
		{
			cachedText = GetChannelName(false);
		}
		return cachedText;
	}

	public bool IsPropDocumentLocigEnabled(int index)
	{
		// An index with no expression counts as enabled.
		ILogicalExpr expr = propsDocumentLogics.ContainsKey(index) ? propsDocumentLogics[index] : null;
		if (expr != null)
		{
			return expr.Execute<bool>(null);
		}
		return true;
	}

	public int Timeout
	{
		get
		{
			// A stored value of zero or less reads as 1000. The setter still compares against the
			// raw stored value.
			if (timeout <= 0)
			{
				return 1000;
			}
			return timeout;
		}
		set
		{
			if (timeout != value)
			{
				base.SetChanging("Timeout");
				timeout = value;
				base.SetChanged("Timeout");
			}
		}
	}

	public Visibility DriversMBVibibility
	{
		get
		{
			// The file is checked again on every read; the result is not cached.
			if (File.Exists(Paths.AppendInstallPath("AutomatedSolutions.ASComm.dll")))
			{
				return Visibility.Visible;
			}
			return Visibility.Collapsed;
		}
	}

	public bool IsNotABSiemensGE
	{
		get
		{
			// For GE this is true only when SiemensType is 1, and for ControlLogix only when
			// ABType is 1. ABEthIP is always false, and every other type is true.
			switch (Type)
			{
			case DriverTypes.GE:
				return SiemensType == 1;
			case DriverTypes.ControlLogix:
				return ABType == 1;
			case DriverTypes.ABEthIP:
				return false;
			default:
				return true;
			}
		}
	}

	public bool ShowPort
	{
		get
		{
			// The port is hidden for GE, ControlLogix and ABEthIP.
			if (Type != DriverTypes.GE)
			{
				if (Type != DriverTypes.ControlLogix)
				{
					return Type != DriverTypes.ABEthIP;
				}
				return false;
			}
			return false;
		}
	}

	public void ClearExpression()
	{
		logicalCompiler?.Unload();
	}

	public bool IsEnabled
	{
		get
		{
			if (enableLogicExpr == null)
			{
				return true;
			}
			return enableLogicExpr.Execute<bool>(null);
		}
	}

	public void EnableChanged()
	{
		// Caches the expression's current result in enableState, so enableLogicExpr must already
		// be set.
		enableState = enableLogicExpr.Execute<bool>(null);
	}

	public override IList<object> getLogicalObjects()
	{
		List<object> list = new List<object>();
		try
		{
			// Walks every manager's tags and keeps ITag or DynamicVector entries whose CommUri
			// server matches the editor's server and whose group matches FullNameDocument.
			foreach (TagManager value in TagManager.Managers.Values)
			{
				IList<object> tags = value.Tags;
				for (int i = 0; i < tags.Count; i++)
				{
					if (!(tags[i] is ITypeString typeString))
					{
						continue;
					}
					if (typeString is ITag tag)
					{
						if (tag.CommUri.Server == base.Editor.Server && tag.CommUri.Group == FullNameDocument)
						{
							list.Add(typeString);
						}
					}
					else if (typeString is DynamicVector dynamicVector && dynamicVector.CommUri.Server == base.Editor.Server && dynamicVector.CommUri.Group == FullNameDocument)
					{
						list.Add(typeString);
					}
				}
			}
		}
		catch (Exception)
		{
		}
		// If an exception stops the scan, the partial list gathered so far is returned.
		return list;
	}

	public override string getLogicalObjectDescription(object logicalObject)
	{
		// Objects that are not tags are described with ToString.
		if (!(logicalObject is ITag tag))
		{
			return logicalObject.ToString();
		}
		return tag.Name.ValueString;
	}

	public override object getLogicalObjectIcon(object logicalObject)
	{
		// Every object gets the same icon, whatever the argument.
		return Res.LoadBmpPackedImage("/Icons/DriverEditor.ico", "DriverEditor");
	}

	public override Uri getLogicalObjectIconUri(object logicalObject)
	{
		return Res.GetBmpPackedImageUri("/Icons/DriverEditor.ico", "DriverEditor");
	}

	public void Subscribe(IEngine eng, bool activate, Dictionary<string, Dictionary<string, ITagEvent>> _valueEvent)
	{
		// The enable expression gets false as its third context item, while each property
		// expression gets true.
		enableLogicExpr.Subscribe(eng, new object[3]
		{
			this,
			null,
			false
		}, 2, activate);
		foreach (KeyValuePair<int, ILogicalExpr> item in propsDocumentLogics)
		{
			item.Value.Subscribe(eng, new object[3]
			{
				this,
				null,
				true
			}, 2, activate);
		}
		// A trigger tag is subscribed only when its flag is set and its name is not empty.
		if (IsTriggerWrite && !string.IsNullOrEmpty(TriggerWrite))
		{
			SubscribeTag(eng, activate, _valueEvent, TriggerWrite, "Write");
		}
		if (IsTriggerRead && !string.IsNullOrEmpty(TriggerRead))
		{
			SubscribeTag(eng, activate, _valueEvent, TriggerRead, "Read");
		}
	}
}
