/*
 * Holds and persists the settings of one OPC UA client channel or device document: connection
 * target and port, security mode and policy, credentials, read mode with its subscription
 * properties, write mode, status tags and an Enable condition. Each notifying setter compares the
 * new value with the stored field and, unless InUndoRedo is set, wraps the assignment in
 * SetChanging and SetChanged calls. The Enable text is either the constant TRUE or FALSE, which
 * LoadSaveExpression caches, or an expression that BuildDll compiles or loads and that
 * EvaluateEnable then reads. Settings move between documents as JSON through GetDeviceInfo and
 * SetDeviceInfo, are pulled from the channel document by CopyDeviceValue during Save, and are
 * reached by header key through reflection in UpdateDocProperty. A deserialization hook fills
 * defaults for fields absent from older files and splits a legacy host:port server value into
 * Target and Port.
 */
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using Editors;
using Kernel.Engine;
using Kernel.Helpers;
using Kernel.Logic;
using Kernel.Messages;
using Kernel.Tag;
using Newtonsoft.Json;
using OPCUAClientEditor.Objects.Properties;
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text.Json.Nodes;
using IEditorReference = Kernel.Messages.EditorReference;
using System.Collections.Generic;

namespace OPCUAClientEditor
{
    /// <summary>
    /// Represents the document for an OPCUA Client editor.
    /// Manages configuration and operational settings for OPCUA client communication.
    /// </summary>
    [DataContract(Name = "OPCUADocument", Namespace = "OPCUAEditor")]
    [KnownType(typeof(LogicalExpr))]
    public class OPCUADocument : AbstractDocument, IDriverAsDeviceDocument
    {
        /// <summary>
        /// Enumerates the header fields for the document.
        /// </summary>
        public enum HeaderEnum
        {
            /// <summary>
            /// Within this class only the name of Enable is used, as the reference info passed to
            /// editor references for the Enable header in SearchTags, GetTagReferences and
            /// Validate.
            /// </summary>
            Enable,
            Target,
            Port,
            ServerName,
            Action,
            WriteType,
            IsAnonymous,
            Username,
            Password,
            SecurityMode,
            SecurityPolicy,
            Valid
        };

        /// <summary>
        /// Legacy combined address. OPCUAOnDeserialized splits a "host:port" value into m_Target
        /// and m_Port and then sets this field to null, while GetDeviceInfo and SetDeviceInfo still
        /// carry it under the "OpcServer" key.
        /// </summary>
        [DataMember(Name = "OpcServer")] private string m_Server;
        [DataMember(Name = "Target")] private string m_Target;
        [DataMember(Name = "Port")] private int m_Port;
        /// <summary>
        /// Stored as text rather than bool. WriteTypeIndex reads it case-insensitively, so "TRUE"
        /// and "True" both mean synchronous writes, while the WriteTypeIndex setter always writes
        /// the upper-case form.
        /// </summary>
        [DataMember(Name = "SyncWrite")] private string m_SyncWrite;
        /// <summary>
        /// Either the constant "TRUE" or "FALSE", or expression text that may reference tags with
        /// '@'. UpdateEnableLogic copies it into the source code of m_EnableLogic.
        /// </summary>
        [DataMember(Name = "Enable")] private string m_Enable;
        [DataMember(Name = "SecurityMode")] private string m_SecurityMode;
        [DataMember(Name = "SecurityPolicy")] private string m_SecurityPolicy;
        /// <summary>
        /// Persisted with the document. The KnownType attribute on the class lets the data contract
        /// serializer read the concrete LogicalExpr behind this interface.
        /// </summary>
        [DataMember(Name = "EnableLogic")] ILogicalExpr m_EnableLogic;
        [DataMember(Name = "IsAnonymous")] private bool m_IsAnonymous;
        [DataMember(Name = "Username")] private string m_Username;
        [DataMember(Name = "Password")] private string m_Password;
        [DataMember(Name = "ServerName")] private string m_ServerName;
        /// <summary>
        /// 0 selects subscription reads and 1 selects forced reads at ReadInterval, as
        /// ReadTypeString maps them. Any other number has no name and adds no trailing header
        /// entries.
        /// </summary>
        [DataMember(Name = "ReadType")] private int m_ReadType;
        /// <summary>
        /// Nullable, so a file without this member deserializes as null. ReadInterval and
        /// OPCUAOnDeserialized both turn null into 1000.
        /// </summary>
        [DataMember(Name = "ReadInterval")] private int? m_ReadInterval;
        [DataMember(Name = "Status")] private string m_Status;
        [DataMember(Name = "StatusRead")] private string m_StatusRead;
        [DataMember(Name = "StatusWrite")] private string m_StatusWrite;
        /// <summary>
        /// The wrapper properties such as PublishingInterval write straight into this object, so
        /// edits to it raise no change notifications. SetDeviceInfo and CopyDeviceValue replace the
        /// whole object.
        /// </summary>
        [DataMember(Name = "SubscriptionProperties")] OPCUASubscriptionProperties m_SubscriptionProperties;
        /// <summary>
        /// Chooses the branch taken in Save and SaveAs. Its setter raises no change notification.
        /// </summary>
        [DataMember(Name = "IsDriverDevice")] bool m_IsDriverDevice;
        /// <summary>
        /// Nullable, so older files read as null. The ArrayBrowseMode getter and the JSON export
        /// then report 1, while a newly constructed document starts at 0.
        /// </summary>
        [DataMember(Name = "ArrayBrowseMode")] private int? arrayBrowseMode;

        /// <summary>
        /// Set through InUndoRedo. While it is true, every notifying setter updates its field
        /// without calling SetChanging or SetChanged.
        /// </summary>
        private bool ignoreChanges = false;

        /// <summary>
        /// Shared by all instances. It creates both the Enable expression units and the compilers
        /// used by BuildDll.
        /// </summary>
        static LogicalFactory logicFactory = new LogicalFactory();
        /// <summary>
        /// Replaced by a fresh compiler on every BuildDll call and released in Dispose.
        /// </summary>
        private ILogicalCompiler m_Compiler;

        // Nullable Bool: Null means it haven't been decided.
        private bool? enableLogicResult;

        /// <summary>
        /// Creates a document with the default connection settings.
        /// </summary>
        public OPCUADocument()
        {
            // Defaults are an empty address, the configured OPC UA server port, asynchronous
            // writes, always enabled, anonymous login, a read interval of 1000 and array browse
            // mode 0.
            m_Server = "";
            m_Target = "";
            m_Port = ConfigSuite.Configuration.ValroVoPorts.OpcUaServerPort;
            m_SyncWrite = "FALSE";
            m_Enable = "TRUE";
            m_IsAnonymous = true;
            m_ReadInterval = 1000;
            m_SubscriptionProperties = new OPCUASubscriptionProperties();
            arrayBrowseMode = 0;
        }

        /// <summary>
        /// While this is true, Save does not pull settings from the channel document through
        /// CopyDeviceValue. SetDeviceValues raises it on the target document while it copies values
        /// into it.
        /// </summary>
        public bool IsUpdateingDeviceInfo { get; set; }

        /// <summary>
        /// Gets or sets the enable flag, which can be a tag or static value.
        /// </summary>
        public string Enable
        {
            get => m_Enable ?? "";
            set
            {
                // The comparison uses the raw field. UpdateEnableLogic runs between the two
                // notifications, so the expression source already matches the new text when
                // SetChanged fires.
                if (m_Enable != value)
                {
                    if (!ignoreChanges) SetChanging("Enable");
                    m_Enable = value;
                    UpdateEnableLogic();
                    if (!ignoreChanges) SetChanged("Enable");
                }
            }
        }

