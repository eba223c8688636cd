/*
 * Holds the settings of one OPC UA client channel or device as a data-contract document: endpoint,
 * write mode, security, credentials, read mode, status tags and an Enable condition. Most settings
 * have a typed property and a string twin. The typed setters wrap each change in
 * SetChanging/SetChanged unless an undo or redo is running. The header grid reaches the string
 * twins through HeaderMap and UpdateDocProperty. Enable is either a TRUE/FALSE constant or an
 * expression that BuildDll compiles, LoadSaveExpression subscribes and EvaluateEnable reads. On
 * Save a dirty driver-device document pushes its connection values to the .opcuacl documents below
 * its folder and to open views, while other documents pull them from their channel's .chnl file.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.Collections.Generic;
using System.Text.Json.Nodes;
using Kernel.Engine;
using Kernel.Helpers;
using Kernel.Messages;
using Kernel.Tag;
using Kernel.Exceptions;
using Editors;
using Kernel.Logic;
using Newtonsoft.Json;
using System.Linq;
using System.Runtime.Serialization;
using System.Text.RegularExpressions;
using ConfigSuite.Internationalization;
using System.Windows.Media.Imaging;
using OPCUAClientEditor.Objects.Properties;
using Editors.Controls;
using System.Text.Json;
using System.Reflection;
using WPFHelpers;
using ConfigSuite.ProjectSettings;

namespace OPCUAClientEditor
{
    [DataContract(Name = "OPCUADocument", Namespace = "OPCUAEditor")]
    [KnownType(typeof(LogicalExpr))]
    public partial class OPCUADocument : AbstractDocument, IDriverAsDeviceDocument
    {
        #region Private Members

        /// <summary>
        /// Legacy combined endpoint in the form "host:port"; OnDeserialized moves a non-empty value
        /// into m_Target and m_Port and then sets this field to null.
        /// </summary>
        [DataMember(Name = "OpcServer")]
        private string m_Server;

        [DataMember(Name = "Target")]
        private string m_Target;

        /// <summary>
        /// The default comes from ValroVoPorts.OpcUaServerPort, both in the constructor and in
        /// OnDeserialized when the legacy server string has no port part.
        /// </summary>
        [DataMember(Name = "Port")]
        private int m_Port;

        /// <summary>
        /// Stored as the text "TRUE" or "FALSE"; WriteTypeIndex turns it into 1 or 0, comparing
        /// case-insensitively when reading.
        /// </summary>
        [DataMember(Name = "SyncWrite")]
        private string m_SyncWrite;

        /// <summary>
        /// Either a constant "TRUE"/"FALSE" or the source text of a logical expression;
        /// LoadSaveExpression and Validate recognise the constants in any case.
        /// </summary>
        [DataMember(Name = "Enable")]
        private string m_Enable;

        [DataMember(Name = "SecurityMode")]
        private string m_SecurityMode;

        [DataMember(Name = "SecurityPolicy")]
        private string m_SecurityPolicy;

        /// <summary>
        /// Expression built from m_Enable by UpdateEnableLogic; LoadSaveExpression sets it to null
        /// when Enable is a constant.
        /// </summary>
        [DataMember(Name = "EnableLogic")]
        private ILogicalExpr m_EnableLogic;

        [DataMember(Name = "IsAnonymous")]
        private bool m_IsAnonymous;

        [DataMember(Name = "Username")]
        private string m_Username;

        [DataMember(Name = "Password")]
        private string m_Password;

        [DataMember(Name = "ServerName")]
        private string m_ServerName;

        /// <summary>
        /// 0 means Subscription and 1 means Force Read, as mapped by ReadTypeString.
        /// </summary>
        [DataMember(Name = "ReadType")]
        private int m_ReadType;

        /// <summary>
        /// Null when the member is missing from a loaded document; the ReadInterval getter and
        /// OnDeserialized both fall back to 1000.
        /// </summary>
        [DataMember(Name = "ReadInterval")]
        private int? m_ReadInterval;

        /// <summary>
        /// Status, StatusRead and StatusWrite hold tag strings; Validate runs each non-empty one
        /// through TagEnumerator and reports its syntax errors.
        /// </summary>
        [DataMember(Name = "Status")]
        private string m_Status;

        [DataMember(Name = "StatusRead")]
        private string m_StatusRead;

        [DataMember(Name = "StatusWrite")]
        private string m_StatusWrite;

        /// <summary>
        /// Backs the forwarding properties such as PublishingInterval; SetDeviceInfo,
        /// CopyDeviceValue and ApplyDeviceValue replace the whole object rather than editing it.
        /// </summary>
        [DataMember(Name = "SubscriptionProperties")]
        private OPCUASubscriptionProperties m_SubscriptionProperties;

        /// <summary>
        /// Set by Dispose so that a second call does nothing.
        /// </summary>
        private bool m_Disposed;

        /// <summary>
        /// Chooses the direction of Save: true pushes values out with SendDeviceValue, false pulls
        /// them in with CopyDeviceValue.
        /// </summary>
        [DataMember(Name = "IsDriverDevice")]
        private bool m_IsDriverDevice;
        /// <summary>
        /// While true, setters skip SetChanging but still assign the value and call SetChanged.
        /// </summary>
        private bool m_InUndoRedo;
        public bool IsUpdateingDeviceInfo
        {
            get => m_IsUpdateingDeviceInfo;
            set => m_IsUpdateingDeviceInfo = value;
        }

        /// <summary>
        /// Set by ApplyDeviceValue around the Save of a target document, so that this Save skips
        /// CopyDeviceValue.
        /// </summary>
        private bool m_IsUpdateingDeviceInfo = false;

        /// <summary>
        /// Shared by all documents; it creates both the Enable expressions and the compilers used
        /// by BuildDll.
        /// </summary>
        private static LogicalFactory fact = new LogicalFactory();

        /// <summary>
        /// Compiler created by the latest BuildDll call; Dispose disposes whichever one is held at
        /// that time.
        /// </summary>
        private ILogicalCompiler cp;

        /// <summary>
        /// Constant value of Enable set by LoadSaveExpression: true or false for a TRUE/FALSE
        /// constant, null when the expression must be evaluated.
        /// </summary>
        private bool? subValue = null;

        /// <summary>
        /// Maps grid column headers, matched case-insensitively, to the property that
        /// GetHeaderPropertyInfo reflects on. Every target is string-typed, so UpdateDocProperty
        /// converts text to text. For example "PORT" maps to PortString, which parses the number
        /// itself.
        /// </summary>
        private static readonly Dictionary<string, string> HeaderMap =
            new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase)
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
                ["discardoldest"] = nameof(DiscardOldestString)
            };

        #endregion

        #region Public Interface

        /// <summary>
        /// Sets defaults for a new document. A data-contract deserializer does not run
        /// constructors, so OnDeserialized supplies the defaults for loaded documents.
        /// </summary>
        public OPCUADocument()
        {
            m_Server = "";
            m_Target = "";
            m_Port = ConfigSuite.Configuration.ValroVoPorts.OpcUaServerPort;
            m_SyncWrite = "FALSE";
            m_Enable = "TRUE";
            m_IsAnonymous = true;
            m_ReadInterval = 1000;
            m_SubscriptionProperties = new OPCUASubscriptionProperties();
        }

        #region Properties

        public string Enable
        {
            get
            {
                string? local = m_Enable;
                return ((local != null) ? local : "");
            }
            set
            {
                // The setters here share one pattern: an equal value is ignored, SetChanging is
                // skipped during undo or redo, then the field is assigned and SetChanged is raised
                // with the property name.
                if (!(m_Enable == value))
                {
                    if (!m_InUndoRedo)
                        SetChanging(nameof(Enable));
                    m_Enable = value;
                    // Refreshes the expression source before SetChanged, so listeners already see
                    // EnableLogic matching the new text.
                    UpdateEnableLogic();
                    SetChanged(nameof(Enable));
                }
            }
        }

        public string Target
        {
            get
            {
                if (m_Target != null)
                {
                    // Whitespace around the target is trimmed on read only; the field keeps
                    // exactly what was assigned.
                    return m_Target.Trim();
                }
                return "";
            }
            set
            {
                if (!(m_Target == value))
                {
                    if (!m_InUndoRedo)
                        SetChanging(nameof(Target));
                    m_Target = value;
                    SetChanged(nameof(Target));
                }
            }
        }

        public int Port
        {
            get
            {
                return m_Port;
            }
            set
            {
                if (m_Port != value)
                {
                    if (!m_InUndoRedo)
                        SetChanging(nameof(Port));
                    m_Port = value;
                    SetChanged(nameof(Port));
                }
            }
        }

        /// <summary>
        /// Text twin of Port for the header grid; text that int.TryParse rejects, such as "48a0",
        /// is ignored and Port keeps its value.
        /// </summary>
        public string PortString
        {
            get
            {
                return Port.ToString();
            }
            set
            {
                if (int.TryParse(value, out int temp))
                    Port = temp;
            }
        }

        public string ServerName
        {
            get
            {
                string? local = m_ServerName;
                return ((local != null) ? local : "");
            }
            set
            {
                if (!(m_ServerName == value))
                {
                    if (!m_InUndoRedo)
                        SetChanging(nameof(ServerName));
                    m_ServerName = value;
                    SetChanged(nameof(ServerName));
                }
            }
        }

        /// <summary>
        /// Maps the Action value to a localized label; any value other than Read or Write shows the
        /// read/write label.
        /// </summary>
        public string ActionString
        {
            get
            {
                string result;
                Actions action = Action;
                if (action != Actions.Read)
                {
                    if (action != Actions.Write)
                    {
                        result = StringTable.VXL_OPCDA_DB_ReadWriteOption;
                    }
                    else
                    {
                        result = StringTable.VXL_OPCDA_DB_WriteOption;
                    }
                }
                else
                {
                    result = StringTable.VXL_OPCDA_DB_ReadOption;
                }
                return result;
            }
            set
            {
                // Matching is case-insensitive because both sides are lowered; text that matches
                // none of the three labels leaves Action unchanged.
                value = value.ToLower();
                if (value == StringTable.VXL_OPCDA_DB_ReadOption.ToLower())
                {
                    Action = Actions.Read;
                }
                else
                {
                    if (!(value == StringTable.VXL_OPCDA_DB_WriteOption.ToLower()))
                    {
                        if (!(value == StringTable.VXL_OPCDA_DB_ReadWriteOption.ToLower()))
                        {
                            return;
                        }
                        Action = Actions.ReadWrite;
                    }
                    else
                    {
                        Action = Actions.Write;
                    }
                }
            }
        }

        /// <summary>
        /// Index form of m_SyncWrite: 1 when it reads "TRUE" in any case, otherwise 0, including
        /// when it is null. The setter acts only on 0 and 1 and raises its notifications under the
        /// SyncWrite name.
        /// </summary>
        public int WriteTypeIndex
        {
            get
            {
                if (m_SyncWrite != null && m_SyncWrite.ToUpper() == "TRUE")
                {
                    return 1;
                }

                return 0;
            }
            set
            {
                if (value == 0)
                {
                    if (m_SyncWrite != "FALSE")
                    {
                        if (!m_InUndoRedo)
                            SetChanging(nameof(SyncWrite));

                        m_SyncWrite = "FALSE";

                        SetChanged(nameof(SyncWrite));
                    }
                }
                else if (value == 1 && m_SyncWrite != "TRUE")
                {
                    if (!m_InUndoRedo)
                        SetChanging(nameof(SyncWrite));

                    m_SyncWrite = "TRUE";

                    SetChanged(nameof(SyncWrite));
                }
            }
        }

        /// <summary>
        /// Localized Sync/Async label derived from WriteTypeIndex; the setter matches the labels
        /// case-insensitively and ignores any other text.
        /// </summary>
        public string Write
        {
            get
            {
                if (WriteTypeIndex != 0)
                {
                    return StringTable.OPCUA_Sync;
                }

                return StringTable.OPCUA_Async;
            }
            set
            {
                value = value.ToLower();

                if (value == StringTable.OPCUA_Async.ToLower())
                {
                    WriteTypeIndex = 0;
                    return;
                }

                if (value == StringTable.OPCUA_Sync.ToLower())
                {
                    WriteTypeIndex = 1;
                }
            }
        }

        public bool IsAnonymous
        {
            get
            {
                return m_IsAnonymous;
            }
            set
            {
                if (!(m_IsAnonymous == value))
                {
                    if (!m_InUndoRedo)
                        SetChanging(nameof(IsAnonymous));

                    m_IsAnonymous = value;

                    SetChanged(nameof(IsAnonymous));
                }
            }
        }

        /// <summary>
        /// bool.ToString gives "True" or "False", lowered here to "true"/"false"; bool.TryParse in
        /// the setter accepts either case and ignores anything else.
        /// </summary>
        public string IsAnonymousString
        {
            get
            {
                return IsAnonymous.ToString().ToLower();
            }
            set
            {
                bool temp;

                if (!bool.TryParse(value, out temp)) return;

                IsAnonymous = temp;
            }
        }

        public string Username
        {
            get
            {
                string? local = m_Username;
                return ((local != null) ? local : "");
            }
            set
            {
                if (!(m_Username == value))
                {
                    if (!m_InUndoRedo)
                        SetChanging(nameof(Username));

                    m_Username = value;

                    SetChanged(nameof(Username));
                }
            }
        }

        /// <summary>
        /// The header list shows this only as asterisks of the same length, and GetDeviceInfo
        /// leaves it out.
        /// </summary>
        public string Password
        {
            get
            {
                string? local = m_Password;
                return ((local != null) ? local : "");
            }
            set
            {
                if (m_Password != value)
                {
                    if (!m_InUndoRedo)
                        SetChanging(nameof(Password));

                    m_Password = value;

                    SetChanged(nameof(Password));
                }
            }
        }

        /// <summary>
        /// Reads as "None" while unset. The setter ignores null, so through this property the field
        /// can only change to another non-null value.
        /// </summary>
        public string SecurityMode
        {
            get
            {
                string? securityMode = this.m_SecurityMode;
                if (securityMode != null)
                {
                    return securityMode;
                }

                return "None";
            }
            set
            {
                if (m_SecurityMode != value)
                {
                    if (value != null)
                    {
                        if (!m_InUndoRedo)
                            SetChanging(nameof(SecurityMode));
                        m_SecurityMode = value;
                        SetChanged(nameof(SecurityMode));
                    }
                }
            }
        }

        /// <summary>
        /// Same null handling as SecurityMode: it reads "None" when unset, and null assignments are
        /// ignored.
        /// </summary>
        public string SecurityPolicy
        {
            get
            {
                string? securityPolicy = this.m_SecurityPolicy;
                if (securityPolicy != null)
                {
                    return securityPolicy;
                }
                return "None";
            }
            set
            {
                if (!(m_SecurityPolicy == value))
                {
                    if (value != null)
                    {
                        if (!m_InUndoRedo)
                            SetChanging(nameof(SecurityPolicy));
                        m_SecurityPolicy = value;
                        SetChanged(nameof(SecurityPolicy));
                    }
                }
            }
        }

        public int ReadType
        {
            get
            {
                return m_ReadType;
            }
            set
            {
                if (m_ReadType != value)
                {
                    if (!m_InUndoRedo)
                        SetChanging(nameof(ReadType));

                    m_ReadType = value;

                    SetChanged(nameof(ReadType));
                }
            }
        }

        /// <summary>
        /// 0 reads "Subscription", 1 reads "Force Read" and any other number reads as empty text.
        /// The setter is case-insensitive and ignores other text. GetHeaderDataList compares
        /// against these exact strings to choose its trailing columns.
        /// </summary>
        public string ReadTypeString
        {
            get
            {
                int readType = ReadType;
                if (readType != 0)
                {
                    if (readType != 1)
                    {
                        return "";
                    }

                    return "Force Read";
                }

                return "Subscription";
            }
            set
            {
                value = value.ToLower();

                if (value == "force read")
                {
                    ReadType = 1;
                }
                else if (value == "subscription")
                {
                    ReadType = 0;
                }
            }
        }

        /// <summary>
        /// Falls back to 1000 when the field is null, so callers always get a number.
        /// </summary>
        public int ReadInterval
        {
            get
            {
                return m_ReadInterval ?? 1000;
            }
            set
            {
                if (m_ReadInterval != value)
                {
                    if (!m_InUndoRedo)
                        SetChanging(nameof(ReadInterval));
                    m_ReadInterval = value;
                    SetChanged(nameof(ReadInterval));
                }
            }
        }

        public string ReadIntervalString
        {
            get
            {
                return ReadInterval.ToString();
            }
            set
            {
                int temp;
                if (int.TryParse(value, out temp))
                {
                    ReadInterval = temp;
                }
            }
        }

        /// <summary>
        /// These properties forward directly to m_SubscriptionProperties, and this class makes no
        /// SetChanging or SetChanged call for them. Each string twin ignores text that its type's
        /// TryParse rejects, for example "300" for the byte SubscriptionPriority.
        /// </summary>
        public int PublishingInterval { get { return m_SubscriptionProperties.PublishingInterval; } set { m_SubscriptionProperties.PublishingInterval = value; } }

        public string PublishingIntervalString { get { return PublishingInterval.ToString(); } set { int temp; if (int.TryParse(value, out temp)) PublishingInterval = temp; } }

        public uint MaxNotificationsPerPublish { get { return m_SubscriptionProperties.MaxNotificationPerPublish; } set { m_SubscriptionProperties.MaxNotificationPerPublish = value; } }

        public string MaxNotificationsPerPublishString { get { return MaxNotificationsPerPublish.ToString(); } set { uint temp; if (uint.TryParse(value, out temp)) MaxNotificationsPerPublish = temp; } }

        public byte SubscriptionPriority { get { return m_SubscriptionProperties.Priority; } set { m_SubscriptionProperties.Priority = value; } }

        public string SubscriptionPriorityString { get { return SubscriptionPriority.ToString(); } set { byte temp; if (byte.TryParse(value, out temp)) SubscriptionPriority = temp; } }

        public int SamplingInterval { get { return m_SubscriptionProperties.SamplingInterval; } set { m_SubscriptionProperties.SamplingInterval = value; } }

        public string SamplingIntervalString { get { return SamplingInterval.ToString(); } set { int temp; if (int.TryParse(value, out temp)) SamplingInterval = temp; } }

        public uint QueueSize { get { return m_SubscriptionProperties.QueueSize; } set { m_SubscriptionProperties.QueueSize = value; } }

        public string QueueSizeString { get { return QueueSize.ToString(); } set { uint temp; if (uint.TryParse(value, out temp)) QueueSize = temp; } }

        public bool DiscardOldest { get { return m_SubscriptionProperties.DiscardOldest; } set { m_SubscriptionProperties.DiscardOldest = value; } }

        public string DiscardOldestString { get { return DiscardOldest.ToString().ToLower(); } set { bool temp; if (bool.TryParse(value, out temp)) DiscardOldest = temp; } }

        /// <summary>
        /// Plain flag with no change notification; it decides which way Save copies the connection
        /// values.
        /// </summary>
        public bool IsDriverDevice { get => m_IsDriverDevice; set => m_IsDriverDevice = value; }

        /// <summary>
        /// Returns "" when the legacy field is null. After OnDeserialized has migrated a non-empty
        /// value, the field is always null.
        /// </summary>
        public string Server
        {
            get
            {
                string? server = this.m_Server;
                if (server != null)
                {
                    return server;
                }
                return "";
            }
            set
            {
                if (!(m_Server == value))
                {
                    if (!m_InUndoRedo)
                        SetChanging(nameof(Server));
                    m_Server = value;
                    SetChanged(nameof(Server));
                }
            }
        }

        public string ServerUri
        {
            get
            {
                return Server;
            }
        }

        /// <summary>
        /// Status strings are trimmed on read, and null reads as empty.
        /// </summary>
        public string Status
        {
            get
            {
                string? status = this.m_Status;
                if (status != null)
                {
                    return status.Trim();
                }
                return "";
            }
            set
            {
                if (!(m_Status == value))
                {
                    if (!m_InUndoRedo)
                        SetChanging(nameof(Status));
                    m_Status = value;
                    SetChanged(nameof(Status));
                }
            }
        }

        public string StatusRead
        {
            get
            {
                string? statusRead = this.m_StatusRead;
                if (statusRead != null)
                {
                    return statusRead.Trim();
                }

                return "";
            }
            set
            {
                if (m_StatusRead != value)
                {
                    if (!m_InUndoRedo)
                        SetChanging(nameof(StatusRead));

                    m_StatusRead = value;

                    SetChanged(nameof(StatusRead));
                }
            }
        }

        public string StatusWrite
        {
            get
            {
                string? statusWrite = this.m_StatusWrite;
                if (statusWrite != null)
                {
                    return statusWrite.Trim();
                }

                return "";
            }
            set
            {
                if (m_StatusWrite != value)
                {
                    if (!m_InUndoRedo)
                        SetChanging(nameof(StatusWrite));

                    m_StatusWrite = value;

                    SetChanged(nameof(StatusWrite));
                }
            }
        }

        /// <summary>
        /// Raises a second change for WriteTypeIndex because that property is computed from this
        /// same field.
        /// </summary>
        public string SyncWrite
        {
            get
            {
                string? syncWrite = this.m_SyncWrite;
                if (syncWrite != null)
                {
                    return syncWrite;
                }

                return "";
            }
            set
            {
                if (m_SyncWrite != value)
                {
                    if (!m_InUndoRedo)
                        SetChanging(nameof(SyncWrite));

                    m_SyncWrite = value;

                    SetChanged(nameof(SyncWrite));

                    SetChanged("WriteTypeIndex");
                }
            }
        }

        /// <summary>
        /// Returns the held object itself, so editing it changes this document's subscription
        /// settings without any notification.
        /// </summary>
        public OPCUASubscriptionProperties SubscriptionProperties => m_SubscriptionProperties;

        /// <summary>
        /// Only this property assigns the flag; while it is true the setters skip SetChanging.
        /// </summary>
        public bool InUndoRedo
        {
            get
            {
                return m_InUndoRedo;
            }
            set
            {
                m_InUndoRedo = value;
            }
        }

        /// <summary>
        /// The enable expression.
        /// </summary>
        public ILogicalExpr EnableLogic
        {
            get
            {
                return m_EnableLogic;
            }
        }

        #endregion

        /// <summary>
        /// Decides how Enable is evaluated at run time. A TRUE/FALSE constant in any case is stored
        /// in subValue and the expression is dropped. Any other text goes through BuildDll(true),
        /// which loads an existing compiled DLL or compiles one, and the expression is then
        /// subscribed to the engine. Example: Enable "true" gives subValue true and no
        /// subscription.
        /// </summary>
        public void LoadSaveExpression(IEngine eng, bool activate)
        {
            // ToUpper makes the constant check case-insensitive; m_Enable must not be null here.
            string temp = m_Enable.ToUpper();
            if (temp == "TRUE")
            {
                subValue = true;
                m_EnableLogic = null;
            }
            else if (temp == "FALSE")
            {
                subValue = false;
                m_EnableLogic = null;
            }
            else
            {
                subValue = null;
                BuildDll(true);
            }

            // Constants leave no expression, so only compiled expressions reach Subscribe.
            if (m_EnableLogic == null)
                return;

            m_EnableLogic.Subscribe(eng, this, 2, activate);
        }

        /// <summary>
        /// Returns the constant when there is one, false when no expression exists, and otherwise
        /// the expression's last result. If reading that result throws ExprNotExecutedExpection,
        /// the expression is executed once and read again. A failure at that point is logged at
        /// Info level with this document's name and yields false.
        /// </summary>
        public bool EvaluateEnable()
        {
            try
            {
                if (this.subValue.HasValue)
                    return this.subValue.Value;

                if (this.m_EnableLogic == null)
                    return false;

                return this.m_EnableLogic.LastResultBool;
            }
            catch (ExprNotExecutedExpection)
            {
                bool result;

                try
                {
                    this.m_EnableLogic.Execute();

                    result = this.m_EnableLogic.LastResultBool;
                }
                catch (Exception e)
                {
                    Logger.Log(LogLevel.MessageSeverity.Info, new MessageData(StringTable.History_EnableExpr_Error, base.FullNameDocument, e, this.GetEditorReference()));

                    result = false;
                }

                return result;
            }
        }

        /// <summary>
        /// Re-runs the expression only while it is subscribed, so a call made before
        /// LoadSaveExpression, or for a constant Enable, does nothing.
        /// </summary>
        public void EnableChanged()
        {
            if (m_EnableLogic == null) return;

            if (!m_EnableLogic.IsSubscribed)
                return;

            m_EnableLogic.Execute<bool>();
        }

        public override void Save()
        {
            // Directory.CreateDirectory also creates every missing parent folder.
            string? dir = System.IO.Path.GetDirectoryName(Path);
            if (!Directory.Exists(dir))
                Directory.CreateDirectory(dir);

            // A dirty driver-device document pushes its values to the other documents before its
            // own file is written. Any other document refreshes its connection values from the
            // channel file first, unless ApplyDeviceValue is the caller saving it.
            if (IsDriverDevice)
            {
                if (this.IsDirty)
                    SendDeviceValue();
            }
            else if (!IsUpdateingDeviceInfo)
                CopyDeviceValue();

            // With false, BuildDll always compiles rather than loading an existing DLL.
            BuildDll(false);

            base.Save();
        }

        /// <summary>
        /// Writes through the base class directly, skipping the device sync and the build in Save,
        /// after marking the document as having a file.
        /// </summary>
        public void SaveForced()
        {
            if (!this.HasFile)
                this.HasFile = true;

            base.Save();
        }

        /// <summary>
        /// Serializes the connection settings to JSON under the key names that SetDeviceInfo reads.
        /// The subscription properties are embedded as a JSON string produced by Newtonsoft, not as
        /// a nested object, and the password is not written.
        /// </summary>
        public string GetDeviceInfo()
        {
            var json = new JsonObject
            {
                { "OpcServer", m_Server },
                { nameof(Target), m_Target },
                { nameof(Port), m_Port },
                { nameof(SyncWrite), m_SyncWrite },
                { nameof(SecurityMode), m_SecurityMode },
                { nameof(SecurityPolicy), m_SecurityPolicy },
                { nameof(IsAnonymous), m_IsAnonymous },
                { nameof(Username), m_Username },
                { nameof(ServerName), m_ServerName },
                { nameof(ReadType), m_ReadType },
                { nameof(ReadInterval), m_ReadInterval },
                { nameof(Status), m_Status },
                { nameof(SubscriptionProperties), JsonConvert.SerializeObject(m_SubscriptionProperties) }
            };

            return json.ToString();
        }

        /// <summary>
        /// Writes the fields directly, so no change notifications are raised and the Enable logic
        /// is not touched. A missing key sets its string field to null. A port, anonymous flag or
        /// read type that fails to parse becomes 0 or false, because TryParse writes its default on
        /// failure, while a bad read interval keeps the current value. An exception stops the
        /// update at the failing key and is swallowed, so the earlier fields stay updated.
        /// </summary>
        public void SetDeviceInfo(JsonObject json)
        {
            try
            {
                if (json == null)
                    return;

                this.m_Server = json["OpcServer"]?.ToString();
                this.m_Target = json[nameof(Target)]?.ToString();
                string? portStr = json[nameof(Port)]?.ToString();
                int.TryParse(portStr, out this.m_Port);
                this.m_SyncWrite = json[nameof(SyncWrite)]?.ToString();
                this.m_SecurityMode = json[nameof(SecurityMode)]?.ToString();
                this.m_SecurityPolicy = json[nameof(SecurityPolicy)]?.ToString();
                bool.TryParse(json[nameof(IsAnonymous)]?.ToString(), out this.m_IsAnonymous);
                this.m_Username = json[nameof(Username)]?.ToString();
                // GetDeviceInfo does not write Password, so the current password is kept unless
                // the JSON came from another source.
                if (json[nameof(Password)] != null)
                    this.m_Password = json[nameof(Password)].ToString();
                this.m_ServerName = json[nameof(ServerName)]?.ToString();
                int.TryParse(json[nameof(ReadType)]?.ToString(), out this.m_ReadType);
                var intervalStr = json[nameof(ReadInterval)]?.ToString();
                m_ReadInterval = int.TryParse(intervalStr, out int interval) ? interval : m_ReadInterval;
                // The subscription settings arrive as a string holding JSON, matching
                // GetDeviceInfo; null or empty text falls back to default settings, and so does a
                // deserialized null.
                var propsRaw = json[nameof(SubscriptionProperties)]?.ToString();
                var props = string.IsNullOrEmpty(propsRaw)
                    ? null
                    : JsonConvert.DeserializeObject<OPCUASubscriptionProperties>(propsRaw);
                m_SubscriptionProperties = props == null ? new OPCUASubscriptionProperties() : props;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Builds the channel file name from the first segment of the document's full name.
        /// Example: "Line1\Dev1" gives "Line1\Line1.chnl", with Paths.OPCUAClientPath in front when
        /// isFullPath is true.
        /// </summary>
        public string GetChannelName(bool isFullPath)
        {
            string p = null;

            if (!isFullPath)
                p = "";
            else
                p = Paths.OPCUAClientPath;

            var temp = base.FullNameDocument.Split(System.IO.Path.DirectorySeparatorChar);

            if (temp.Length < 1)
                return base.FullNameDocument;

            string name = System.IO.Path.Combine(temp[0], temp[0] + ".chnl");

            return System.IO.Path.Combine(p, name);
        }

        /// <summary>
        /// Obtains the channel document from the editor by path and copies its connection values
        /// into the fields without notifications. The values are read through the getters, so unset
        /// ones arrive as "", "None" or 1000 rather than null. Nothing changes when there is no
        /// editor or when the created document is not an OPCUADocument.
        /// </summary>
        public void CopyDeviceValue()
        {
            string path = GetChannelName(true);

            if (base.Editor == null)
                return;

            OPCUADocument doc = base.Editor.CreateDocument(path) as OPCUADocument;

            if (doc == null)
                return;

            m_Server = doc.Server;
            m_Target = doc.Target;
            m_Port = doc.Port;
            m_SyncWrite = doc.SyncWrite;
            m_SecurityMode = doc.SecurityMode;
            m_SecurityPolicy = doc.SecurityPolicy;
            m_IsAnonymous = doc.IsAnonymous;
            m_Username = doc.Username;
            m_Password = doc.Password;
            m_ServerName = doc.ServerName;
            m_ReadType = doc.ReadType;
            m_ReadInterval = doc.ReadInterval;
            m_Status = doc.Status;
            // Without channel settings this document gets new default subscription settings
            // instead of keeping its own.
            if (doc.SubscriptionProperties != null)
                m_SubscriptionProperties = doc.SubscriptionProperties.Clone();
            else
                m_SubscriptionProperties = new OPCUASubscriptionProperties();
        }

        /// <summary>
        /// Pushes this document's connection values in two passes. First, every *.opcuacl file
        /// anywhere below the document folder is opened through the editor, updated and saved.
        /// Second, every open channel driver view for this channel's file receives the values
        /// without saving. The second pass stops early when there is no editor container or no view
        /// list.
        /// </summary>
        public void SendDeviceValue()
        {
            string[] openfiles = Directory.GetFiles(base.Folder, "*.opcuacl", SearchOption.AllDirectories);

            for (int i = 0; i < openfiles.Length; i++)
            {
                string n = openfiles[i];

                if (base.Editor == null)
                    continue;

                var doc = base.Editor.CreateDocument(n) as OPCUADocument;

                if (doc == null)
                    continue;

                this.ApplyDeviceValue(doc, true);
            }

            Editors.IViewContainer container = null;

            if (base.Editor != null)
                container = base.Editor.Container;

            if (container == null)
                return;

            string path = GetChannelName(true);

            var v = base.Editor.Container.GetChannelDriversOpened(path);

            if (v == null)
                return;

            foreach (var view in v)
            {
                if (view == null)
                    continue;

                OPCUADocument viewDocument = view.Document as OPCUADocument;

                if (viewDocument == null)
                    continue;

                // The flag is read before and written back after, so applying values leaves each
                // view's dirty state as it was.
                bool isDirty = viewDocument.IsDirty;

                this.ApplyDeviceValue(viewDocument, false);

                viewDocument.IsDirty = isDirty;
            }
        }

        /// <summary>
        /// Copies through the target's setters, so each changed value raises its change
        /// notifications. The subscription settings are instead assigned straight to the target's
        /// field, either as a Clone of this document's settings or as new defaults when there are
        /// none. A null ReadInterval is sent as 1000.
        /// </summary>
        private void ApplyDeviceValue(OPCUADocument target, bool save)
        {
            if (target == null)
                return;

            target.Server = this.m_Server;
            target.Target = this.m_Target;
            target.Port = this.m_Port;
            target.SyncWrite = this.m_SyncWrite;
            target.SecurityMode = this.m_SecurityMode;
            target.SecurityPolicy = this.m_SecurityPolicy;
            target.IsAnonymous = this.m_IsAnonymous;
            target.Username = this.m_Username;
            target.Password = this.m_Password;
            target.ServerName = this.m_ServerName;
            target.ReadType = this.m_ReadType;
            target.ReadInterval = m_ReadInterval ?? 1000;
            target.Status = this.m_Status;
            target.m_SubscriptionProperties = m_SubscriptionProperties == null ? new OPCUASubscriptionProperties() : m_SubscriptionProperties.Clone();

            if (save)
            {
                // Stops the target's own Save from pulling values back from the channel file over
                // the ones just applied; the flag is cleared once Save returns.
                target.IsUpdateingDeviceInfo = true;

                target.Save();

                target.IsUpdateingDeviceInfo = false;
            }
        }

        /// <summary>
        /// Checks the given settings against this document, key by key, over the eleven keys in
        /// defaults, matched case-insensitively. Keys absent from configuration, and keys outside
        /// that list, are ignored. A value passes when it equals the default or the current value,
        /// ignoring case; the first value that fails returns false. Example: "ReadType"="1" with
        /// m_ReadType 0 matches neither "0" nor "0", so the result is false.
        /// </summary>
        public bool IsSameChannelConfig(Dictionary<string, string> configuration)
        {
            if (configuration == null)
            {
                return false;
            }

            var defaults = new Dictionary<string, object>
            {
                { "OpcServer", "" },
                { "Target", "" },
                { "Port", ConfigSuite.Configuration.ValroVoPorts.OpcUaServerPort },
                { "SyncWrite", "FALSE" },
                { "SecurityMode", "" },
                { "SecurityPolicy", "" },
                { "IsAnonymous", false },
                { "Username", "" },
                { "ServerName", "" },
                { "ReadType", 0 },
                { "ReadInterval", 1000 }
            };

            var current = new Dictionary<string, object>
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
        { "ReadInterval", m_ReadInterval }
    };

            // Keys that differ only in case collapse to one lowered key, and ToDictionary then
            // throws an ArgumentException.
            var newConfig = configuration.ToDictionary(
                k => k.Key.ToLowerInvariant(),
                v => v.Value,
                StringComparer.OrdinalIgnoreCase);

            var currentConfig = current.ToDictionary(
                k => k.Key.ToLowerInvariant(),
                v => v.Value,
                StringComparer.OrdinalIgnoreCase);

            foreach (var kvp in defaults)
            {
                string key = kvp.Key.ToLowerInvariant();
                // Comparisons are made on strings. A bool renders as "True"/"False", so "true"
                // still matches. A null current value, such as an unset m_ReadInterval, gives a
                // null string.
                string defStr = kvp.Value?.ToString();

                if (newConfig.TryGetValue(key, out string valStr))
                {
                    currentConfig.TryGetValue(key, out object currentValObj);
                    string currentStr = currentValObj?.ToString();

                    if (!string.Equals(valStr, defStr, StringComparison.OrdinalIgnoreCase) && !string.Equals(valStr, currentStr, StringComparison.OrdinalIgnoreCase))
                    {
                        // Reached only when the value differs from both the default and the
                        // current value. A null value against an empty default is still accepted
                        // here, because string.Equals treats null and "" as different.
                        if (!string.IsNullOrEmpty(valStr) || !string.IsNullOrEmpty(defStr))
                        {
                            return false;
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Creates the expression on first use, named from the compiled group name of FullName plus
        /// "_Enable", and sets its source from Enable. Text that bool.TryParse accepts is lowered,
        /// so "TRUE" compiles as "true"; anything else is used as written.
        /// </summary>
        public void UpdateEnableLogic()
        {
            if (m_EnableLogic == null)
            {
                m_EnableLogic = fact.CreateExpr(Kernel.Helpers.Paths.ReturnCompiledGroupName(FullName, base.Editor?.DocDirectory) + "_Enable", false);
            }

            bool result;
            if (bool.TryParse(Enable, out result))
            {
                m_EnableLogic.SourceCode = Enable.ToLower();
            }
            else
            {
                m_EnableLogic.SourceCode = Enable;
            }
        }

        /// <summary>
        /// Produces the header values in column order: twelve fixed values, then either six
        /// subscription values when ReadTypeString is "Subscription" or only the read interval when
        /// it is "Force Read". Enable is lowered only when it is exactly "TRUE" or "FALSE", the
        /// password appears as one asterisk per character, and the SignEncrypt mode appears with
        /// its localized label.
        /// </summary>
        public List<string> GetHeaderDataList()
        {
            var result = new List<string>();

            string enable = this.Enable;
            bool enableBool = enable == "TRUE" || enable == "FALSE";
            string enableValue = enableBool ? enable.ToLower() : enable;
            string securityMode = this.SecurityMode;
            string readType = this.ReadTypeString;

            result.Add(enableValue);
            result.Add(this.Target);
            result.Add(this.PortString);
            result.Add(this.ServerName);
            result.Add(this.ActionString);
            result.Add(this.Write);
            result.Add(this.IsAnonymousString);
            result.Add(this.Username);
            result.Add(String.Empty.PadLeft(this.Password.Length, '*'));
            result.Add(securityMode == "SignEncrypt" ? StringTable.OPCUA_Sign_Encrypt : securityMode);
            result.Add(this.SecurityPolicy);
            result.Add(readType);

            if (readType == "Subscription")
            {
                result.Add(this.PublishingIntervalString);
                result.Add(this.MaxNotificationsPerPublishString);
                result.Add(this.SubscriptionPriorityString);
                result.Add(this.SamplingIntervalString);
                result.Add(this.QueueSizeString);
                result.Add(this.DiscardOldestString);
            }
            else if (readType == "Force Read")
            {
                result.Add(this.ReadIntervalString);
            }

            return result;
        }

        #region Search and Replace

        public override void SearchTags(string searchEntry, string property, List<MessageData> list, EditorReference ed, bool isCaseSensitive, bool isMatchWholeWord, int line = -1, int column = -1, int rowGroup = -1, int tableLine = -1, int tableColumn = -1, int Inline = -1, int TableCellInline = -1)
        {
            if (string.IsNullOrEmpty(property))
                return;

            var tags = property.Split('\n').ToList<string>();

            foreach (string tagName in tags)
            {
                TagEnumerator tenum = new TagEnumerator(tagName, null);

                while (tenum.MoveNext())
                {
                    string name;
                    string search;

                    if (isCaseSensitive)
                    {
                        name = tenum.Current.TagFull;
                        search = searchEntry;
                    }
                    else
                    {
                        name = tenum.Current.TagFull.ToUpper();
                        search = searchEntry.ToUpper();
                    }

                    // One leading '@' is removed from both the tag and the search text, so "@A"
                    // and "A" search alike.
                    if (name.StartsWith('@'.ToString()))
                    {
                        name = name.Substring(1);
                    }

                    if (search.StartsWith('@'.ToString()))
                    {
                        search = search.Substring(1);
                    }

                    if (isMatchWholeWord)
                    {
                        // Whole-word matches record the full tag length, while the other branches
                        // record the search entry length plus one. The last argument is false for
                        // references named Enable or "Sync Write" and true otherwise.
                        if (name.Equals(search) || searchEntry == "*")
                        {
                            list.Add(base.CreateTagReference(tenum.Current.TagFull, new OPCUAEditorReference(((OPCUAEditorReference)ed).GetReferenceInfo(), tenum.Current.Position, tenum.Current.TagFull.Length, name, (ed.GetReferenceInfo() == nameof(Enable) || ed.GetReferenceInfo() == "Sync Write") ? false : true)));
                        }
                    }
                    else if (search.StartsWith('@'.ToString()))
                    {
                        search = search.Substring(1);

                        if (name.StartsWith(search) || searchEntry == "@*")
                        {
                            list.Add(base.CreateTagReference(tenum.Current.TagFull, new OPCUAEditorReference(((OPCUAEditorReference)ed).GetReferenceInfo(), tenum.Current.Position, searchEntry.Length + 1, name, (ed.GetReferenceInfo() == nameof(Enable) || ed.GetReferenceInfo() == "Sync Write") ? false : true)));
                        }
                    }
                    else if (search.StartsWith("*") && search.EndsWith("*"))
                    {
                        search = search.Replace("*", "");

                        if (name.Contains(search))
                        {
                            list.Add(base.CreateTagReference(tenum.Current.TagFull, new OPCUAEditorReference(((OPCUAEditorReference)ed).GetReferenceInfo(), tenum.Current.Position, searchEntry.Length + 1, name, (ed.GetReferenceInfo() == nameof(Enable) || ed.GetReferenceInfo() == "Sync Write") ? false : true)));
                        }
                    }
                    else if (search.StartsWith("*"))
                    {
                        search = search.Substring(1);

                        if (name.EndsWith(search))
                        {
                            list.Add(base.CreateTagReference(tenum.Current.TagFull, new OPCUAEditorReference(((OPCUAEditorReference)ed).GetReferenceInfo(), tenum.Current.Position, searchEntry.Length + 1, name, (ed.GetReferenceInfo() == nameof(Enable) || ed.GetReferenceInfo() == "Sync Write") ? false : true)));
                        }
                    }
                    else if (search.EndsWith("*"))
                    {
                        search = search.Replace("*", "");

                        if (name.StartsWith(search))
                        {
                            list.Add(base.CreateTagReference(tenum.Current.TagFull, new OPCUAEditorReference(((OPCUAEditorReference)ed).GetReferenceInfo(), tenum.Current.Position, searchEntry.Length + 1, name, (ed.GetReferenceInfo() == nameof(Enable) || ed.GetReferenceInfo() == "Sync Write") ? false : true)));
                        }
                    }
                    else if (name.Contains(search) || searchEntry == "*")
                    {
                        list.Add(base.CreateTagReference(tenum.Current.TagFull, new OPCUAEditorReference(((OPCUAEditorReference)ed).GetReferenceInfo(), tenum.Current.Position, searchEntry.Length + 1, name, (ed.GetReferenceInfo() == nameof(Enable) || ed.GetReferenceInfo() == "Sync Write") ? false : true)));
                    }

                }
                // The enumerator is disposed after each line of the property text.
                tenum.Dispose();
                tenum = null;
            }
        }

        /// <summary>
        /// Searches the names in this document's tag grid for the OPC UA server type. A '@' is
        /// prefixed where missing, so each name reaches SearchTags in tag form, and matches are
        /// reported under the "Tags List" reference.
        /// </summary>
        private void SearchTagsList(List<MessageData> list, string searchEntry, bool isCaseSensitive, bool isMatchWholeWord)
        {
            string docName = base.FullNameDocument;

            ServerType serverType = ServerType.OpcUA;

            string[] tags = TagsGrid.SearchTagsGrid(serverType.ToString(), docName).ToArray();

            for (int index = 0; index < tags.Length; index++)
            {
                string tagName = tags[index];

                this.SearchTags(searchEntry, tagName.StartsWith('@'.ToString()) ? tagName : "@" + tagName, list, this.GetEditorReference("Tags List"), isCaseSensitive, isMatchWholeWord, -1, -1, -1, -1, -1, -1, -1);
            }
        }

        public override EditorReference GetEditorReference()
        {
            return new OPCUAEditorReference();
        }

        /// <summary>
        /// The info string names the property that a match belongs to, such as "Enable" or "Tags
        /// List", and SearchTags reads it back through GetReferenceInfo.
        /// </summary>
        public EditorReference GetEditorReference(string info)
        {
            return new OPCUAEditorReference(info);
        }

        /// <summary>
        /// Only the Enable text takes part in replacement. Tag-list matches are only reported.
        /// Every match in Enable is replaced, from the last to the first. It saves through the
        /// dispatcher when something changed.
        /// </summary>
        public override List<MessageData> GetTagReferences(string searchEntry, bool isCaseSensitive, bool isMatchWholeWord, bool replace, string newName)
        {
            List<MessageData> list = new List<MessageData>();

            bool changedByName = false;
            int count = 0;

            // Enable text without '@' is not searched.
            if (this.Enable.Contains('@'))
            {
                // Marks where Enable's matches start in list, which is 0 here.
                count = list.Count;

                this.SearchTags(searchEntry, this.Enable, list, this.GetEditorReference(nameof(Enable)), isCaseSensitive, isMatchWholeWord, -1, -1, -1, -1, -1, -1, -1);

                if (replace && (list.Count > count))
                {
                    changedByName = true;

                    // Matches are replaced from the last to the first, so earlier positions stay
                    // valid.
                    for (int i = list.Count - 1; i >= count; i--)
                    {
                        OPCUAEditorReference temp = (OPCUAEditorReference)list[i].m_Reference;

                        // The reference's Column is the tag position. Outside whole-word mode the
                        // matched text is located inside the tag and only that text is replaced.
                        this.Enable = ReplaceTagMatch(this.Enable, temp.Column, temp.Length, searchEntry, isCaseSensitive, isMatchWholeWord, newName);
                    }
                }
            }

            // Tag-list matches are added after the replacement, so they are never replaced.
            SearchTagsList(list, searchEntry, isCaseSensitive, isMatchWholeWord);

            if (changedByName)
            {
                // Dispatcher.CurrentDispatcher belongs to the calling thread, so Invoke runs the
                // save synchronously before the list is returned.
                System.Windows.Threading.Dispatcher.CurrentDispatcher.Invoke(new Action(SaveDocument));
            }

            return list;
        }

        private void SaveDocument()
        {
            Save();
        }

        #endregion

        /// <summary>
        /// Gathers the tags from every tag manager whose server equals the editor's and whose group
        /// ends with this document's full name. Any exception, including one caused by a missing
        /// editor, ends the scan and returns whatever was gathered so far.
        /// </summary>
        public override IList<object> getLogicalObjects()
        {
            List<object> logicalObjects = new List<object>();

            Dictionary<string, TagManager> td = TagManager.Managers;

            try
            {
                foreach (var man in td.Values)
                {

                    IList<object> tags = man.Tags;

                    for (int i = 0; i < tags.Count; i++)
                    {
                        ITag tag = tags[i] as ITag;

                        if (tag != null)
                            if (tag.CommUri.Server == base.Editor.Server)
                            {
                                if (tag.CommUri.Group.EndsWith(this.FullNameDocument))
                                {
                                    logicalObjects.Add(tag);
                                    continue;
                                }
                            }
                    }
                }
            }
            catch (Exception) { }

            return logicalObjects;
        }

        public override string getLogicalObjectDescription(object logicalObject)
        {
            ITag tag = logicalObject as ITag;

            // Anything that is not a tag falls back to its ToString text.
            if (tag == null)
                return logicalObject.ToString();

            return tag.Name.ValueString;
        }

        public override object getLogicalObjectIcon(object logicalObject)
        {
            // Every logical object gets the same packed Comm.ico icon.
            return Res.LoadBmpPackedImage("/Icons/Comm.ico", "OPCUAClientEditor");
        }

        public override Uri getLogicalObjectIconUri(object logicalObject)
        {
            return Res.GetBmpPackedImageUri("/Icons/Comm.ico", "OPCUAClientEditor");
        }

        /// <summary>
        /// Runs the base checks, then parses Enable, Status, StatusRead and StatusWrite with
        /// TagEnumerator. Enable is skipped when it is a TRUE/FALSE constant in any case, and empty
        /// texts are skipped. Each tag whose error code is not NoError adds a message naming its
        /// property and makes the result false.
        /// </summary>
        public override bool Validate(ref List<MessageData> errors, bool detailedValition)
        {
            bool valid = false;

            valid = base.Validate(ref errors, detailedValition);

            if (!string.IsNullOrEmpty(m_Enable) && !m_Enable.ToUpper().Equals("TRUE") && !m_Enable.ToUpper().Equals("FALSE"))
            {
                TagEnumerator tenumEnable = new TagEnumerator(m_Enable, null);

                while (tenumEnable.MoveNext())
                {
                    if (tenumEnable.Current == null)
                        continue;

                    var error = tenumEnable.Current.ErrorCode;

                    if (error.Key != EnumTagStringErrors.NoError)
                    {
                        errors.Add(new MessageData(string.Format(StringTable.GeneralValidation_Error, string.Format("{0} - {1}", error.Key, error.Value), Name, nameof(Enable)), FullNameDocument, this.GetEditorReference(nameof(Enable))));

                        valid = false;
                    }
                }
                tenumEnable.Dispose();
                tenumEnable = null;
            }

            if (!string.IsNullOrEmpty(m_Status))
            {
                var tenumStatus = new TagEnumerator(m_Status, null);

                while (tenumStatus.MoveNext())
                {
                    if (tenumStatus.Current == null)
                        continue;

                    var error = tenumStatus.Current.ErrorCode;

                    if (error.Key != EnumTagStringErrors.NoError)
                    {
                        errors.Add(new MessageData(string.Format(StringTable.GeneralValidation_Error, string.Format("{0} - {1}", error.Key, error.Value), Name, "Status"), FullNameDocument, this.GetEditorReference("Status")));

                        valid = false;
                    }
                }
                tenumStatus.Dispose();
                tenumStatus = null;
            }

            if (!string.IsNullOrEmpty(m_StatusRead))
            {
                var tenumStatusRead = new TagEnumerator(m_StatusRead, null);

                while (tenumStatusRead.MoveNext())
                {
                    if (tenumStatusRead.Current == null)
                        continue;

                    var error = tenumStatusRead.Current.ErrorCode;

                    if (error.Key != EnumTagStringErrors.NoError)
                    {
                        errors.Add(new MessageData(string.Format(StringTable.GeneralValidation_Error, string.Format("{0} - {1}", error.Key, error.Value), Name, "StatusRead"), FullNameDocument, this.GetEditorReference("StatusRead")));

                        valid = false;
                    }
                }
                tenumStatusRead.Dispose();
                tenumStatusRead = null;
            }

            if (!string.IsNullOrEmpty(m_StatusWrite))
            {
                var tenumStatusWrite = new TagEnumerator(m_StatusWrite, null);

                while (tenumStatusWrite.MoveNext())
                {
                    if (tenumStatusWrite.Current == null)
                        continue;

                    var error = tenumStatusWrite.Current.ErrorCode;

                    if (error.Key != EnumTagStringErrors.NoError)
                    {
                        errors.Add(new MessageData(string.Format(StringTable.GeneralValidation_Error, string.Format("{0} - {1}", error.Key, error.Value), Name, "StatusWrite"), FullNameDocument, this.GetEditorReference("StatusWrite")));

                        valid = false;
                    }
                }
                tenumStatusWrite.Dispose();
                tenumStatusWrite = null;
            }

            return valid;
        }

        /// <summary>
        /// Every call creates a new compiler instance. The one held in cp is replaced and is never
        /// disposed here. At runtime an existing ValroVo.CustomLogic.&lt;Name&gt;.dll is loaded
        /// instead of compiled. At design time, or when that file is missing, the expression is
        /// always recompiled.
        /// </summary>
        public override bool BuildDll(bool isRuntime = false)
        {
            cp = fact.CreateCompiler(true);

            // The compiled group name comes from Name and the editor's document directory, so
            // Editor must not be null here.
            cp.Name = Kernel.Helpers.Paths.ReturnCompiledGroupName(this.Name, base.Editor.DocDirectory);
            cp.Path = this.Folder;

            cp.GenerateDll = true;

            // The Enable expression is refreshed and added as the only unit, so each build
            // compiles just this expression.
            UpdateEnableLogic();

            cp.Units.Add(m_EnableLogic);

            // For a document named Dev1, the runtime check looks for ValroVo.CustomLogic.Dev1.dll
            // in the document folder.
            if (!isRuntime || !File.Exists(System.IO.Path.Combine(this.Folder, "ValroVo.CustomLogic." + this.Name) + ".dll"))
                return cp.Compile(true);

            return cp.Load();
        }

        #region Callbacks

        /// <summary>
        /// Fills in members missing from older files. When both credentials are absent, the
        /// document becomes anonymous with empty credentials. Other missing strings become "", a
        /// missing read interval becomes 1000, and missing subscription settings become new
        /// defaults. A non-empty legacy server string is split at ':'. "plc1:4841" gives Target
        /// "plc1" and Port 4841; an unparsable port part gives 0, and no port part gives the
        /// default server port.
        /// </summary>
        [OnDeserialized]
        private void OnDocumentDeserialized(StreamingContext context)
        {
            // Anonymous is forced only when both credentials are missing; a file with just one of
            // them keeps its stored flag.
            if (m_Username == null && m_Password == null)
            {
                this.m_IsAnonymous = true;

                this.m_Username = "";
                this.m_Password = "";
            }

            if (m_ServerName == null)
                this.m_ServerName = "";

            if (m_ReadInterval == null)
                this.m_ReadInterval = 1000;

            if (m_Status == null)
                m_Status = "";

            if (m_StatusRead == null)
                m_StatusRead = "";

            if (m_StatusWrite == null)
                m_StatusWrite = "";

            if (!string.IsNullOrEmpty(m_Server))
            {
                string[] splits = m_Server.Split(':');

                if (splits.Length > 1)
                {
                    m_Target = splits[0];
                    int.TryParse(splits[1], out m_Port);
                }
                else
                {
                    m_Target = splits[0];
                    m_Port = ConfigSuite.Configuration.ValroVoPorts.OpcUaServerPort;
                }

                // Cleared so that the migration does not repeat on the next load and Server reads
                // as "" afterwards.
                m_Server = null;
            }

            if (m_SubscriptionProperties == null)
                m_SubscriptionProperties = new OPCUASubscriptionProperties();
        }

        /// <summary>
        /// Runs once, guarded by m_Disposed. The managed cleanup disposes the Enable expression and
        /// the last compiler and clears the string fields. The base class is disposed whether
        /// disposing is true or false.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!m_Disposed)
            {
                if (disposing)
                {
                    if (this.m_EnableLogic != null)
                        this.m_EnableLogic.Dispose();
                    m_EnableLogic = null;
                    if (cp != null)
                        cp.Dispose();
                    cp = null;
                    m_Enable = null;
                    m_Server = null;
                    m_SyncWrite = null;
                    m_SecurityMode = null;
                    m_SecurityPolicy = null;
                    m_Username = null;
                    m_Password = null;
                    m_ServerName = null;
                    m_Target = null;
                    m_Status = null;
                    m_StatusRead = null;
                    m_StatusWrite = null;
                }
                base.Dispose(disposing);
                m_Disposed = true;
            }
        }
        #endregion

        #endregion

        #region Private Interface

        /// <summary>
        /// The lookup is case-insensitive; unknown headers return null, and reflection finds only a
        /// public property with the mapped name.
        /// </summary>
        public PropertyInfo GetHeaderPropertyInfo(string name)
        {
            string mapped;
            if (HeaderMap.TryGetValue(name, out mapped))
                return this.GetType().GetProperty(mapped);
            return null;
        }

        /// <summary>
        /// Update a single property inside of this document.
        /// </summary>
        public override bool UpdateDocProperty(string key, string value)
        {
            // Unknown keys return false with nothing changed. The setters silently ignore bad
            // text, so comparing the displayed value before and after is what detects a rejected
            // input. Example: "port" with "abc" reaches PortString, parsing fails, and false is
            // returned. "readtype" with "Force Read" turns "Subscription" into "Force Read" and
            // returns true.
            PropertyInfo info = GetHeaderPropertyInfo(key);

            if (info == null)
                return false;

            var prev = info.GetValue(this).ToString();

            Type ConvertTo = info.PropertyType;

            object convertedValue = Convert.ChangeType(value, ConvertTo);

            if (convertedValue == null)
                return false;

            info.SetValue(this, convertedValue);

            var current = info.GetValue(this).ToString();


            return prev != current;
        }

        /// <summary>
        /// Indexes 0 to 10 follow the order of the first eleven values in GetHeaderDataList; Valid
        /// takes index 11.
        /// </summary>
        public enum HeaderEnum {
            Enable = 0,
            Target = 1,
            Port = 2,
            ServerName = 3,
            Action = 4,
            WriteType = 5,
            IsAnonymous = 6,
            Username = 7,
            Password = 8,
            SecurityMode = 9,
            SecurityPolicy = 10,
            Valid = 11
        };
        #endregion
    }
}
