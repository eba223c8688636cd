/*
 * Holds the persisted settings of a driver document: connection, read/write triggers,
 * protocol-specific fields and enable logic, all serialized through DataContract names that may
 * differ from the field names. The Enable, IP and Port setters act only on a real change and wrap
 * it in SetChanging/SetChanged. Enable also rebuilds a logical expression from its text through a
 * static factory shared by all instances. Fill-view handlers live in one delegate field that is
 * updated without locks by compare-and-swap, and registering a handler first removes any
 * subscriber with the same method. DriverType derives the driver name from the document's full
 * name, with a separate rule on Linux.
 */
using System;
using Kernel;
using Kernel.Helpers;
using System.Linq;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Threading;
using Kernel.Logic;
using DriverEditor.Objects.Properties;
using Editors;
using System.Runtime.InteropServices;

namespace DriverEditor
{
	[DataContract(Name = "DriverDocument", Namespace = "DriverEditor")]
	[KnownType(typeof(Kernel.Logic.LogicalExpr))]
	public partial class DriverDocument : AbstractDocument, IDriverDocument, IDriverAsDeviceDocument
	{
		public bool IsUpdatingDeviceInfo
		{
			get
			{
				return updatingDeviceInfo;
			}
			set
			{
				updatingDeviceInfo = value;
			}
		}
		public bool IsFinishing
		{
			get
			{
				return finishing;
			}
			set
			{
				finishing = value;
			}
		}

		private FillView fillViewHandlers;

		/// <summary>
		/// Each accessor reads the current delegate, builds the combined or reduced one, and
		/// publishes it with CompareExchange only if no other thread replaced the field meanwhile;
		/// otherwise it loops and retries with the fresh value, so concurrent subscriptions are not
		/// lost.
		/// </summary>
		public event FillView FillViewEvent
		{
			add
			{
				FillView old;
				FillView change;
				do
				{
					old = fillViewHandlers;
					change = (FillView)Delegate.Combine(old, value);
				} while ((object)Interlocked.CompareExchange(ref fillViewHandlers, change, old) != (object)old);
			}
			remove
			{
				FillView old;
				FillView change;
				do
				{
					old = fillViewHandlers;
					change = (FillView)Delegate.Remove(old, value);
				} while ((object)Interlocked.CompareExchange(ref fillViewHandlers, change, old) != (object)old);
			}
		}

		/// <summary>
		/// Nothing is subscribed while the logical compiler is validating the application.
		/// </summary>
		public void RegisterFillViewEvent(FillView handler)
		{
			if (Kernel.Logic.LogicalCompiler.ValidatingApplication)
				return;

			if (this.fillViewHandlers != null)
			{
				// Avoids to subscribe the same handler more than once.
				UnregisterFillViewEvent(handler);
			}
			FillViewEvent += handler;
		}

		/// <summary>
		/// Subscribers are matched by Method, not by delegate equality, so every entry using the
		/// same method is removed even if it is bound to a different target object. The invocation
		/// list is a snapshot, so removing entries inside the loop is allowed.
		/// </summary>
		public void UnregisterFillViewEvent(FillView handler)
		{
			if (fillViewHandlers == null)
				return;
			foreach (Delegate subscriber in fillViewHandlers.GetInvocationList())
			{
				// Use the subscriber's method to determine if they are the same.
				if (subscriber.Method == handler.Method)
				{
					FillViewEvent -= (FillView)subscriber;
				}
			}
		}

		/// <summary>
		/// Raw enable text, either "true"/"false" or expression source; a null value reads back as
		/// an empty string.
		/// </summary>
		[DataMember(Name = "Enable")]
		private string enable;

		[DataMember(Name = "EnableLogic")]
		private Kernel.Logic.ILogicalExpr enableLogic;

		[DataMember(Name = "EnableLogicRead")]
		private Kernel.Logic.ILogicalExpr enableLogicReadExpr;

		[DataMember(Name = "IP")]
		private string ipAddress;

		[DataMember(Name = "Port")]
		private int PortNumber;