        /// <summary>
        /// Gets or sets the OPCUA server Uri or node.
        /// </summary>
        public string Target
        {
            // The getter trims, but the setter compares and stores the raw value. Assigning "
            // host" where "host" is stored therefore counts as a change.
            get => (m_Target != null) ? m_Target.Trim() : "";
            set
            {
                if (m_Target != value)
                {
                    if (!ignoreChanges) SetChanging("Target");
                    m_Target = value;
                    if (!ignoreChanges) SetChanged("Target");
                }
            }
        }

        /// <summary>
        /// Gets or sets the port number used for OPCUA communication.
        /// </summary>
        public int Port
        {
            get => m_Port;
            set
            {
                if (m_Port != value)
                {
                    if (!ignoreChanges) SetChanging("Port");
                    m_Port = value;
                    if (!ignoreChanges) SetChanged("Port");
                }
            }
        }

        /// <summary>
        /// Gets or sets the port number as a string.
        /// </summary>
        public string PortString
        {
            get => this.Port.ToString();
            set
            {
                int v;
                // Text that is not a valid Int32, such as "abc" or "99999999999", is ignored, and
                // Port keeps its value without any notification.
                if (!Int32.TryParse(value, out v)) return;
                Port = v;
            }
        }

        /// <summary>
        /// Gets or sets the server name flag, which can be a tag or static value.
        /// </summary>
        public string ServerName
        {
            get => m_ServerName ?? "";
            set
            {
                if (m_ServerName != value)
                {
                    if (!ignoreChanges) SetChanging("ServerName");
                    m_ServerName = value;
                    if (!ignoreChanges) SetChanged("ServerName");
                }
            }
        }

        /// <summary>
        /// Gets a string representation of the current document action.
        /// </summary>
        public string ActionString
        {
            get
            {
                string s;
                // Any action other than Write, Read or ReadWrite is shown with the read option
                // text.
                Actions a = base.Action;

                if (a == Actions.Write)
                {
                    s = StringTable.VXL_OPCDA_DB_WriteOption;
                }
                else if (a == Actions.Read)
                {
                    s = StringTable.VXL_OPCDA_DB_ReadOption;
                } else if (a == Actions.ReadWrite)
                {
                    s = StringTable.VXL_OPCDA_DB_ReadWriteOption;
                }
                else
                {
                    s = StringTable.VXL_OPCDA_DB_ReadOption;
                }
                return s;
            }
            set
            {
                // The value must not be null, because it is lowercased first. It is matched
                // against the lowercased localized option texts, and text that matches none of
                // them leaves Action unchanged.
                value = value.ToLower();
                if (value == StringTable.VXL_OPCDA_DB_WriteOption.ToLower())
                {
                    base.Action = Actions.Write;
                }
                else if (value == StringTable.VXL_OPCDA_DB_ReadWriteOption.ToLower())
                {
                    base.Action = Actions.ReadWrite;
                }
                else if (value == StringTable.VXL_OPCDA_DB_ReadOption.ToLower())
                {
                    base.Action = Actions.Read;
                }
            }
        }

        /// <summary>
        /// Maps the textual SyncWrite flag to a list index: 1 for synchronous, and 0 for
        /// asynchronous or missing.
        /// </summary>
        public int WriteTypeIndex
        {
            get
            {
                // We must upper because older version we had True of False, and now is TRUE and FALSE
                if (m_SyncWrite != null && m_SyncWrite.ToUpper() == "TRUE") 
                {
                    return 1;
                }
                return 0;
            }
            set
            {
                // A null flag is normalized to "FALSE" without notification, so the comparisons
                // below never see null.
                if (m_SyncWrite == null)
                {
                    m_SyncWrite = "FALSE";
                }

                // Zero selects asynchronous writes and any other number selects synchronous, so 5
                // stores "TRUE" and reads back as 1. These comparisons are case-sensitive, so
                // assigning 1 while "True" is stored rewrites it as "TRUE" with notifications.
                if (value == 0 && m_SyncWrite != "FALSE")
                {
                    if (!ignoreChanges) SetChanging("SyncWrite");

                    m_SyncWrite = "FALSE";

                    if (!ignoreChanges) SetChanged("SyncWrite");
                }
                else if (value != 0 && m_SyncWrite != "TRUE")
                {
                    if (!ignoreChanges) SetChanging("SyncWrite");
                    m_SyncWrite = "TRUE";

                    if (!ignoreChanges) SetChanged("SyncWrite");
                }
            }
        }

        /// <summary>
        /// Shows the write type as the localized async or sync text. The setter accepts either text
        /// case-insensitively and ignores anything else.
        /// </summary>
        public string Write
        {
            get
            {
                string W;
                if (this.WriteTypeIndex == 0)
                    W = StringTable.OPCUA_Async;
                else
                    W = StringTable.OPCUA_Sync;
                return W;
            }
            set
            {
                value = value.ToLower();

                if (value == StringTable.OPCUA_Async.ToLower())
                {
                    this.WriteTypeIndex = 0;
                }
                else if (value == StringTable.OPCUA_Sync.ToLower())
                {
                    this.WriteTypeIndex = 1;

                }
            }
        }



        public bool IsAnonymous
        {
            get => m_IsAnonymous;
            set
            {
                if (m_IsAnonymous != value)
                {
                    if (!ignoreChanges) SetChanging("IsAnonymous");
                    m_IsAnonymous = value;
                    if (!ignoreChanges) SetChanged("IsAnonymous");
                }
            }
        }

        /// <summary>
        /// The getter yields "true" or "false". The setter accepts any casing that bool.TryParse
        /// understands and ignores other text.
        /// </summary>
        public string IsAnonymousString
        {
            get => IsAnonymous.ToString().ToLower();
            set
            {
                if (!bool.TryParse(value, out bool b)) return;
                IsAnonymous = b;
            }
        }

        public string Username
        {
            get => m_Username ?? "";
            set
            {
                if (m_Username != value)
                {
                    if (!ignoreChanges) SetChanging("Username");
                    m_Username = value;
                    if (!ignoreChanges) SetChanged("Username");
                }
            }
        }


        public string Password
        {
            get => m_Password ?? "";
            set
            {
                if (m_Password != value)
                {
                    if (!ignoreChanges) SetChanging("Password");
                    m_Password = value;
                    if (!ignoreChanges) SetChanged("Password");
                }
            }
        }
        /// <summary>
        /// The getter falls back to "None" and the setter ignores null, so a missing key in
        /// SetDeviceInfo leaves the current mode untouched.
        /// </summary>
        public string SecurityMode
        {
            get => m_SecurityMode ?? "None";
            set
            {
                if (m_SecurityMode != value && value != null)
                {
                    if (!ignoreChanges) SetChanging("SecurityMode");
                    m_SecurityMode = value;
                    if (!ignoreChanges) SetChanged("SecurityMode");
                }
            }
        }

        /// <summary>
        /// Same null handling as SecurityMode: it reads "None" when unset and ignores null
        /// assignments.
        /// </summary>
        public string SecurityPolicy
        {
            get => m_SecurityPolicy ?? "None";
            set
            {
                if (m_SecurityPolicy != value && value != null)
                {
                    if (!ignoreChanges) SetChanging("SecurityPolicy");
                    m_SecurityPolicy = value;
                    if (!ignoreChanges) SetChanged("SecurityPolicy");
                }
            }
        }



        /// <summary>
        /// Gets or sets the read type.
        /// </summary>
        public int ReadType
        {
            get => m_ReadType;
            set
            {
                if (m_ReadType != value)
                {
                    if (!ignoreChanges) SetChanging("ReadType");
                    m_ReadType = value;
                    if (!ignoreChanges) SetChanged("ReadType");
                }
            }
        }

