/*
 * Holds the serializable settings of one driver document: enable condition, network endpoint,
 * read/write triggers and protocol-specific options. Each edit calls SetChanging before and
 * SetChanged after the change. Persisted members carry DataContract names, while runtime flags
 * such as enableState are not stored. Setting Enable rebuilds its logical expression through the
 * shared factory, and per-property values are mirrored into expressions keyed by position. Views
 * subscribe for refresh through FillViewEvent, and the register helper first removes same-method
 * entries so a handler is added once.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Threading;
using DriverEditor.Objects.Properties;
using Editors;
using Kernel.Helpers;
using Kernel.Logic;

#endregion

namespace DriverEditor
{
	[DataContract(Name = "DriverDocument", Namespace = "DriverEditor")]
	[KnownType(typeof(LogicalExpr))]
	public partial class DriverDocument : AbstractDocument, IDriverDocument, IDriverAsDeviceDocument
	{
		#region Fields

		/// <summary>
		/// The Name in each DataMember attribute, not the field name, decides the stored layout.
		/// Changing a Name leaves that field at its default when reading documents saved under the
		/// old name.
		/// </summary>
		[DataMember(Name = "Enable")] private string enable;

		/// <summary>
		/// Declared as the interface; the KnownType attribute on the class lets the serializer
		/// write and read these as LogicalExpr.
		/// </summary>
		[DataMember(Name = "EnableLogic")] private ILogicalExpr enableLogicExpr;
		[DataMember(Name = "EnableLogicRead")] private ILogicalExpr enableLogicReadExpr;

		[DataMember(Name = "IP")] private string ipAddress;

		[DataMember(Name = "Port")] private int portNumber;

		[DataMember(Name = "IsTriggerRead")] private bool triggerReadFlag;
		[DataMember(Name = "IsRefreshTimeRead")] private bool refreshTimeReadFlag;

		[DataMember(Name = "TriggerRead")] private string triggerRead;

		[DataMember(Name = "StatusRead")] private string statusRead;


		[DataMember(Name = "RefreshTime")] private int refreshTime;


		[DataMember(Name = "IsTriggerWrite")] private bool triggerWriteFlag;

		[DataMember(Name = "IsTagChanged")]
		private bool tagChangedFlag;

		[DataMember(Name = "TriggerWrite")] private string triggerWrite;

		[DataMember(Name = "StatusWrite")] private string statusWrite;

		[DataMember(Name = "Type")] private DriverTypes driverKind;

		[DataMember(Name = "AuthPassword")] private string authPassword;


		[DataMember(Name = "PrivPassword")] private string privPassword;

		[DataMember(Name = "SnmpTrapPortReceiver")] private int snmpTrapPortReceiver;

		[DataMember(Name = "SnmpTrapPortSender")] private int snmpTrapPortSender;

		[DataMember(Name = "SnmpReadComunity")] private string snmpReadCommunity;

		[DataMember(Name = "SnmpWriteComunity")]	private string snmpWriteCommunity;
		[DataMember(Name = "BacnetDeviceId")] private string bacnetDeviceId;
		[DataMember(Name = "MqttDeviceId")] private string mqttDeviceId;

		[DataMember(Name = "MqttUser")] private string mqttUser;

		[DataMember(Name = "MqttPassword")] private string mqttPassword;


		[DataMember(Name = "ModelIndex")] private int modelIndex;
		[DataMember(Name = "ABLegacyDriverIndex")] private int ablegacydriverindex;
		[DataMember(Name = "SiemensType")] private int siemensType;

		[DataMember(Name = "SiemensTypeConnection")]
		private string siemensTypeConnection;

		[DataMember(Name = "ABType")] private int abtype;

		[DataMember(Name = "Timeout")] private int timeout;

		[DataMember(Name = "SubscribeItems")] private string subscribeItems;

		[DataMember(Name = "ReadOnlyOnScreen")]
		private bool readOnlyOnScreen;

		[DataMember(Name = "PropsDocument")] private List<DriverDocumentProperty> documentProperties;

		/// <summary>
		/// Maps a property position to its expression; SyncPropsDocumentLogic creates entries on
		/// demand.
		/// </summary>
		[DataMember(Name = "PropsDocumentLogics")] private Dictionary<int, ILogicalExpr> propsDocumentLogics;

		[DataMember(Name = "status")] private string status;

		[DataMember(Name = "IsDriverDevice")] private bool isDriverDevice;

		/// <summary>
		/// Not serialized; IsEnable falls back to it when Enable is neither literal true nor false.
		/// </summary>
		private bool enableState;

		public bool NeedRecompileDll;

		private string cachedText;

		private bool updatingDeviceInfoFlag;

		private bool finishingFlag;

		private FillView fillHandler;

		private static LogicalFactory logicalFactory;

		private ILogicalCompiler logicalCompiler;

		private List<string> changedNames;

		private bool isDisposed;

		#endregion

		public bool IsUpdateingDeviceInfo
		{
			get => updatingDeviceInfoFlag;
			set => updatingDeviceInfoFlag = value;
		}

		public bool IsFinishing
		{
			get => finishingFlag;
			set => finishingFlag = value;
		}


		/// <summary>
		/// Both accessors swap the delegate with Interlocked.CompareExchange and retry when another
		/// thread replaced fillHandler between the read and the swap, so concurrent subscriptions
		/// are kept without taking a lock.
		/// </summary>
		public event FillView FillViewEvent
		{
			add
			{
				FillView tmp;
				FillView comparand;
				do
				{
					tmp = fillHandler;
					comparand = tmp;
					tmp = Interlocked.CompareExchange(ref fillHandler, comparand + value, comparand);
				} while (tmp != comparand);
			}
			remove
			{
				FillView tmp;
				FillView comparand;
				do
				{
					tmp = fillHandler;
					comparand = tmp;
					tmp = Interlocked.CompareExchange(ref fillHandler, comparand - value, comparand);
				} while (tmp != comparand);
			}
		}

		public void RegisterFillViewEvent(FillView handler)
		{
			// Nothing is subscribed while the application is being validated.
			if (LogicalCompiler.ValidatingApplication)
			{
				return;
			}

			// Removing entries with the same method first keeps a repeated registration from
			// adding the handler twice.
			if (fillHandler != null)
			{
				UnregisterFillViewEvent(handler);
			}

			FillViewEvent += handler;
		}

		public void UnregisterFillViewEvent(FillView handler)
		{
			if (fillHandler != null)
			{
				var invocationList = fillHandler.GetInvocationList();
				for (var i = 0; i < invocationList.Length; i++)
				{
					var fillView = (FillView) invocationList[i];
					// Matching is by method only, not by target, so handlers of the same method
					// bound to other instances are removed too.
					if (fillView.Method != handler.Method)
					{
						continue;
					}

					FillViewEvent -= fillView;
				}
			}
		}


		public string DriverType
		{
			get
			{
				// Keeps the text before the first path separator. On Linux '/' is used and "Lnx"
				// is appended, so "Modbus/Device1" gives "ModbusLnx"; elsewhere "Modbus\Device1"
				// gives "Modbus". A name without a separator is returned whole.
				if (System.Runtime.InteropServices.RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
				{
					if (FullNameDocument.Contains('/'))
					{
						return FullNameDocument.Substring(0, FullNameDocument.IndexOf("/")) + "Lnx";
					}

					return FullNameDocument;
				}

				if (FullNameDocument.Contains('\\'))
				{
					return FullNameDocument.Substring(0, FullNameDocument.IndexOf("\\"));
				}

				return FullNameDocument;
			}
		}

		public string Enable
		{
			get => enable ?? "";
			set
			{
				// Unchanged values return before any notification; otherwise SetChanging precedes
				// the assignment, and SetChanged follows the expression rebuild.
				if (enable == value)
				{
					return;
				}

				SetChanging("Enable");

				enable = value;
				UpdateEnableLogic();

				SetChanged("Enable");
			}
		}

		private void UpdateEnableLogic()
		{
			if (isDisposed)
			{
				return;
			}

			// Created lazily from the static factory, so a document loaded without an expression
			// gets one on its first update.
			if (enableLogicExpr == null)
			{
				enableLogicExpr = logicalFactory.CreateExpr();
			}

			// Boolean literals are lowercased, so "True" becomes "true"; any other text goes in
			// unchanged as expression source.
			if (bool.TryParse(Enable, out var result))
			{
				enableLogicExpr.SourceCode = Enable.ToLower();
			}
			else
			{
				enableLogicExpr.SourceCode = Enable;
			}
		}

		/// <summary>
		/// Literal "true"/"false" in any case decide directly; any other text falls back to
		/// enableState. Like the Enable getter, an unset value is read as empty text.
		/// </summary>
		public bool IsEnable
		{
			get
			{
				if (Enable.ToUpper().Equals("TRUE"))
				{
					return true;
				}

				if (Enable.ToUpper().Equals("FALSE"))
				{
					return false;
				}

				return enableState;
			}
		}

		private void SyncPropsDocumentLogic(int position)
		{
			ILogicalExpr logicalExpr;
			if (propsDocumentLogics.ContainsKey(position))
			{
				logicalExpr = propsDocumentLogics[position];
				// A null stored under an existing key is replaced, and the new expression is
				// written back into the dictionary.
				if (logicalExpr == null)
				{
					logicalExpr = logicalFactory.CreateExpr();
					propsDocumentLogics[position] = logicalExpr;
				}
			}
			else
			{
				logicalExpr = logicalFactory.CreateExpr();
				propsDocumentLogics.Add(position, logicalExpr);
			}

			// Same normalization as UpdateEnableLogic: parseable booleans are lowercased, other
			// values are copied as they are.
			var propsDocumentValue = GetPropsDocumentValue(position);

			if (bool.TryParse(propsDocumentValue, out var result1))
			{
				logicalExpr.SourceCode = propsDocumentValue.ToLower();
			}
			else
			{
				logicalExpr.SourceCode = propsDocumentValue;
			}
		}

		public ILogicalExpr EnableLogic => enableLogicExpr;
		public ILogicalExpr EnableLogicRead => enableLogicReadExpr;

		public string IP
		{
			// Reads trim surrounding whitespace, but the setter compares the raw value, so text
			// differing only by spaces still counts as a change and raises notifications.
			get => ipAddress != null ? ipAddress.Trim() : "";
			set
			{
				if (ipAddress == value)
				{
					return;
				}

				SetChanging("IP");

				ipAddress = value;

				SetChanged("IP");
			}
		}

		public int Port
		{
			get => portNumber;
			set
			{
				// Same notify-on-change pattern as Enable, without any expression to rebuild.
				if (portNumber == value)
				{
					return;
				}

				SetChanging("Port");

				portNumber = value;

				SetChanged("Port");
			}
		}

		public bool IsTriggerRead
		{
			get => triggerReadFlag;
			set
			{
				if (triggerReadFlag == value)
				{
					return;
				}

				SetChanging("IsTriggerRead");

				triggerReadFlag = value;

				SetChanged("IsTriggerRead");
			}
		}
	}
}