		[DataMember(Name = "IsTriggerRead")]
		private bool isTriggerRead;

		[DataMember(Name = "IsRefreshTimeRead")]
		private bool isRefreshTimeRead;

		[DataMember(Name = "IsFirstReadDelayed")]
		private bool firstReadDelayedFlag;

		[DataMember(Name = "TriggerRead")]
		private string triggerRead;

		[DataMember(Name = "StatusRead")]
		private string statusRead;

		[DataMember(Name = "RefreshTime")]
		private int refreshTime;

		[DataMember(Name = "FirstReadDelay")]
		private int firstReadDelay;

		[DataMember(Name = "IsTriggerWrite")]
		private bool isTriggerWrite;

		[DataMember(Name = "IsTagChanged")]
		private bool isTagChanged;

		[DataMember(Name = "TriggerWrite")]
		private string triggerWrite;

		[DataMember(Name = "StatusWrite")]
		private string statusWrite;

		[DataMember(Name = "Type")]
		private DriverTypes driverKind;

		[DataMember(Name = "AuthPassword")]
		private string authPassword;

		[DataMember(Name = "PrivPassword")]
		private string privPassword;

		[DataMember(Name = "SnmpTrapPortReceiver")]
		private int snmpTrapPortReceiver;

		[DataMember(Name = "SnmpTrapPortSender")]
		private int snmpTrapPortSender;

		[DataMember(Name = "SnmpReadComunity")]
		private string snmpReadCommunity;

		[DataMember(Name = "SnmpWriteComunity")]
		private string snmpWriteCommunity;

		[DataMember(Name = "BacnetDeviceId")]
		private string bacnetDeviceId;

		[DataMember(Name = "MqttDeviceId")]
		private string MqttDeviceId;

		[DataMember(Name = "MqttUser")]
		private string MqttUser;

		[DataMember(Name = "MqttPassword")]
		private string MqttPassword;

		[DataMember(Name = "ModelIndex")]
		private int modelIndex;

		[DataMember(Name = "ABLegacyDriverIndex")]
		private int abLegacyDriverIndex;

		[DataMember(Name = "SiemensType")]
		private int siemensType;

		[DataMember(Name = "SiemensTypeConnection")]
		private string siemensTypeConnection;

		[DataMember(Name = "ABType")]
		private int abType;

		[DataMember(Name = "Timeout")]
		private int timeout;

		[DataMember(Name = "SubscribeItems")]
		private string subscribeItems;

		[DataMember(Name = "ReadOnlyOnScreen")]
		private bool readOnlyOnScreen;

		[DataMember(Name = "PropsDocument")]
		private List<DriverDocumentProperty> propsDocument;

		[DataMember(Name = "PropsDocumentLogics")]
		private Dictionary<int, ILogicalExpr> propsDocumentLogics;

		[DataMember(Name = "status")]
		private string statusText;

		[DataMember(Name = "IsDriverDevice")]
		private bool isDriverDevice;

		/// <summary>
		/// IsEnable falls back to this when the enable text is neither true nor false.
		/// </summary>
		private bool defaultEnabled;

		public bool NeedRecompileDll;

		private string cachedData;

		/// <summary>
		/// Shared by all instances; CreateEnableLogic and EnsurePropsLogic dereference it, so it
		/// must be set before they run.
		/// </summary>
		private static Kernel.Logic.LogicalFactory logicalFactory;

		private Kernel.Logic.ILogicalCompiler compiler;

		private List<string> itemNames;

		private bool isDisposed;

		internal static DriverDocument currentInstance;

		/// <summary>
		/// The name of the driver.
		/// </summary>
		public string DriverType
		{
			get
			{
				// On Linux only '/' splits the name and "Lnx" is appended, so "Drv/Unit1" gives
				// "DrvLnx". Elsewhere only '\' splits it, so "Drv\Unit1" gives "Drv". A name with
				// no matching separator is returned whole.
				if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
				{
					if (this.FullNameDocument.Contains('/'))
						return this.FullNameDocument.Substring(0, this.FullNameDocument.IndexOf("/")) + "Lnx";
				}
				else if (this.FullNameDocument.Contains('\\'))
					return this.FullNameDocument.Substring(0, this.FullNameDocument.IndexOf("\\"));
				return this.FullNameDocument;
			}
		}