        /// <summary>
        /// GetHeaderDataList compares against the exact texts "Subscription" and "Force Read"
        /// returned here to decide which trailing values follow.
        /// </summary>
        public string ReadTypeString
        {
            get
            {
                if (this.ReadType == 0)
                    return "Subscription";
                else if (this.ReadType == 1)
                    return "Force Read";
                else
                    return "";

            }
            set
            {
                // Matching is case-insensitive because the input is lowercased. Other text leaves
                // ReadType unchanged.
                value = value.ToLower();

                if (value == "subscription")
                {
                    this.ReadType = 0;
                } else if (value == "force read")
                {
                    this.ReadType = 1;
                }
            }
        }

        public int ReadInterval
        {
            get
            {
                return m_ReadInterval ?? 1000;
            }
            set
            {
                // The nullable field is compared with the int value, so the first assignment after
                // a null field always counts as a change, even when the value is 1000.
                if (m_ReadInterval != value)
                {
                    if (!ignoreChanges) SetChanging("ReadInterval");
                    m_ReadInterval = value;
                    if (!ignoreChanges) SetChanged("ReadInterval");
                }
            }
        }

        public string ReadIntervalString
        {
            get
            {
                return this.ReadInterval.ToString();
            }
            set
            {
                int v;
                if (!Int32.TryParse(value, out v)) return;
                this.ReadInterval = v;
            }
        }

        /// <summary>
        /// This and the following subscription wrappers write into m_SubscriptionProperties
        /// directly. They raise no change notifications and ignore InUndoRedo.
        /// </summary>
        public int PublishingInterval
        {
            get => m_SubscriptionProperties.PublishingInterval;
            set
            {
                m_SubscriptionProperties.PublishingInterval = value;
            }
        }
        public string PublishingIntervalString
        {
            get => this.PublishingInterval.ToString();
            set
            {
                int v;
                if (!Int32.TryParse(value, out v)) return;
                this.PublishingInterval = v;                
            }
        }

        public uint MaxNotificationsPerPublish
        {
            get => m_SubscriptionProperties.MaxNotificationPerPublish;
            set
            {
                m_SubscriptionProperties.MaxNotificationPerPublish = value;
            }           
        }
        public string MaxNotificationsPerPublishString
        {
            get => this.MaxNotificationsPerPublish.ToString();
            set
            {
                uint v;
                // UInt32.TryParse rejects negative text, so "-1" leaves the value unchanged.
                if (!UInt32.TryParse(value, out v)) return;
                this.MaxNotificationsPerPublish = v;
            }
        }

        public byte SubscriptionPriority
        {
            get => m_SubscriptionProperties.Priority;
            set
            {
                m_SubscriptionProperties.Priority = value;
            }
        }
        public string SubscriptionPriorityString 
        { 
            get => this.SubscriptionPriority.ToString(); 
            set
            {
                byte v;
                // byte.TryParse accepts only 0 to 255, so "300" is ignored and the priority stays
                // as it was.
                if(!byte.TryParse(value, out v)) return;
                this.SubscriptionPriority = v;
            }
        }

        public int SamplingInterval
        {
            get => m_SubscriptionProperties.SamplingInterval;
            set
            {
                m_SubscriptionProperties.SamplingInterval = value;
            }
        }
        

        public string SamplingIntervalString
        {
            get => this.SamplingInterval.ToString();
            set
            {
                int v;
                if (!Int32.TryParse(value, out v)) return;

                this.SamplingInterval = v;
            }
        }

        public uint QueueSize
        {
            get => m_SubscriptionProperties.QueueSize; 
            set
            {
                m_SubscriptionProperties.QueueSize = value;
            }
        }
        public string QueueSizeString
        {
            get => this.QueueSize.ToString();
            set
            {
                uint v;
                if (!UInt32.TryParse(value, out v)) return;
                this.QueueSize = v;
            }
        }

        public bool DiscardOldest
        {
            get => m_SubscriptionProperties.DiscardOldest;
            set
            {
                m_SubscriptionProperties.DiscardOldest = value;
            }
        }

        public string DiscardOldestString
        {
            // Lowercased, giving the same "true" or "false" form as IsAnonymousString, which
            // bool.TryParse reads back.
            get => this.DiscardOldest.ToString().ToLower();
            set
            {
                bool v;
                if (!bool.TryParse(value, out v)) return;
                this.DiscardOldest = v;
            }
        }


        /// <summary>
        /// Reports 1 when the field was never set, as in older files. The setter treats null as
        /// different from every value, so the first assignment always notifies.
        /// </summary>
        public int ArrayBrowseMode
        {
            get
            {
                if (!arrayBrowseMode.HasValue)
                    return 1;

                return arrayBrowseMode.Value;
            }
            set
            {
                if (!arrayBrowseMode.HasValue || arrayBrowseMode.Value != value)
                {
                    if (!ignoreChanges) SetChanging("ArrayBrowseMode");
                    arrayBrowseMode = value;
                    if (!ignoreChanges) SetChanged("ArrayBrowseMode");
                }
            }
        }


        /// <summary>
        /// The setter stores the value without notification and without checking InUndoRedo.
        /// </summary>
        public bool IsDriverDevice
        {
            get => m_IsDriverDevice;
            set
            {
                m_IsDriverDevice = value;
            }
        }

        /// <summary>
        /// Gets or sets the address of the UA Server.
        /// </summary>
        public string Server
        {
            get => m_Server ?? "";
            set
            {
                if (m_Server != value)
                {
                    if (!ignoreChanges) SetChanging("Server");
                    m_Server = value;
                    if (!ignoreChanges) SetChanged("Server");
                }
            }
        }

        /// <summary>
        /// Read-only alias of Server.
        /// </summary>
        public string ServerUri
        {
            get => Server;
        }

        /// <summary>
        /// Gets or sets the status flag.
        /// </summary>
        public string Status
        {
            // Trimmed for reading. As with Target, the setter compares the raw field.
            get
            {
                if (m_Status != null) return m_Status.Trim();
                return "";
            }
            set
            {
                if (m_Status != value)
                {
                    if (!ignoreChanges) SetChanging("Status");
                    m_Status = value;
                    if (!ignoreChanges) SetChanged("Status");
                }
            }
        }

        /// <summary>
        /// Gets or sets the status flag for reading operations.
        /// </summary>
        public string StatusRead
        {
            get => (m_StatusRead != null) ? m_StatusRead.Trim() : "";
            set
            {
                if (m_StatusRead != value)
                {
                    if (!ignoreChanges) SetChanging("StatusRead");
                    m_StatusRead = value;
                    if (!ignoreChanges) SetChanged("StatusRead");
                }
            }
        }

        /// <summary>
        /// Gets or sets the status flag for writing operations.
        /// </summary>
        public string StatusWrite
        {
            get => (m_StatusWrite != null) ? m_StatusWrite.Trim() : "";
            set
            {
                if (m_StatusWrite != value)
                {
                    if (!ignoreChanges) SetChanging("StatusWrite");
                    m_StatusWrite = value;
                    if (!ignoreChanges) SetChanged("StatusWrite");
                }
            }
        }

        /// <summary>
        /// Gets or sets the SyncWrite flag.
        /// </summary>
        public string SyncWrite
        {
            // Unlike WriteTypeIndex, this stores the text exactly as given, for example from
            // SetDeviceInfo. It also raises a WriteTypeIndex change, because that index is derived
            // from this field.
            get => m_SyncWrite ?? "";
            set
            {
                if (m_SyncWrite != value)
                {
                    if (!ignoreChanges) SetChanging("SyncWrite");
                    m_SyncWrite = value;
                    if (!ignoreChanges) SetChanged("SyncWrite");
                    if (!ignoreChanges) SetChanged("WriteTypeIndex");
                }
            }
        }


        public OPCUASubscriptionProperties SubscriptionProperties
        {
            get => m_SubscriptionProperties;
        }

