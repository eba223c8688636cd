/*
 * Persists a database connection document through data-contract serialization, holding connection
 * settings, enable logic, queries and status text alongside runtime-only connection and driver
 * state. Property setters bracket each real change with SetChanging and SetChanged so the base
 * document can track it. The string-typed properties parse or map text onto the underlying numeric
 * and action settings. Open loads through the base class and then repairs file-based connection
 * details, saving again only when it changes them. Save makes sure the target directory exists,
 * syncs device values according to the driver-device flags, builds the dll and only then calls the
 * base save.
 */
using System.Runtime.Serialization;

namespace DatabaseEditor;

[KnownType(typeof(Kernel.Logic.LogicalExpr))]
[KnownType(typeof(DBQuery))]
[DataContract(Name="DBDocument",Namespace="DatabaseEditor")]
public partial class DBDocument : Editors.AbstractDocument, Kernel.Tag.IReferencedObject, Kernel.Helpers.IDriverAsDeviceDocument
{
    [DataMember(Name="ConnectionItem")]
    private string connectionItem;

    [DataMember(Name="ConnectionString")]
    private string connectionString;

    [DataMember(Name="RetryInterval")]
    private int retryInterval;

    [DataMember(Name="TimeOut")]
    private int timeOut;

    [DataMember(Name="Enable")]
    private string enableText;

    /// <summary>
    /// Kept in step with the Enable text, since the Enable setter calls UpdateEnableLogic on every
    /// change.
    /// </summary>
    [DataMember(Name="EnableLogic")]
    private Kernel.Logic.ILogicalExpr enableLogic;

    [DataMember(Name="ColumnPrefix")]
    private string columnPrefix;

    [DataMember(Name="ColumnSuffix")]
    private string columnSuffix;

    [DataMember(Name="VarName")]
    private string varName;

    [DataMember(Name="VarIncrement")]
    private bool varIncrement;

    [DataMember(Name="SupportMS")]
    private bool supportMs;

    [DataMember(Name="DBFilePath")]
    private string dbFilePath;

    [DataMember(Name="RelativePath")]
    private bool relativePath;

    [DataMember(Name="Queries")]
    private System.Collections.Generic.Dictionary<string, DBQuery> queries;

    [DataMember(Name="SelectedSource")]
    private DBSource selectedSource;

    [DataMember(Name="SelectedProvider")]
    private DBProvider selectedProvider;

    [DataMember(Name="Status")]
    private string status;

    [DataMember(Name="StatusRead")]
    private string statusRead;

    [DataMember(Name="StatusWrite")]
    private string statusWrite;

    /// <summary>
    /// Decides in Save whether device values are sent (driver device) or copied (otherwise).
    /// </summary>
    [DataMember(Name="IsDriverDevice")]
    private bool isDriverDevice;

    /// <summary>
    /// Not a data member, so it is never serialized; while true on a non-driver device, Save skips
    /// CopyDeviceValue.
    /// </summary>
    private bool isUpdatingDeviceInfo;

    private System.Data.IDbConnection connection;

    private Kernel.Helpers.TimeoutCounter timeoutCounter;

    public bool _isUndoRedo;

    private bool firstUpdate;

    private bool isInitialized;

    private bool? connectionChecked;

    private bool isRunning;

    private Kernel.Helpers.Drivers.DriverStatus driverStatus;

    private static readonly System.Collections.Generic.Dictionary<string, string> headerPropertyMap;

    private static Kernel.Logic.LogicalFactory logicalFactory;

    private Kernel.Logic.ILogicalCompiler logicalCompiler;

    private string cachedValue;

    private string cachedKey;

    private bool disposed;

    private static DBDocument cachedInstance;

    public bool IsUpdateingDeviceInfo
    {
        get
        {
            return isUpdatingDeviceInfo;
        }
        set
        {
            isUpdatingDeviceInfo = value;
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
            isDriverDevice = value;
        }
    }

    public string Enable
    {
        get
        {
            // Returns an empty string when nothing was set, so callers never get null.
            return enableText ?? "";
        }
        set
        {
            // Equal values raise no change notifications; the logic is rebuilt before SetChanged
            // so it already matches the new text when the change is announced.
            if (enableText != value)
            {
                SetChanging("Enable");
                enableText = value;
                UpdateEnableLogic();
                SetChanged("Enable");
            }
        }
    }

    public string ConnectionItem
    {
        get
        {
            return connectionItem ?? "";
        }
        set
        {
            if (connectionItem != value)
            {
                SetChanging("ConnectionItem");
                connectionItem = value;
                SetChanged("ConnectionItem");
            }
        }
    }

