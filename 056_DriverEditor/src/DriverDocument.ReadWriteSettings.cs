/*
 * Exposes the driver document's read, write and status settings as properties that raise change
 * notifications. Each setter returns early when the value is unchanged. Otherwise it calls
 * SetChanging with the property name, stores the value, then calls SetChanged, so listeners hear
 * only real changes. Two read-only flags are derived from the trigger-read, refresh-time and
 * first-read-delay fields, and the setters of those fields also announce the derived names so
 * bound views re-query them.
 */
using System;
using Editors;
using Kernel.Helpers;

namespace DriverEditor
{
	public partial class DriverDocument : AbstractDocument, IDriverDocument, IDriverAsDeviceDocument
	{
		public bool IsTriggerRead
		{
			get
			{
				return isTriggerRead;
			}
			set
			{
				if (isTriggerRead != value)
				{
					SetChanging("IsTriggerRead");
					isTriggerRead = value;
					SetChanged("IsTriggerRead");
					// Changing trigger read can flip IsFirstReadDelayEnabled and
					// IsFirstReadDelayEnabledAndChecked, which have no setters of their own, so
					// their names are raised here as well.
					SetChanged("IsFirstReadDelayEnabled");
					SetChanged("IsFirstReadDelayEnabledAndChecked");
				}
			}
		}

		public bool IsRefreshTimeRead
		{
			get
			{
				return isRefreshTimeRead;
			}
			set
			{
				if (isRefreshTimeRead == value)
				{
					return;
				}
				SetChanging("IsRefreshTimeRead");
				isRefreshTimeRead = value;
				SetChanged("IsRefreshTimeRead");
				SetChanged("IsFirstReadDelayEnabled");
				SetChanged("IsFirstReadDelayEnabledAndChecked");
			}
		}

		/// <summary>
		/// True only when reading is driven by refresh time and not by a trigger. For example,
		/// trigger false with refresh true gives true, while trigger true gives false whatever the
		/// refresh flag is.
		/// </summary>
		public bool IsFirstReadDelayEnabled
		{
			get
			{
				if (isTriggerRead)
				{
					return false;
				}
				if (!isRefreshTimeRead)
				{
					return false;
				}
				return true;
			}
		}

		/// <summary>
		/// A checked first-read delay reads as false while the option is disabled, but the stored
		/// flag behind IsFirstReadDelayed is left as it was.
		/// </summary>
		public bool IsFirstReadDelayEnabledAndChecked
		{
			get
			{
				if (IsFirstReadDelayEnabled)
				{
					return IsFirstReadDelayed;
				}
				return false;
			}
		}

		public bool IsFirstReadDelayed
		{
			get
			{
				return firstReadDelayedFlag;
			}
			set
			{
				if (firstReadDelayedFlag != value)
				{
					SetChanging("IsFirstReadDelayed");
					firstReadDelayedFlag = value;
					SetChanged("IsFirstReadDelayed");
					SetChanged("IsFirstReadDelayEnabledAndChecked");
				}
			}
		}

		public string TriggerRead
		{
			get
			{
				// A null trigger reads as an empty string, but the setter compares against the raw
				// field, so assigning an empty string over null still counts as a change and
				// raises notifications.
				return triggerRead ?? "";
			}
			set
			{
				if (triggerRead != value)
				{
					SetChanging("TriggerRead");
					triggerRead = value;
					SetChanged("TriggerRead");
				}
			}
		}

		public int RefreshTime
		{
			get
			{
				return refreshTime;
			}
			set
			{
				if (refreshTime != value)
				{
					SetChanging("RefreshTime");
					refreshTime = value;
					SetChanged("RefreshTime");
				}
			}
		}

		public int FirstReadDelay
		{
			get
			{
				return firstReadDelay;
			}
			set
			{
				if (firstReadDelay != value)
				{
					SetChanging("FirstReadDelay");
					firstReadDelay = value;
					SetChanged("FirstReadDelay");
				}
			}
		}

		public string StatusRead
		{
			get
			{
				return statusRead;
			}
			set
			{
				if (statusRead != value)
				{
					SetChanging("StatusRead");
					statusRead = value;
					SetChanged("StatusRead");
				}
			}
		}

		public bool IsTriggerWrite
		{
			get
			{
				return isTriggerWrite;
			}
			set
			{
				if (isTriggerWrite != value)
				{
					SetChanging("IsTriggerWrite");
					isTriggerWrite = value;
					SetChanged("IsTriggerWrite");
				}
			}
		}

		public bool IsTagChanged
		{
			get
			{
				return isTagChanged;
			}
			set
			{
				if (isTagChanged != value)
				{
					SetChanging("IsTagChanged");
					isTagChanged = value;
					SetChanged("IsTagChanged");
				}
			}
		}

		public string TriggerWrite
		{
			get
			{
				return triggerWrite ?? "";
			}
			set
			{
				if (triggerWrite != value)
				{
					SetChanging("TriggerWrite");
					triggerWrite = value;
					SetChanged("TriggerWrite");
				}
			}
		}

		public string StatusWrite
		{
			get
			{
				return statusWrite;
			}
			set
			{
				if (statusWrite != value)
				{
					SetChanging("StatusWrite");
					statusWrite = value;
					SetChanged("StatusWrite");
				}
			}
		}

		public string Status
		{
			get
			{
				return statusText ?? "";
			}
			set
			{
				if (statusText != value)
				{
					SetChanging("Status");
					statusText = value;
					SetChanged("Status");
				}
			}
		}

		public bool WriteOnTagChangedInBlock
		{
			get
			{
				// An unset value reads as true. Because the setter compares the bool against the
				// nullable field, assigning true over an unset value still counts as a change and
				// notifies.
				if (!writeOnTagChangedInBlock.HasValue)
				{
					return true;
				}
				return writeOnTagChangedInBlock.Value;
			}
			set
			{
				if (writeOnTagChangedInBlock != value)
				{
					SetChanging("WriteOnTagChangedInBlock");
					writeOnTagChangedInBlock = value;
					SetChanged("WriteOnTagChangedInBlock");
				}
			}
		}

		public DriverTypes Type
		{
			get
			{
				return driverKind;
			}
			set
			{
				// Unlike the other setters here, this one calls only SetChanged, with no
				// SetChanging before the assignment.
				if (driverKind != value)
				{
					driverKind = value;
					SetChanged("Type");
				}
			}
		}

		public string AuthPassword
		{
			get
			{
				return authPassword;
			}
			set
			{
				if (authPassword != value)
				{
					SetChanging("AuthPassword");
					authPassword = value;
					SetChanged("AuthPassword");
				}
			}
		}

		public string PrivPassword
		{
			get
			{
				return privPassword;
			}
			set
			{
				if (privPassword != value)
				{
					SetChanging("PrivPassword");
					privPassword = value;
					SetChanged("PrivPassword");
				}
			}
		}
	}
}
