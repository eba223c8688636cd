/*
 * Extends PropDataGridConfig so a data-grid configuration can be edited in the graphics editor's
 * PropertyGrid, and resolves screen-tag references written as "#Key". Registered handlers supply
 * the key collection, and each key's value is looked up through CompiledObject. Both must be set
 * before UpdateScreenTagFreeQuery rewrites anything. The class also quotes table names for the
 * active database and copies single named settings from another instance.
 */
using ConfigSuite.ProjectSettings;
using System.Runtime.Serialization;
using Kernel;
using System;
using System.Collections.Generic;
using System.Linq;
using Kernel.Helpers;
using Kernel.Messages;
using System.ComponentModel;
using Editors;
using Editors.PropertyObjects;
using System.ComponentModel.Design;
using WPFHelpers;
using System.Windows;
using System.Xml.Serialization;
using Kernel.DataBaseHelper;
using ConfigSuite.Internationalization;

namespace Graphics.Objects.Properties
{
    /// <summary>
    /// Klasse zum Anzeigen einer DataGrid-Konfiguration im PropertyGrid
    /// </summary>
    [DataContract(Name = "GPropDataGridConfig", Namespace = "Graphics.Objects.Properties")]
    public class GPropDataGridConfig : PropDataGridConfig, IGraphicProperty, ICommonProperty, ITooltip
    {

        #region ICommonPropertyk Members

        public override string Editor => "Graphics";

        [Browsable(false)]
        public string TooltipDataGridConfig
        {
            get
            {
                // Returning null when tooltips are switched off in the project settings leaves the
                // PropertyGrid without a tooltip text.
                if (!ProjectSettingsHandler.ShowTooltip) return null;
                return StringTable.PropertyGrid_Config_DataGridConfig;
            }
        }
        #endregion


        #region "Event for getting values of the current screen"

        //Delegate to calculate properties which refer to current screen
        public delegate Dictionary<string, string> ScreenTags();
        public event ScreenTags getScreenTag;

        /// <summary>
        /// Existing handlers with the same method are removed before adding, so repeated
        /// registration of one method leaves a single entry instead of stacking duplicates.
        /// </summary>
        public void RegisterGetScreenTag(ScreenTags handler)
        {
            if (getScreenTag != null)
            {
                UnregisterGetScreenTag(handler);
                getScreenTag += handler;
            }
            else
            {
                getScreenTag += handler;
            }
        }

        public void UnregisterGetScreenTag(ScreenTags handler)
        {
            if (getScreenTag != null)
            {
                Delegate[] delegates = getScreenTag.GetInvocationList();

                for (int i = 0; i < delegates.Length; i++)
                {
                    Delegate del = delegates[i];

                    // Only the method is compared, not the target, so a handler of the same method
                    // on another object instance is removed too.
                    if (del.Method == handler.Method)
                    {
                        getScreenTag -= (ScreenTags)del;
                    }
                }
            }
        }
        #endregion

        #region "Compiled Object for referencing"

        [Browsable(false)]
        public IDocumentLogic CompiledObject { get; set; }

        #endregion

        #region "Screen Tags"

        /// <summary>
        /// Type 2 checks column tags and Type 1 checks a free SQL query for a '#' reference. Any
        /// other Type, or a Type 1 configuration without a free query, reports no screen tags.
        /// </summary>
        public bool HasScreenTagConfig()
        {
            //Prüfe Spaltendaten
            if (Type == 2)
            {
                foreach (DataGridColumn col in this.Columns)
                {
                    if (!string.IsNullOrEmpty(col.Tag))
                        if (col.Tag.StartsWith('#')) return true;
                }
                return false;
            }

            if (Type == 1)
            {
                // Prüfen ob SqlAbfrage gesetzt ist
                if (!IsFreeQuery || string.IsNullOrEmpty(Query)) return false;

                //Prüfe SQL-Abfrage
                if (Query.Contains('#')) return true;
            }
            return false;
        }

        public override string UpdateScreenTagFreeQuery(string query)
        {
            // The keys come from the registered handlers, while the values come from GetScreenTag,
            // which reads them from CompiledObject.
            Dictionary<string, string> collection = Col_GetScreenTagsEvent();

            // With no handler registered there is nothing to resolve, so the query is returned
            // unchanged.
            if (collection == null) return query;

            foreach (KeyValuePair<string, string> s in collection.OrderByDescending(k => k.Key.Length))
            {
                string search = s.Key;
                string result = GetScreenTag(search, false);
                // A "#Key" becomes "@" plus the resolved value. Longer keys are replaced first,
                // so a key that is a prefix of a longer key does not rewrite that longer
                // reference.
                if (!string.IsNullOrEmpty(result)) query = query.Replace("#" + s.Key, "@" + result);
            }

            return query;
        }

