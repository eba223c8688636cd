/*
 * Configures a database document: a static map ties case-insensitive header keys to the document's
 * properties, and one logical factory is created per type. UpdateDocProperty resolves a key
 * through that map by reflection, converts the text to the property's type and reports whether the
 * value changed. Dispose releases the enable logic, the connection and every cached query, guarded
 * by a flag. RegisterDriverStatus builds a driver status tag at most once.
 */
using System;
using System.IO;
using System.Data;
using System.Collections.Generic;
using System.Reflection;
using Kernel.Tag;
using Kernel.Logic;
using Kernel.Helpers;
using Kernel.Helpers.Drivers;

namespace DatabaseEditor
{
    public partial class DBDocument : Editors.AbstractDocument, IReferencedObject, IDriverAsDeviceDocument
	{
        static DBDocument()
        {
            // Keys compare ignoring case, so "Timeout" and "TIMEOUT" both resolve to the
            // TimeOutString property.
            headerPropertyMap = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase)
            {
                ["enable"] = "Enable",
                ["connectionitem"] = "ConnectionItem",
                ["action"] = "ActionString",
                ["retryinterval"] = "RetryIntervalString",
                ["timeout"] = "TimeOutString"
            };

            logicalFactory = new LogicalFactory();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposed)
                return;

            if (disposing)
            {
                connectionString = null;
                enableText = null;
                columnPrefix = null;
                columnSuffix = null;
                varName = null;
                dbFilePath = null;
                status = null;
                statusRead = null;
                statusWrite = null;
                readStatus = null;
                cachedKey = null;
                enableLogic?.Dispose();
                enableLogic = null;
                enableCompiler?.Dispose();
                enableCompiler = null;

                if (timeoutCounter != null)
                {
                    timeoutCounter = null;
                }

                // close connection
                if (connection != null)
                {
                    // Close runs only on an open connection before Dispose, and the field is
                    // nulled so later code sees no connection.
                    if (connection.State == ConnectionState.Open)
                        connection.Close();
                    connection.Dispose();
                    connection = null;
                }

                if (queries != null)
                {
                    foreach (var query in queries)
                    {
                        // Each cached query is disposed before the dictionary is cleared, so no
                        // query object is left undisposed.
                        query.Value.Dispose();
                    }
                    queries.Clear();
                    queries = null;
                }
            }

            base.Dispose(disposing);
            disposed = true;
        }

        #region Document Overrides
        public PropertyInfo GetHeaderPropertyInfo(string name)
        {
            if (headerPropertyMap.TryGetValue(name, out var prop))
            {
                return this.GetType().GetProperty(prop);
            }

            return null;
        }

        public override bool UpdateDocProperty(string key, string value)
        {
            var prop = GetHeaderPropertyInfo(key);

            if (prop != null)
            {
                var type = prop.PropertyType;
                // Convert.ChangeType throws when the text cannot become the property's type, for
                // example "abc" for an int, and nothing here catches it.
                var val = Convert.ChangeType(value, type);

                if (val != null)
                {
                    var val1 = prop.GetValue(this)?.ToString();
                    prop.SetValue(this, val);
                    var val2 = prop.GetValue(this)?.ToString();
                    // Change is judged by the string forms read before and after setting, so
                    // writing the same value returns false.
                    return val1 != val2;
                }

            }
            return false;
        }

        #endregion

        private void RegisterDriverStatus()
        {
            // Registration happens at most once; later calls keep the first DriverStatus.
            if (driverStatus != null)
                return;

            var status = "";
            var fullPath = GetChannelName(true);
            if (File.Exists(fullPath))
            {
                var doc = Editor?.CreateDocument(fullPath) as DBDocument;

                if (doc != null)
                    status = doc.Status;
            }

            // With no status from the channel file and no read or write status, no driver status
            // is created.
            if (string.IsNullOrEmpty(status) && string.IsNullOrEmpty(statusRead) && string.IsNullOrEmpty(statusWrite))
                return;

            driverStatus = new DriverStatus();
            driverStatus.AddStatusTag(status, this);
        }

        private void SaveDocument()
        {
            Save();
        }
    }
}
