/*
 * Builds and loads the document's compiled enable logic, keeps a lazily created driver status
 * object, releases resources on dispose, and lets header values be set by key through reflection.
 * BuildDll puts the enable logic and the enable query of each entry in queries into one compiler,
 * then loads the result. UpdateStatusTag always goes through InitializeDriverStatus, which creates
 * driverStatus at most once and only when some status text exists. UpdateDocProperty relies on the
 * static key-to-property table filled in the static constructor. DBDocumentFactory hands out new,
 * empty DBDocument instances.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using Editors;
using Kernel;
using System.IO;
using Kernel.Logic;
using Kernel.Tag;
using System.ComponentModel;
using System.Data.Odbc;
using System.Data.OleDb;
using System.Data.SqlClient;
using Npgsql;
using Kernel.Helpers;
using Kernel.Helpers.Drivers;
using System.Reflection;
using System.Resources;

namespace DatabaseEditor
{
	public partial class DBDocument : Editors.AbstractDocument, IReferencedObject, IDriverAsDeviceDocument
	{
        static DBDocument()
        {
            // Keys are matched case-insensitively, so "Action" and "ACTION" both resolve to the
            // ActionString property.
            headerPropertyNames = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase)
            {
                { "enable", "Enable" },
                { "connectionitem", "ConnectionItem" },
                { "action", "ActionString" },
                { "retryinterval", "RetryIntervalString" },
                { "timeout", "TimeOutString" }
            };
            logicalFactory = new LogicalFactory();
        }

        public override bool BuildDll(bool isRuntime = false)
        {
            compiler = logicalFactory.CreateCompiler(true);
            compiler.GenerateDll = true;

            // enableLogic is prepared here before it is added as the first compile unit.
            ApplyEnableLogic();

            compiler.Units.Add(enableLogic);
            foreach (var q in queries.Values)
            {
                compiler.Units.Add(q.CompileEnableQuery(isRuntime));
            }

            compiler.Name = Name;
            compiler.Path = Folder;

            // At runtime an existing custom logic dll named after this document in Folder is
            // loaded as is, and no compilation takes place.
            if (isRuntime)
            {
                var customBll = System.IO.Path.Combine(Folder, "ValroVo.CustomLogic." + Name + ".dll");
                if(File.Exists(customBll))
                {
                    return compiler.Load();
                }
            }

            // Otherwise the units are compiled first, and the caller gets the result of Load.
            compiler.Compile(false);

            return compiler.Load();
        }

        public void UpdateStatusTag(int newStatus, int type)
        {
            // If initialization leaves driverStatus null, the update is dropped silently.
            InitializeDriverStatus();
            if (driverStatus == null)
                return;
            driverStatus.UpdateStatusTag(newStatus, type, this);
        }

        private void InitializeDriverStatus()
        {
            if (driverStatus != null)
            {
                return;
            }
            string sts = "";
            // The channel name is used as a file path, and a document opened from it supplies the
            // status text.
            var driverStatus_tagName = GetChannelName(true);
            if (File.Exists(driverStatus_tagName))
            {
                var editor = base.Editor;
                IDocument doc2;
                // Without an editor, or when the opened document is not a DBDocument, sts stays
                // empty.
                if (editor == null)
                {
                    doc2 = null;
                }
                else
                {
                    doc2 = editor.CreateDocument(driverStatus_tagName);
                }
                var doc = doc2 as DBDocument;
                if (doc != null)
                {
                    sts = doc.Status;
                }
            }
            // With no status text at all, driverStatus stays null, so the whole check runs again
            // on the next update.
            if (string.IsNullOrEmpty(sts) && string.IsNullOrEmpty(statusRead) && string.IsNullOrEmpty(statusWrite))
            {
                return;
            }
            driverStatus = new();
            driverStatus.AddStatusTag(sts, this);
        }

        protected override void Dispose(bool disposing)
        {
            // A second call returns at once; isDisposed is only set after the base class has been
            // disposed.
            if (isDisposed)
                return;

            if (disposing)
            {
                dbFilePath = null;
                columnPrefix = null;
                columnSuffix = null;
                connectionString = null;
                enableValue = null;
                varName = null;
                catalogName = null;
                actionText = null;
                timeoutCounter = null;

                status = null;
                statusRead = null;
                statusWrite = null;

                enableLogic?.Dispose();
                enableLogic = null;
                compiler?.Dispose();
                compiler = null;
                if (connection != null)
                {
                    // An open connection is closed before it is disposed.
                    if (connection.State == ConnectionState.Open)
                    {
                        connection.Close();
                    }
                    connection.Dispose();
                    connection = null;
                }
                if (queries != null)
                {
                    foreach (var item in queries)
                        item.Value.Dispose();

                    queries.Clear();
                    queries = null;
                }
            }

            base.Dispose(disposing);
            isDisposed = true;
        }

        public PropertyInfo GetHeaderPropertyInfo(string name)
        {
            string propName;
            // Keys missing from the table yield null, which UpdateDocProperty reports as false.
            if (!headerPropertyNames.TryGetValue(name, out propName))
                return null;

            return GetType().GetProperty(propName);
        }


        public override bool UpdateDocProperty(string key, string value)
        {
            PropertyInfo p = GetHeaderPropertyInfo(key);
            if (p == null)
                return false;

            Type propType = p.PropertyType;

            // Convert.ChangeType throws on text it cannot convert, for example "abc" for an int
            // property, rather than returning null.
            object convertedValue = Convert.ChangeType(value, propType);
            if (convertedValue == null)
                return false;

            string oldValue = p.GetValue(this)?.ToString();
            p.SetValue(this, convertedValue);
            string newValue = p.GetValue(this)?.ToString();
            // Only the string forms are compared: setting "5" on a property already holding 5
            // returns false.
            return oldValue != newValue;
        }
    }

    /// <summary>
    /// Creates empty DBDocument instances through the IDocumentFactory interface and reports
    /// DBDocument as the type it produces.
    /// </summary>
    public class DBDocumentFactory : IDocumentFactory
    {
        IDocument IDocumentFactory.Create()
        {
            return new DBDocument();
        }

        public Type DocumentType
        {
            get { return typeof(DBDocument); }
        }
    }
}