        public override Dictionary<string, string> Col_GetScreenTagsEvent()
        {
            // With several handlers attached, invoking the multicast delegate returns only the
            // last handler's dictionary.
            if (getScreenTag != null) return getScreenTag();
            return null;
        }

        public override string GetScreenTag(string sTemp, bool needHookEvent/*Ist veraltet, da kein Datenbankabruf mehr*/)
        {
            string connectiontest = "";
            string property = "";
            string result = "";

            //Eigenscahft Tabelle ermitteln abc.def => abc, .def
            if (sTemp.Contains("."))
            {
                // For "abc.def", property becomes ".def" and sTemp becomes "abc", which is then
                // looked up as "#abc._Name".
                property = sTemp.Substring(sTemp.IndexOf("."));
                sTemp = sTemp.Split('.')[0];
            }

            //REferenz auf abc erstellen
            if (!sTemp.EndsWith("._Name")) sTemp = sTemp + "._Name";
            connectiontest = sTemp;
            if (connectiontest[0] != '#') connectiontest = "#" + connectiontest; //Tabellenname ist Screenvariable

            object oResult;
            // Without a compiled object or a value, the empty result makes
            // UpdateScreenTagFreeQuery skip replacing this key.
            if (CompiledObject == null) return result;
            oResult = CompiledObject.getScreenTagValue(connectiontest);
            if (oResult == null) return result;

            result = oResult.ToString();

            //Wieder mit .def konkatenieren 
            result = result + property;
            return result;
        }

        #endregion

        #region IProperty Members

        public bool HasError
        {
            get
            {
                return false;
            }
        }


        private bool _isCommonPropertyEqual = true;

        
        [Browsable(false)]
        public virtual bool IsCommonPropertyEqual
        {
            get { return _isCommonPropertyEqual; }
            set
            {
                // The change notification is raised only when the value actually differs, which
                // avoids redundant PropertyGrid updates.
                if (_isCommonPropertyEqual != value)
                {
                    _isCommonPropertyEqual = value;
                    SetChanged("IsCommonPropertyEqual");
                }
            }
        }
        #endregion

        public GPropDataGridConfig()
        {

        }

        #region Helper Methods

        /// <summary>
        /// Gibt den eingestellten Tabellennamen zurück. Bei Datenquellen außer Microsoft Access und ODBC-MySQL
        /// wird der Tabellenname in Anführungszeichen gesetzt.
        /// </summary>
        public string GetTableNameHtml()
        {
            string sTable = Table;

            //Führende und schließende Anführungszeichen ergänzen
            if (!string.IsNullOrEmpty(sTable))
            {
                DatabaseManager db = GetDbManager();
                if (db != null)
                {
                    // An empty table name or a missing database manager is returned as is.
                    // Otherwise, for any source other than Microsoft Access or ODBC MySQL, the
                    // name is wrapped in double quotes, so Orders becomes "Orders". A name that is
                    // already partly quoted only gets the missing quote.
                    if (db.dataSource != "MicrosoftAccess" && !db.IsOdbcMySql())
                    {
                        if (!sTable.StartsWith("\"")) sTable = "\"" + sTable;
                        if (!sTable.EndsWith("\"")) sTable = sTable + "\"";
                    }

                }
            }

            return sTable;

        }

        public void SetValue(object newValue, string propertyName)
        {
            // Values that are not a GPropDataGridConfig are ignored.
            GPropDataGridConfig newValueProperty = newValue as GPropDataGridConfig;
            if (newValueProperty == null) return;

            // Only the property named by propertyName is copied, and an unrecognised name changes
            // nothing.
            if (propertyName == "Query") Query = newValueProperty.Query;
            if (propertyName == "IsFreeQuery") IsFreeQuery = newValueProperty.IsFreeQuery;
            if (propertyName == "Table") Table = newValueProperty.Table;
            if (propertyName == "ConnectionItem") ConnectionItem = newValueProperty.ConnectionItem;
            if (propertyName == "Type") Type = newValueProperty.Type;
            return;
        }

        public void CloneValidationEvents(object oTargetObject)
        {

        }

        #endregion

        #region ITooltip


        /// <summary>
        /// Validation always succeeds and leaves the errors list untouched.
        /// </summary>
        public bool Validate(string text, ref List<MessageData> errors, string propertyName = "", string objectName = "", string fileName = "", string filePath = "")
        {
            return true;
        }

        public void UpdateTooltip()
        {
            // A change notification for "TooltipName" is raised so bound views re-read the
            // tooltip.
            SetChanged("TooltipName");
        }

        #endregion


    }
}