		[DataMember(Name = "WriteOnTagChangedInBlock")]
		private bool? writeOnTagChangedInBlock;

		private bool updatingDeviceInfo;

		private bool finishing;

		/// <summary>
		/// Driver enable flag or logical expression to determine whether to enable the driver or not.
		/// </summary>
		public string Enable
		{
			get
			{
				return enable == null ? "" : enable;
			}
			set
			{
				if (enable != value)
				{
					// The expression is rebuilt between the two notifications, so it already
					// matches the new text when SetChanged fires.
					SetChanging("Enable");
					enable = value;
					CreateEnableLogic();
					SetChanged("Enable");
				}
			}
		}

		private void CreateEnableLogic()
		{
			// A disposed document keeps its last expression and is not rebuilt.
			if (this.isDisposed)
				return;
			if (enableLogic == null)
				enableLogic = logicalFactory.CreateExpr();
			// Boolean text is lowered, so "True" becomes "true"; any other text is used verbatim
			// as source code.
			if (bool.TryParse(Enable, out _))
				enableLogic.SourceCode = Enable.ToLower();
			else
				enableLogic.SourceCode = Enable;
		}

		/// <summary>
		/// Driver enable flag.
		/// </summary>
		public bool IsEnable
		{
			get
			{
				string enableStr = this.Enable;
				// The comparison ignores case, so "TRUE" and "true" give true. Any other text,
				// including an expression or an empty string, yields defaultEnabled; the
				// expression itself is not evaluated here.
				if (enableStr.ToUpper().Equals("TRUE"))
					return true;
				else if (enableStr.ToUpper().Equals("FALSE"))
					return false;
				return this.defaultEnabled;
			}
		}

		/// <summary>
		/// Guarantees a non-null expression for the id in propsDocumentLogics, replacing a stored
		/// null or adding a missing key, then loads its source from the property value with the
		/// same boolean lowering as CreateEnableLogic. The dictionary must already exist.
		/// </summary>
		private void EnsurePropsLogic(int id)
		{
			ILogicalExpr expr;
			if (this.propsDocumentLogics.ContainsKey(id))
			{
				expr = this.propsDocumentLogics[id];
				// A stored null entry gets a new expression, which is written back into the
				// dictionary.
				if (expr == null)
				{
					expr = logicalFactory.CreateExpr();
					this.propsDocumentLogics[id] = expr;
				}
			}
			else
			{
				expr = logicalFactory.CreateExpr();
				this.propsDocumentLogics.Add(id, expr);
			}
			string propValue = this.GetPropsDocumentValue(id);
			if (bool.TryParse(propValue, out _))
				expr.SourceCode = propValue.ToLower();
			else
				expr.SourceCode = propValue;
		}

		public Kernel.Logic.ILogicalExpr EnableLogic
		{
			get
			{
				return enableLogic;
			}
		}

		public Kernel.Logic.ILogicalExpr EnableLogicRead
		{
			get
			{
				return enableLogicReadExpr;
			}
		}

		/// <summary>
		/// IP or hostname address.
		/// </summary>
		public string IP
		{
			set
			{
				if (ipAddress != value)
				{
					SetChanging("IP");
					ipAddress = value;
					SetChanged("IP");
				}
			}
			get
			{
				// The value is trimmed only on read. The setter compares against the untrimmed
				// stored value, so " host" and "host" count as different and raise change
				// notifications.
				return ipAddress == null ? "" : ipAddress.Trim();
			}
		}

		/// <summary>
		/// Port number.
		/// </summary>
		public int Port
		{
			set
			{
				// Assigning the current value raises no change notifications.
				if (PortNumber != value)
				{
					SetChanging("Port");
					PortNumber = value;
					SetChanged("Port");
				}
			}
			get
			{
				return PortNumber;
			}
		}
	}
}