    /// <summary>
    /// Exposes ignoreChanges. While it is true, the notifying setters skip SetChanging and
    /// SetChanged.
    /// </summary>
    public bool InUndoRedo
    {
        get { return ignoreChanges; }
        set { ignoreChanges = value; }
    }

    /// <summary>
    /// Null after LoadSaveExpression finds a constant Enable, after SetDeviceInfo and after
    /// Dispose. Otherwise it holds the unit created by UpdateEnableLogic.
    /// </summary>
    public ILogicalExpr EnableLogic
    {
       
        get { return m_EnableLogic; }
    }

    /// <summary>
    /// Prepares Enable for runtime evaluation. A constant is cached in enableLogicResult and the
    /// expression is dropped. Any other text sets enableLogicResult to null, builds in runtime mode
    /// and subscribes the expression unit on the engine for read access, passing the activate flag
    /// through. EvaluateEnable relies on this having run.
    /// </summary>
    public void LoadSaveExpression(IEngine eng, bool activate)
        {
            // Upper-casing makes "true" or "False" count as constants here, although
            // UpdateEnableLogic only recognizes the exact upper-case forms.
            string en = Enable.ToUpper();
            if (en == "TRUE")
            {
                enableLogicResult = true;
                m_EnableLogic = null;
                return;
            }
            else if (en == "FALSE")
            {
                enableLogicResult = false;
                m_EnableLogic = null;
                return;
            }

            enableLogicResult = null;

            // Runtime mode loads an existing compiled dll when its file is present and compiles
            // otherwise. The result is not checked; only whether an expression exists afterwards
            // matters.
            BuildDll(true);

            if (m_EnableLogic == null) return;

            ((ILogicalUnit)m_EnableLogic).Subscribe(eng, this, (int)AccessLevel.Read, activate);
        }

        /// <summary>
        /// Returns the cached constant when LoadSaveExpression found one, otherwise the
        /// expression's last Boolean result, and false when neither exists. The first read of an
        /// expression that has never executed throws ExprNotExecutedExpection; this is handled by
        /// executing the expression once and reading it again.
        /// </summary>
        public bool EvaluateEnable()
        {
            bool b = false;

            try
            {
                if(enableLogicResult != null)
                {
                    b = enableLogicResult.Value;
                }
                else if (m_EnableLogic != null)
                {
                    b = m_EnableLogic.LastResultBool;
                }
            }
            catch (Kernel.Exceptions.ExprNotExecutedExpection)
            {
                // First time we try to evaluate this expression (in this document) this exception is thrown.
                try
                {
                    ((ILogicalUnit)m_EnableLogic).Execute(null);
                    // Sometimes the last (excecuted) value from the last loaded engine is already updated and can be get.
                    b = m_EnableLogic.LastResultBool;
                }
                catch (Exception ex)
                {
                    // The expression can't be executed, default = false. Is probably something wrong with the expression or tags used
                    b = false;
                    // Any failure on that second attempt is logged with this document's editor
                    // reference, and the document then counts as disabled.
                    Logger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, new MessageData(StringTable.History_EnableExpr_Error, this.FullNameDocument, ex, GetEditorReference()));
                }
            }

            return b;
        }

        /// <summary>
        /// Invoked when the enable flag changes.
        /// </summary>
        public void EnableChanged()
        {
            // Does nothing when there is no expression or the expression is not subscribed.
            // Otherwise it re-executes the expression as a Boolean so its last result is
            // refreshed.
            if (m_EnableLogic == null)
            {
                return;
            }

            if (m_EnableLogic != null && ((ILogicalUnit)m_EnableLogic).IsSubscribed)
            {
                ((ILogicalUnit)m_EnableLogic).Execute<bool>(null);
            }
        }

        /// <summary>
        /// Creates the target folder if needed, then syncs settings. A dirty driver device calls
        /// SendDeviceValue, while any other document pulls the channel settings through
        /// CopyDeviceValue unless IsUpdateingDeviceInfo is set. The Enable expression is then
        /// compiled, never loaded, before the base class writes the document.
        /// </summary>
        public override void Save()
        {
            // Verify if directory exists
            if (!Directory.Exists(System.IO.Path.GetDirectoryName(this.Path)))
            {
                Directory.CreateDirectory(System.IO.Path.GetDirectoryName(this.Path));
            }

            if (this.IsDriverDevice)
            {
                if (this.IsDirty)
                {
                    SendDeviceValue();
                }
            }
            else if (!this.IsUpdateingDeviceInfo)
            {
                CopyDeviceValue();
            }

            // The build result is ignored, so a failing Enable expression does not stop the save.
            BuildDll();

            // Update document
            base.Save();
        }


        /// <summary>
        /// Driver devices go through the base SaveAsDevice path, and other documents through the
        /// normal SaveAs.
        /// </summary>
        public override void SaveAs()
        {
            if (this.IsDriverDevice)
            {
                base.SaveAsDevice();
            }
            else
            {
                base.SaveAs();

            }
        }

        // USED WHEN CHANGING DRIVER
        // For DA server devices, the setting `HasFile` is set to false and isDirty is set to true,
        // We need to force save, even when hasFile is false
        public void SaveForced()
        {
            // Unlike Save, this syncs no settings and builds no dll before the base class writes
            // the document.
            if (this.HasFile == false)
            {
                this.HasFile = true;
            }
            base.Save();
        }

        public override void SaveFileDialog_FileOk(object sender, CancelEventArgs e)
        {


        }

        /// <summary>
        /// Gets the device information as a JSON string.
        /// </summary>
        public string GetDeviceInfo()
        {
            // The password is left out of this JSON, while SetDeviceInfo still reads "Password". A
            // round trip through these two methods therefore keeps the current password.
            // Subscription properties are nested as a JSON string produced by Newtonsoft.Json.
            var info = new JsonObject
            {
                { "OpcServer", m_Server },
                { "Target", m_Target },
                { "Port", m_Port },
                { "SyncWrite", m_SyncWrite },
                { "SecurityMode", m_SecurityMode },
                { "SecurityPolicy", m_SecurityPolicy },
                { "IsAnonymous", m_IsAnonymous },
                { "Username", m_Username },
                { "ServerName", m_ServerName },
                { "ReadType", m_ReadType },
                { "ReadInterval", m_ReadInterval },
                { "Status", m_Status },
                { "ArrayBrowseMode", arrayBrowseMode.HasValue? arrayBrowseMode.Value : 1 },
                { "SubscriptionProperties", Newtonsoft.Json.JsonConvert.SerializeObject(m_SubscriptionProperties)},
            };
            // ArrayBrowseMode is written as 1 when unset, matching its getter. Enable, StatusRead,
            // StatusWrite and IsDriverDevice are not part of this JSON.
            return info.ToString();
        }