    public string ActionString
    {
        get
        {
            return Action switch
            {
                Kernel.Helpers.Actions.Read => ConfigSuite.Internationalization.StringTable.VXL_OPCDA_DB_ReadOption,
                Kernel.Helpers.Actions.Write => ConfigSuite.Internationalization.StringTable.VXL_OPCDA_DB_WriteOption,
                _ => ConfigSuite.Internationalization.StringTable.VXL_OPCDA_DB_ReadWriteOption,
            };
        }
        set
        {
            // Both sides are lowercased, so the match ignores case; text that matches none of the
            // three labels leaves Action unchanged.
            value = value.ToLower();
            if (value == ConfigSuite.Internationalization.StringTable.VXL_OPCDA_DB_ReadOption.ToLower())
            {
                Action = Kernel.Helpers.Actions.Read;
            }
            else if (value == ConfigSuite.Internationalization.StringTable.VXL_OPCDA_DB_WriteOption.ToLower())
            {
                Action = Kernel.Helpers.Actions.Write;
            }
            else if (value == ConfigSuite.Internationalization.StringTable.VXL_OPCDA_DB_ReadWriteOption.ToLower())
            {
                Action = Kernel.Helpers.Actions.ReadWrite;
            }
        }
    }

    public int RetryInterval
    {
        get
        {
            return retryInterval;
        }
        set
        {
            if (retryInterval != value)
            {
                SetChanging("RetryInterval");
                retryInterval = value;
                SetChanged("RetryInterval");
            }
        }
    }

    public string RetryIntervalString
    {
        get
        {
            return RetryInterval.ToString();
        }
        set
        {
            // Text that does not parse is ignored: "abc" keeps the old interval, while "30" sets
            // 30 and raises change events only if the value differs.
            if (int.TryParse(value, out int interval))
            {
                RetryInterval = interval;
                return;
            }
        }
    }

    public int TimeOut
    {
        get
        {
            return timeOut;
        }
        set
        {
            if (timeOut != value)
            {
                SetChanging("TimeOut");
                timeOut = value;
                SetChanged("TimeOut");
            }
        }
    }

    public string TimeOutString
    {
        get
        {
            return TimeOut.ToString();
        }
        set
        {
            // As with RetryIntervalString, unparsable text leaves the timeout as it was.
            if (int.TryParse(value, out int timeout))
            {
                TimeOut = timeout;
                return;
            }
        }
    }

    public override Editors.IDocument Open(string path)
    {
        DBDocument document;
        // When the base class yields something other than a DBDocument, the cast gives null and
        // null is returned.
        if ((document = base.Open(path) as DBDocument) == null)
        {
            return document;
        }
        // For Access or SqlServerFile sources whose connection string names a Data Source but
        // whose file path is empty, the path is recovered from the string and the document saved
        // once.
        if ((document.SelectedSource == DBSource.Access || document.SelectedSource == DBSource.SqlServerFile) && document.ConnectionString.Contains("Data Source") && string.IsNullOrEmpty(document.DBFilePath))
        {
            // The path comes from the first segment starting exactly with "Data Source=", with
            // quotes stripped, so Data Source="db.mdb" yields db.mdb; a segment with leading
            // spaces after the semicolon does not match.
            string[] parts = document.ConnectionString.Split(';');
            int index = 0;
            while (index < parts.Length)
            {
                if (parts[index].StartsWith("Data Source="))
                {
                    document.DBFilePath = parts[index].Replace("Data Source=", "").Replace("\"", "");
                    document.Save();
                    break;
                }
                index++;
            }
        }
        // Only documents using a relative path go on to have their connection string checked.
        if (!document.IsRelativePath)
        {
            return document;
        }
        if (document.ConnectionStringIsCorrect)
        {
            return document;
        }
        // UpdateConnectionString reports whether it rewrote anything, and the document is saved
        // only in that case.
        if (document.UpdateConnectionString())
        {
            document.Save();
        }
        return document;
    }

    public override void Save()
    {
        // Creates the folder first so the base save has somewhere to write the file.
        if (!System.IO.Directory.Exists(System.IO.Path.GetDirectoryName(Path)))
        {
            System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(Path));
        }
        // Driver devices push their values only when the document is dirty; other documents copy
        // device values unless device info is being updated.
        if (IsDriverDevice)
        {
            if (IsDirty)
            {
                SendDeviceValue();
            }
        }
        else if (!IsUpdateingDeviceInfo)
        {
            CopyDeviceValue();
        }
        // The dll is built on every save, before the base class writes the document.
        BuildDll(false);
        base.Save();
    }
}