        /// <summary>
        /// Sets the device information from a JSON object.
        /// </summary>
        /// <param name="json">The JSON object containing device information.</param>
        public void SetDeviceInfo(JsonObject json)
        {
            // A null object changes nothing.
            if (json == null) return;

            // Any exception, such as malformed subscription JSON, ends the copy at that point.
            // Values assigned before it stay applied.
            try
            {
                // Skip Active (Active is not be overwritten by the SetDeviceInfo, Active is device specific)
                this.Server = json["OpcServer"]?.ToString();
                // Missing keys yield null through ?. here. Server, Target, SyncWrite, Username and
                // ServerName then store null, which their getters read as empty, while
                // SecurityMode and SecurityPolicy ignore null.
                this.Target = json["Target"]?.ToString();
                // Numeric and Boolean entries apply only when they parse, so a missing or invalid
                // Port or IsAnonymous keeps the current value.
                if (Int32.TryParse(json["Port"]?.ToString(), out int port))
                    this.Port = port;
                this.SyncWrite = json["SyncWrite"]?.ToString();
                this.SecurityMode = json["SecurityMode"]?.ToString();
                this.SecurityPolicy = json["SecurityPolicy"]?.ToString();
                if (Boolean.TryParse(json["IsAnonymous"]?.ToString(), out bool isanonymous)) this.IsAnonymous = isanonymous;
                this.Username = json["Username"]?.ToString();
                if (json["Password"] != null)
                    this.Password = json["Password"].ToString();
                this.ServerName = json["ServerName"]?.ToString();
                if (Int32.TryParse(json["ReadType"]?.ToString(), out int readType)) this.ReadType = readType;
                // ReadInterval and arrayBrowseMode are written to their fields directly, bypassing
                // notifications. A missing or invalid ArrayBrowseMode becomes 1.
                if (Int32.TryParse(json["ReadInterval"]?.ToString(), out int readInterval)) this.m_ReadInterval = readInterval;
                if (Int32.TryParse(json["ArrayBrowseMode"]?.ToString(), out int ABMode)) this.arrayBrowseMode = ABMode;
                else this.arrayBrowseMode = 1;

                // Force reset enable reference to prevent using expression from another file.
                m_EnableLogic = null;

                // Status - skip if null
                if (json["Status"] != null)
                    this.Status = json["Status"].ToString();
                // The nested properties arrive as JSON text and are deserialized with
                // Newtonsoft.Json.
                var resultsProp = json["SubscriptionProperties"];

                OPCUASubscriptionProperties prop = null;
                if (resultsProp != null)
                {
                    string resultsJson = resultsProp.ToString();
                    prop = JsonConvert.DeserializeObject<OPCUASubscriptionProperties>(resultsJson);
                }

                // Replaced without change notification. A missing entry or a null deserialization
                // result installs fresh defaults.
                this.m_SubscriptionProperties = prop ?? new OPCUASubscriptionProperties();
            }
            catch { /* ignore malformed input */ }
        }

        /// <summary>
        /// Gets the channel name based on the full path or directory separators.
        /// </summary>
        /// <param name="isFullPath">Indicates whether to return the full path.</param>
        public string GetChannelName(bool isFullPath)
        {
            // Takes the first path segment of FullNameDocument as the channel name and builds
            // "<channel>/<channel>.chnl" from it, optionally under Paths.OPCUAClientPath. For
            // example, "Chan1/Dev1" gives "Chan1/Chan1.chnl" with the platform separator.
            string fullPath = this.FullNameDocument;
            string[] names = fullPath.Split(System.IO.Path.DirectorySeparatorChar);
            if (names.Length == 0) return fullPath;
            if (isFullPath) return System.IO.Path.Combine(Paths.OPCUAClientPath, System.IO.Path.Combine(names[0], $"{names[0]}.chnl"));
            return System.IO.Path.Combine(names[0], $"{names[0]}.chnl");
        }
        /// <summary>
        /// Copies the values of the channel device document into this document.
        /// This is needed whenever we save, but also if the OPCUA driver has been opened as Device.
        /// </summary>
        public void CopyDeviceValue()
        {
            // The channel document is obtained from the editor. Nothing is copied when there is no
            // editor or the result is not an OPCUADocument.
            OPCUADocument d = base.Editor?.CreateDocument(this.GetChannelName(true)) as OPCUADocument;
            if (d == null) 
                return;

            // Copy values from the channel device document
            m_Server = d.Server;
            m_Target = d.Target;
            m_Port = d.Port;
            m_SyncWrite = d.SyncWrite;
            m_SecurityMode = d.SecurityMode;
            m_SecurityPolicy = d.SecurityPolicy;
            m_IsAnonymous = d.IsAnonymous;
            m_Username = d.Username;
            m_Password = d.Password;
            m_ServerName = d.ServerName;
            m_ReadType = d.ReadType;
            // Values come through the source's getters, so a null interval arrives as 1000, an
            // unset browse mode as 1, and Target and Status arrive trimmed.
            m_ReadInterval = d.ReadInterval;
            arrayBrowseMode = d.ArrayBrowseMode;
            m_Status = d.Status;

            // Clone (deep copy) the properties
            m_SubscriptionProperties = d.SubscriptionProperties != null ? d.SubscriptionProperties.Clone() : new OPCUASubscriptionProperties();
        }

        /// <summary>
        /// Sends device values to copy the header settings.
        /// </summary>
        public void SendDeviceValue()
        {
        }

        /// <summary>
        /// Copies the settings of this document into the provided device document.
        /// </summary>
        /// <param name="e">The device document to update.</param>
        private void SetDeviceValues(OPCUADocument e, bool showMessages)
        {
            // A null target is ignored. Values go through the public setters of e, so e raises its
            // own change notifications unless its InUndoRedo is set. IsUpdateingDeviceInfo stays
            // true on e only while the values are applied.
            if (e == null)
            {
                return;
            }

            // Update device with input configuration
            e.IsUpdateingDeviceInfo = true;

            e.Server = m_Server;
            e.Target = m_Target;
            e.Port = m_Port;
            e.SyncWrite = m_SyncWrite;
            e.SecurityMode = this.SecurityMode;           
            e.SecurityPolicy = this.SecurityPolicy;
            e.IsAnonymous = IsAnonymous;
            e.Username = m_Username;
            e.Password = m_Password;
            e.ServerName = m_ServerName;
            e.ReadType = m_ReadType;
            // Null fields are replaced by the same defaults the getters use.
            e.ReadInterval = this.m_ReadInterval??1000;
            e.ArrayBrowseMode = this.arrayBrowseMode??1;
            e.Status = m_Status;


            // Clone the subscription properties so the device can change them independently
            e.m_SubscriptionProperties = m_SubscriptionProperties != null ? m_SubscriptionProperties.Clone() : new OPCUASubscriptionProperties();

            e.IsUpdateingDeviceInfo = false;

        }

        /// <summary>
        /// Check if all settings equal of input document
        /// Compares this configuration against a device configuration.
        /// </summary>
        public bool IsSameChannelConfig(Dictionary<string, string> configuration)
        {
            // Returns true unless some key in the fixed default table has a configuration value
            // that differs, case-insensitively, from both this document's current value and that
            // key's default. An empty value against an empty default also passes. Keys outside the
            // table, and table keys missing from the configuration, are not compared.
            if (configuration == null)
            {
                return false;
            }

            // Current values from db
            var dbDefaults = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase)
            {
                { "OpcServer", "" },
                { "Target", ""},
                { "Port", ConfigSuite.Configuration.ValroVoPorts.OpcUaServerPort},
                { "SyncWrite", "FALSE"},
                { "SecurityMode", ""},
                { "SecurityPolicy", ""},
                { "IsAnonymous", false},
                { "Username", ""},
                { "ServerName", ""},
                { "ReadType", 0},
                { "ReadInterval", 1000},
            };

            // Old values from device
            var values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase)
            {
                { "OpcServer", m_Server },
                { "Target", m_Target },
                { "Port", m_Port },
                { "SyncWrite", m_SyncWrite },
                { "SecurityMode", m_SecurityMode },
                { "SecurityPolicy", m_SecurityPolicy },
                { "IsAnonymous", m_IsAnonymous },
                { "Username",  m_Username },
                { "ServerName", m_ServerName },
                { "ReadType", m_ReadType },
                { "ReadInterval", m_ReadInterval },
            };





            // Normalize values and store in lookup
            var lookup = configuration.ToDictionary(
    k => k.Key.ToLowerInvariant(),
    v => (string)v.Value,
    StringComparer.OrdinalIgnoreCase);

            // Both lookups are rebuilt with lowercased keys. ToDictionary throws if the
            // configuration holds two keys that differ only by case, such as "Port" and "port".
            var lookup2 = values.ToDictionary(
    k => k.Key.ToLowerInvariant(),
    v => v.Value,
    StringComparer.OrdinalIgnoreCase);

            // Iterate default to prevent replacing db values with empty values
            foreach (var def in dbDefaults)
            {
                // Values are compared as text, so a bool becomes "True" or "False" and an int its
                // decimal form. The case-insensitive comparison lets "true" match "True".
                var paramName = def.Key.ToLowerInvariant();
                var paramDefault = def.Value?.ToString();

                // Example with a current Port of 4840: a configuration value of "4840" matches and
                // passes, while "4841" returns false unless it equals the default port. A null
                // configuration Username passes against its default "" through the empty check
                // below.
                if (lookup.TryGetValue(paramName, out var deviceValue))
                {
                    // Only update if different from db value OR we match the current value (prevent empty values replacing db values)

                    lookup2.TryGetValue(paramName, out object value);

                    // A null current value, such as an unset Username, stays null, and
                    // string.Equals treats null as different from "".
                    string paramCurrent = value != null ? value.ToString() : null;


                   // Check if the device value is different from taget AND current value
                    if (!string.Equals(deviceValue, paramCurrent, StringComparison.OrdinalIgnoreCase) &&
                        !string.Equals(deviceValue, paramDefault, StringComparison.OrdinalIgnoreCase))
                    {
                        // We need to prevent empty device values replacing db values



                        // If device contains no value, then allow (both device and db empty)
                        if (string.IsNullOrEmpty(deviceValue) && string.IsNullOrEmpty(paramDefault))
                            continue;

                                // both differ → different config
                        return false;
                    }
                }
            }

            // No compared key differed from both its current and its default value.
            return true;
        }


        /// <summary>
        /// Creates the expression unit on first use, named after this document's compiled group
        /// plus "_Enable", and afterwards only replaces its source. Exact "TRUE" or "FALSE" becomes
        /// the literal "true" or "false"; any other text, including "True", is used unchanged as
        /// expression source.
        /// </summary>
        public void UpdateEnableLogic()
        {
            switch (Enable)
            {
                case "TRUE":
                case "FALSE":
                    if (m_EnableLogic == null) m_EnableLogic = logicFactory.CreateExpr((Paths.ReturnCompiledGroupName(this.FullName, Editor?.DocDirectory) + "_Enable"), false);
                    ((ILogicalUnit)m_EnableLogic).SourceCode = Enable.ToLower();
                    break;
                default:
                    if (m_EnableLogic == null) m_EnableLogic = logicFactory.CreateExpr((Paths.ReturnCompiledGroupName(this.FullName, Editor?.DocDirectory) + "_Enable"), false);
                    ((ILogicalUnit)m_EnableLogic).SourceCode = Enable;
                    break;
            }
        }

        /// <summary>
        /// Builds the displayed header row in a fixed order: Enable, Target, Port, ServerName,
        /// action, write type, anonymous flag, Username, masked password, security mode and policy,
        /// and read type. Six subscription values follow for subscription reads, the interval for
        /// forced reads, or nothing for an unnamed read type, giving 18, 13 or 12 entries.
        /// </summary>
        public List<string> GetHeaderDataList()
        {
            List<string> data = new List<string>();

            string El = Enable;
            string SM = SecurityMode;
            string RT = ReadTypeString;

            // Constant Enable values are shown lowercased, and expressions as typed.
            data.Add(((El == "TRUE") || (El == "FALSE")) ? El.ToLower() : El);
            data.Add(Target);
            data.Add(PortString);
            data.Add(ServerName);
            data.Add(ActionString);
            data.Add(Write);
            data.Add(IsAnonymousString);
            data.Add(Username);
            // The password is shown as one '*' per character, so "abc" appears as "***" and an
            // empty password as an empty string.
            data.Add("".PadLeft(Password.Length, '*'));
            // Only "SignEncrypt" is replaced by localized text; other modes, such as "None",
            // appear unchanged.
            data.Add(SM == "SignEncrypt" ? StringTable.OPCUA_Sign_Encrypt : SM);
            data.Add(SecurityPolicy);
            data.Add(RT);
            if (RT == "Subscription")
            {
                data.Add(PublishingIntervalString);
                data.Add(MaxNotificationsPerPublishString);
                data.Add(SubscriptionPriorityString);
                data.Add(SamplingIntervalString);
                data.Add(QueueSizeString);
                data.Add(DiscardOldestString);
            }
            else if(RT == "Force Read")
            {
                data.Add(ReadIntervalString);
            }

            return data;
        }

        /// <summary>
        /// Scans each line of the property text for tags and adds a tag reference for each match.
        /// Both the tag and the search entry lose one leading '@' and are upper-cased when the
        /// search is case-insensitive. Whole-word mode then needs equality or the entry "*".
        /// Otherwise a leading and trailing '*' means contains, a leading '*' ends-with, a trailing
        /// '*' starts-with, and no '*' means contains.
        /// </summary>
        public override void SearchTags(string searchEntry, string property, List<Kernel.Messages.MessageData> list, IEditorReference ed, bool isCaseSensitive, bool isMatchWholeWord, int line = -1, int column = -1, int rowGroup = -1, int tableLine = -1, int tableColumn = -1, int Inline = -1, int TableCellInline = -1)
        {
            if (String.IsNullOrEmpty(property) && property.Contains('@')) return;

            List<string> properties = property.Split('\n').ToList();

            foreach (var item in properties)
            {
                TagEnumerator tenum = new TagEnumerator(item);
                while (tenum.MoveNext())
                {
                    string tagFullStr;
                    string searchEntryStr;

                    if (isCaseSensitive)
                    {
                        tagFullStr = tenum.Current.TagFull;
                        searchEntryStr = searchEntry;
                    }
                    else
                    {
                        tagFullStr = tenum.Current.TagFull.ToUpper();
                        searchEntryStr = searchEntry.ToUpper();
                    }

                    if (tagFullStr.StartsWith('@'.ToString()))
                    {
                        tagFullStr = tagFullStr.Substring(1);
                    }
                    if (searchEntryStr.StartsWith('@'.ToString()))
                    {
                        searchEntryStr = searchEntryStr.Substring(1);
                    }

                    if (isMatchWholeWord)
                    {
                        // Whole-word references span the full tag text, while the other branches
                        // record the search entry length plus one. The last constructor argument
                        // is true only when the reference info is the Enable header or "Sync
                        // Write".
                        if (tagFullStr.Equals(searchEntryStr) || searchEntry == "*")
                            list.Add(base.CreateTagReference(tenum.Current.TagFull, new OPCUAEditorReference(ed.GetReferenceInfo(), tenum.Current.Position, tenum.Current.TagFull.Length, tagFullStr, !(ed.GetReferenceInfo() != HeaderEnum.Enable.ToString() && ed.GetReferenceInfo() != "Sync Write"))));
                    }
                    else if (searchEntryStr.StartsWith('@'.ToString()))
                    {
                        // Outside whole-word mode, this branch is reached only when the entry
                        // still starts with '@' after one was removed above, as with "@@Motor". A
                        // second '@' is then removed, and the tag must start with the rest.
                        searchEntryStr = searchEntryStr.Substring(1);
                        // The match length is the search length plus one, presumably to cover the
                        // '@' prefix in the source text. GetTagReferences replaces the matched text
                        // itself, found inside the tag, rather than this length.
                        if (tagFullStr.StartsWith(searchEntryStr) || searchEntry == "@*")
                            list.Add(base.CreateTagReference(tenum.Current.TagFull, new OPCUAEditorReference(ed.GetReferenceInfo(), tenum.Current.Position, searchEntry.Length + 1, tagFullStr, !(ed.GetReferenceInfo() != HeaderEnum.Enable.ToString() && ed.GetReferenceInfo() != "Sync Write"))));
                    }
                    else if (searchEntryStr.StartsWith("*") && searchEntryStr.EndsWith("*"))
                    {
                        // Replace removes every '*', including any inside the entry, so "*a*b*"
                        // searches for "ab".
                        searchEntryStr = searchEntryStr.Replace("*", "");
                        if (tagFullStr.Contains(searchEntryStr))
                            list.Add(base.CreateTagReference(tenum.Current.TagFull, new OPCUAEditorReference(ed.GetReferenceInfo(), tenum.Current.Position, searchEntry.Length + 1, tagFullStr, !(ed.GetReferenceInfo() != HeaderEnum.Enable.ToString() && ed.GetReferenceInfo() != "Sync Write"))));
                    }
                    else if (searchEntryStr.StartsWith("*"))
                    {
                        searchEntryStr = searchEntryStr.Substring(1);
                        if (tagFullStr.EndsWith(searchEntryStr))
                            list.Add(base.CreateTagReference(tenum.Current.TagFull, new OPCUAEditorReference(ed.GetReferenceInfo(), tenum.Current.Position, searchEntry.Length + 1, tagFullStr, !(ed.GetReferenceInfo() != HeaderEnum.Enable.ToString() && ed.GetReferenceInfo() != "Sync Write"))));
                    }
                    else if (searchEntryStr.EndsWith("*"))
                    {
                        // Every '*' is removed here too, so "Mo*tor*" looks for tags starting with
                        // "Motor".
                        searchEntryStr = searchEntryStr.Replace("*", "");
                        if (tagFullStr.StartsWith(searchEntryStr))
                            list.Add(base.CreateTagReference(tenum.Current.TagFull, new OPCUAEditorReference(ed.GetReferenceInfo(), tenum.Current.Position, searchEntry.Length + 1, tagFullStr, !(ed.GetReferenceInfo() != HeaderEnum.Enable.ToString() && ed.GetReferenceInfo() != "Sync Write"))));
                    }
                    else
                    {
                        if (tagFullStr.Contains(searchEntryStr) || searchEntry == "*")
                            list.Add(base.CreateTagReference(tenum.Current.TagFull, new OPCUAEditorReference(ed.GetReferenceInfo(), tenum.Current.Position, searchEntry.Length + 1, tagFullStr, !(ed.GetReferenceInfo() != HeaderEnum.Enable.ToString() && ed.GetReferenceInfo() != "Sync Write"))));
                    }
                }

                // Each line's enumerator is disposed once its tags are scanned.
                tenum.Dispose();
                tenum = null;
            }
        }

        /// <summary>
        /// Gives a reference without field info; the overload below names the header field, such as
        /// "Enable" or "Status".
        /// </summary>
        public override EditorReference GetEditorReference()
        {
            return new OPCUAEditorReference();
        }
        public EditorReference GetEditorReference(string info)
        {
            return new OPCUAEditorReference(info);
        }
        public override List<MessageData> GetTagReferences(string searchEntry, bool isCaseSensitive, bool isMatchWholeWord, bool replace, string newName)
        {
            List<MessageData> list = new List<MessageData>();
            int originalCount = 0;

            // Only the Enable text is searched, and only when it contains '@'. Status, StatusRead
            // and StatusWrite are not searched.
            if (Enable.Contains('@'))
            {
                originalCount = list.Count;
                this.SearchTags(searchEntry, Enable, list, this.GetEditorReference(HeaderEnum.Enable.ToString()), isCaseSensitive, isMatchWholeWord);
                if (replace && list.Count > originalCount)
                {
                    // Matches are replaced from the last to the first, so earlier positions stay
                    // valid. The Column+1 offset skips the '@'. Outside whole-word mode only the
                    // matched text inside the tag is replaced.
                    for (int i = list.Count - 1; i >= originalCount; i--)
                    {
                        OPCUAEditorReference cRef = (OPCUAEditorReference)list[i].m_Reference;
                        // Assigning Enable triggers change notification and rebuilds the expression
                        // source.
                        Enable = ReplaceTagMatch(Enable, cRef.Column, cRef.Length, searchEntry, isCaseSensitive, isMatchWholeWord, newName);
                    }
                }
            }

            return list;
        }

        #region Logical Tag Search


        /// <summary>
        /// Collects every tag, across all tag managers, whose communication server equals the
        /// editor's server and whose group ends with this document's full name. Any exception, for
        /// example when there is no editor, stops the scan and returns what was found so far.
        /// </summary>
        public override IList<object> getLogicalObjects()
        {
            List<object> docList = new List<object>();

            Dictionary<string, TagManager> tagManagers = TagManager.Managers;

            try
            {
                foreach (var item in tagManagers.Values)
                {
                    var tags = item.Tags;


                    for (int i = 0; i < tags.Count; i++)
                    {
                        if (tags[i] is ITag t && t.CommUri.Server == Editor.Server && t.CommUri.Group.EndsWith(this.FullNameDocument))
                        {
                            docList.Add(t);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }

            return docList;
        }

        /// <summary>
        /// Tags are described by their name value and anything else by ToString, which needs a
        /// non-null object.
        /// </summary>
        public override string getLogicalObjectDescription(object logicalObject)
        {
            if (logicalObject is ITag t)
            {
                return t.Name.ValueString;
            }

            return logicalObject.ToString();
        }

        #endregion


        /// <summary>
        /// Starts from the base result and adds one error per tag-syntax problem in Enable, Status,
        /// StatusRead and StatusWrite, each with the field's editor reference. detailedValition is
        /// only passed on to the base.
        /// </summary>
        public override bool Validate(ref List<MessageData> errors, bool detailedValition)
        {
            bool valid = base.Validate(ref errors, detailedValition);

            if(string.IsNullOrEmpty(Enable) == false)
            {
                TagEnumerator enumerator = new TagEnumerator(Enable);

                while (enumerator != null && enumerator.MoveNext())
                {
                    if (enumerator.Current != null)
                    {
                        var result = enumerator.Current.ErrorCode;
                        if (result.Key != EnumTagStringErrors.OK)
                        {
                            // The message formats the error code with its text, the document name
                            // and the field name "Enable".
                            errors.Add(new MessageData(string.Format(StringTable.GeneralValidation_Error, string.Format("{0} - {1}", result.Key, result.Value), this.Name, "Enable"), this.FullNameDocument, this.GetEditorReference(HeaderEnum.Enable.ToString())));
                            valid = false;
                        }
                    }
                }

                enumerator?.Dispose();
                enumerator = null;
            }

            if (string.IsNullOrEmpty(m_Status) == false)
            {
                TagEnumerator statusEnumerator = new TagEnumerator(m_Status);

                while (statusEnumerator != null && statusEnumerator.MoveNext())
                {
                    if (statusEnumerator.Current != null)
                    {
                        var result = statusEnumerator.Current.ErrorCode;
                        if (result.Key != EnumTagStringErrors.OK)
                        {
                            errors.Add(new MessageData(string.Format(StringTable.GeneralValidation_Error, string.Format("{0} - {1}", result.Key, result.Value), this.Name, "Status"), this.FullNameDocument, this.GetEditorReference("Status")));

                            valid = false;
                        }
                    }
                }

                statusEnumerator?.Dispose();
                statusEnumerator = null;
            }
            if (string.IsNullOrEmpty(m_StatusRead) == false)
            {
                TagEnumerator statusReadEnumerator = new TagEnumerator(m_StatusRead);

                while (statusReadEnumerator != null && statusReadEnumerator.MoveNext())
                {
                    if (statusReadEnumerator.Current != null)
                    {
                        var result = statusReadEnumerator.Current.ErrorCode;
                        if (result.Key != EnumTagStringErrors.OK)
                        {
                            errors.Add(new MessageData(string.Format(StringTable.GeneralValidation_Error, string.Format("{0} - {1}", result.Key, result.Value), this.Name, "StatusRead"), this.FullNameDocument, this.GetEditorReference("StatusRead")));
                            valid = false;
                        }
                    }
                }

                statusReadEnumerator?.Dispose();
                statusReadEnumerator = null;
            }
            if (string.IsNullOrEmpty(m_StatusWrite) == false)
            {
                TagEnumerator statusWriteEnumerator = new TagEnumerator(m_StatusWrite);

                while (statusWriteEnumerator != null && statusWriteEnumerator.MoveNext())
                {
                    if (statusWriteEnumerator.Current != null)
                    {
                        var result = statusWriteEnumerator.Current.ErrorCode;
                        if (result.Key != EnumTagStringErrors.OK)
                        {
                            errors.Add(new MessageData(string.Format(StringTable.GeneralValidation_Error, string.Format("{0} - {1}", result.Key, result.Value), this.Name, "StatusWrite"), this.FullNameDocument, this.GetEditorReference("StatusWrite")));
                            valid = false;
                        }
                    }
                }

                statusWriteEnumerator?.Dispose();
                statusWriteEnumerator = null;
            }
            return valid;
        }

        /// <summary>
        /// Build the Enable expression dll
        /// </summary>
        public override bool BuildDll(bool isRuntime = false)
        {
            // Create new compiler and copy unit to evaluate
            m_Compiler = logicFactory.CreateCompiler(true);
            // Each call replaces the compiler and makes the Enable expression its only unit.
            // UpdateEnableLogic runs first, so the unit exists and holds the current Enable text.
            // Editor must be non-null, because its DocDirectory is read for the compiler name.
            m_Compiler.GenerateDll = true;

            UpdateEnableLogic();
            m_Compiler.Units.Add((ILogicalUnit)m_EnableLogic);

            m_Compiler.Name = Paths.ReturnCompiledGroupName(Name, this.Editor.DocDirectory);
            m_Compiler.Path = Folder;

            // In runtime mode, an existing dll found in Folder under the document Name is loaded
            // instead of compiled. Otherwise, including every design-time call, the unit is
            // compiled.
            if (isRuntime)
            {
                if (File.Exists(System.IO.Path.Combine(Folder, "ValroVo.CustomLogic." + Name) + ".dll"))
                {
                    return m_Compiler.Load();
                }
            }

            return m_Compiler.Compile(true);
        }


        /// <summary>
        /// Runs after data contract deserialization so older files get the values newer code
        /// expects. Missing text fields become empty strings, a missing read interval 1000, Enable
        /// "TRUE", SyncWrite "FALSE", and subscription properties fresh defaults. The anonymous
        /// flag is forced on only when both credentials are missing.
        /// </summary>
        [OnDeserialized]
        void OPCUAOnDeserialized(StreamingContext context)
        {
            // Credentials added later, older documents connect anonymously
            if (m_Username == null && m_Password == null)
            {
                m_IsAnonymous = true;
            }
            if (m_Username == null) m_Username = "";
            if (m_Password == null) m_Password = "";

            if (m_ServerName == null)
            {
                m_ServerName = "";
            }

            // ReadType
            if (m_ReadInterval == null)
            {
                m_ReadInterval = 1000;
            }

            // Status
            if (m_Status == null)
            {
                m_Status = "";
            }
            // Status
            if (m_StatusRead == null)
            {
                m_StatusRead = "";
            }
            // Status
            if (m_StatusWrite == null)
            {
                m_StatusWrite = "";
            }

            // The server address of older documents is moved to target and port
            if (!string.IsNullOrEmpty(m_Server))
            {
                // For example, "host:4841" gives Target "host" and Port 4841, and "host" alone
                // gives the default OPC UA server port. The server field is then cleared.
                var parts = this.m_Server.Split(':');

                this.m_Target = parts[0];
                if (parts.Length > 1)
                {
                    // TryParse writes the port field directly and leaves 0 when parsing fails, so
                    // "host:abc" ends with Port 0. Parts after a second ':' are ignored.
                    Int32.TryParse(parts[1], out this.m_Port);
                }
                else
                {
                    this.m_Port = ConfigSuite.Configuration.ValroVoPorts.OpcUaServerPort;
                }

                this.m_Server = null;
            }

            // Also turns a null target into "" when no legacy server value was present.
            if (string.IsNullOrEmpty(m_Target))
            {
                this.m_Target = "";
            }

            // Enable can be upgraded to expression document
            if (m_Enable == null) m_Enable = "TRUE";

            // SyncWrite added later (default value)
            if (m_SyncWrite == null) m_SyncWrite = "FALSE";

            // SubscriptionProperties
            if (m_SubscriptionProperties == null)
            {
                m_SubscriptionProperties = new OPCUASubscriptionProperties();
            }
        }

        /// <summary>
        /// Guards Dispose so its body runs only once.
        /// </summary>
        bool atDispose = false;

        /// <summary>
        /// Calls the base first, then drops the expression, the compiler and the text settings;
        /// afterwards the getters return their fallbacks, such as "" and "None". Numeric settings,
        /// ServerName and the subscription properties are left in place.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (atDispose == true) return;

            base.Dispose(disposing);

            m_EnableLogic = null;
            m_Compiler = null;
            atDispose = true;

            m_Status = null;
            m_StatusRead = null;
            m_StatusWrite = null;
            m_Enable = null;
            m_Target = null;
            m_Server = null;
            m_Username = null;
            m_Password = null;
            m_SyncWrite = null;
            m_SecurityMode = null;
            m_SecurityPolicy = null;
        }

        // Via Reflection
        public PropertyInfo GetHeaderPropertyInfo(string name)
        {
            // Maps case-insensitive header keys to property names. Every target property is a
            // string, many of them text forms such as PortString, so callers can set any header
            // field from text. Unknown keys return null.
            Dictionary<string, string> paramNames = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase)
            {
                ["enable"] = nameof(Enable),
                ["target"] = nameof(Target),
                ["port"] = nameof(PortString),
                ["servername"] = nameof(ServerName),
                ["action"] = nameof(ActionString),
                ["write"] = nameof(Write),
                ["isanonymous"] = nameof(IsAnonymousString),
                ["username"] = nameof(Username),
                ["password"] = nameof(Password),
                ["securitymode"] = nameof(SecurityMode),
                ["securitypolicy"] = nameof(SecurityPolicy),
                ["readtype"] = nameof(ReadTypeString),
                ["readinterval"] = nameof(ReadIntervalString),
                ["publishinginterval"] = nameof(PublishingIntervalString),
                ["maxnotificationsperpublish"] = nameof(MaxNotificationsPerPublishString),
                ["subscriptionpriority"] = nameof(SubscriptionPriorityString),
                ["samplinginterval"] = nameof(SamplingIntervalString),
                ["queuesize"] = nameof(QueueSizeString),
                ["discardoldest"] = nameof(DiscardOldestString),
            };

            if (paramNames.TryGetValue(name, out string pName))
            {
                // GetType is not virtual, so base.GetType() still returns the runtime type and
                // finds these public properties.
                return base.GetType().GetProperty(pName);
            }
            else return null;
        }

        /// <summary>
        /// Sets a header field by key and reports whether its text form changed. Every mapped
        /// property is a string, so Convert.ChangeType passes the value through and the property's
        /// own parsing decides what is kept: key "port" with "abc" leaves PortString unchanged and
        /// returns false. A null value converts to null and is not applied, and an unknown key also
        /// returns false.
        /// </summary>
        public override bool UpdateDocProperty(string key, string value)
        {
            PropertyInfo pInfo = GetHeaderPropertyInfo(key);
            if (pInfo != null)
            {
                string oldValue = pInfo.GetValue(this).ToString();
                object v = Convert.ChangeType(value, pInfo.PropertyType);
                if (v != null)
                {
                    pInfo.SetValue(this, v);
                    string newValue = pInfo.GetValue(this).ToString();

                    return (oldValue != newValue);
                }
            }

            return false;
        }
    }
}
