/*
 * Holds the editable definition of one fact source and can read that source's data as rows of
 * values. The Type string chooses the source: a database table read through a connection item, a
 * CSV file, or a runtime tag resolved by name. Every setter that changes a scalar value raises
 * PropertyChanging with the name "Fact" first, then PropertyChanged with the property's own name,
 * so listeners can act before and after the edit. The DataMember fields are the persisted shape,
 * while originalName is rebuilt after deserialization and the event handlers are not persisted.
 * GetValues dispatches on Type and returns a list of rows, which is empty when no branch applies.
 */
using System.ComponentModel;
using System.Runtime.Serialization;
using Kernel;
using System.Collections.Generic;
using Kernel.DataBaseHelper;
using Kernel.RuleBasedSystem;
using Kernel.Collections;
using Kernel.Logic;
using Kernel.Tag;
using Kernel.Helpers;
using System;
using System.Collections;

namespace RuleBasedSystemEditor.Properties
{
    /// <summary>
    /// The Name values in DataContract and on each DataMember fix the serialized element names, so
    /// renaming a field does not change the stored format as long as those names stay the same.
    /// </summary>
    [DataContract(Name = "Fact", Namespace = "RuleBasedSystemEditor.Properties"), Serializable]
    public class Fact : IFact, INotifyPropertyChanging, INotifyPropertyChanged
    {

        #region -----[ Private Members ]------------------------------------------------------------

        [DataMember(Name = "Name")] private string nameStr;
        [DataMember(Name = "Enabled")] private bool enabledBool;
        [DataMember(Name = "Description")] private string descriptionStr;

        /// <summary>
        /// Selects the branch in GetValues; only the exact, case-sensitive strings "Database",
        /// "CSV" and "Tag" produce values, and any other value yields an empty list.
        /// </summary>
        [DataMember(Name = "Type")] private string typeStr;

        [DataMember(Name = "ClassCode")] private string classStr;
        [DataMember(Name = "ColumnsInfo")] private List<ColumnInfo> columnInfos;
        /// <summary>
        /// Snapshot of Name taken by ResetOriginalName; it is not a DataMember and does not follow
        /// later Name changes until reset again.
        /// </summary>
        string originalName;

        /// <summary>
        /// Passed unchanged to the DatabaseManager constructor when Type is "Database".
        /// </summary>
        [DataMember(Name = "DbConnectionItem")] private string dbConnectionItem;
        [DataMember(Name = "DbTable")] private string dbTable;

        /// <summary>
        /// When true, GetValues resolves csvPath against Paths.RuleBasedSystemPath instead of using
        /// it as given; the constructor defaults it to true.
        /// </summary>
        [DataMember(Name = "CsvRelativePath")] private bool csvRelativePath;
        [DataMember(Name = "CsvPath")] private string csvPath;
        [DataMember(Name = "CsvSeparator")] private string csvSeparator;

        /// <summary>
        /// Tag name resolved through TagManager when Type is "Tag".
        /// </summary>
        [DataMember(Name = "Tag")] private string tag;
        [DataMember(Name = "TagDataTypeClass")] private Dictionary<string, string> tagDataTypeClass;

        /// <summary>
        /// NonSerialized keeps subscribers out of binary serialization, so a deserialized Fact
        /// starts with no listeners and handlers must be registered again.
        /// </summary>
        [NonSerialized] private PropertyChangedEventHandler propertyChangedPHd;
        [NonSerialized] private PropertyChangingEventHandler propertyChangingPHd;

        ///<summary>
        /// Boolean to avoid multiple disposition of native objects
        ///</summary>
        private bool disposed;
        /// <summary>
        /// Dispose returns at once while either this flag or disposed is true.
        /// </summary>
        private bool suppressedFinalization;

        #endregion

        #region -----[ Constructors ]---------------------------------------------------------------

        ///<summary>
        /// Class constructor
        ///</summary>
        public Fact()
        {
            enabledBool = true;
            columnInfos = new List<ColumnInfo>();

            // Starts as an empty string rather than null; a Fact built by the constructor keeps
            // this value until ResetOriginalName is called.
            originalName = "";

            csvRelativePath = true;
        }

        #endregion 

        #region -----[ Overriden Methods / Disposal ]-----------------------------------------------

        ///<summary>
        /// Disposal of native objects
        ///</summary>
        public void Dispose(bool disposing)
        {
            // A second call after disposed is set does nothing, so the field clearing below runs
            // at most once.
            if (disposed || suppressedFinalization) return;

            if (disposing)
            {
                // Free all managed object
                nameStr = null;
                descriptionStr = null;
                typeStr = null;
                classStr = null;
                if (columnInfos != null)
                {
                    // The collection is emptied before the reference is dropped, so other holders
                    // of the same list instance also see it empty.
                    columnInfos.Clear();
                    columnInfos = null;
                }
                if (tagDataTypeClass != null)
                {
                    tagDataTypeClass.Clear();
                    tagDataTypeClass = null;
                }
                dbConnectionItem = null;
                dbTable = null;
                csvPath = null;
                csvSeparator = null;
                tag = null;
            }

            // Set whether or not disposing was true, so a call with false still blocks any later
            // call from clearing the fields.
            disposed = true;
            suppressedFinalization = false;
        }

        public override string ToString() { return base.ToString(); }

        #endregion

        #region -----[ Other Methods ]--------------------------------------------------------------

        /// <summary>
        /// DataContractSerializer does not run the constructor, so without this originalName would
        /// stay null; it is set from the deserialized Name once all members are filled.
        /// </summary>
        [OnDeserialized]
        void OnDeserialized(StreamingContext sc)
        {
            ResetOriginalName();
        }

        public void ResetOriginalName()
        {
            originalName = Name;
        }

        ///<summary>
        /// Returns a Fact cloning the current instance
        ///</summary>
        ///<returns>The clone</returns>
        public Fact Clone()
        {
            // The new Fact has no subscribers, so the setters below raise no events to anyone, and
            // its OriginalName stays "" because ResetOriginalName is not called.
            Fact cloneFact = new Fact();

            cloneFact.Name = this.Name;
            cloneFact.Description = this.Description;
            cloneFact.Enabled = this.Enabled;

            cloneFact.Type = this.Type;

            cloneFact.DbConnectionItem = this.DbConnectionItem;
            cloneFact.DbTable = this.DbTable;

            cloneFact.ClassCode = this.ClassCode;

            // The clone gets its own list, so adding or removing entries on it leaves this
            // instance's list unchanged, and a null list stays null.
            cloneFact.ColumnInfos = this.ColumnInfos != null ? new List<ColumnInfo>(this.ColumnInfos) : null;

            cloneFact.CsvRelativePath = this.CsvRelativePath;
            cloneFact.CsvPath = this.CsvPath;
            cloneFact.CsvSeparator = this.CsvSeparator;

            // Same treatment as ColumnInfos: a separate dictionary with the same key/value pairs,
            // or null.
            cloneFact.TagDataTypeClass = this.TagDataTypeClass != null ? new Dictionary<string, string>(this.TagDataTypeClass) : null; ;
            cloneFact.Tag = this.Tag;

            return cloneFact;
        }

        ///<summary>
        /// Copy the given Fact to the current instance
        ///</summary>
        ///<param name="fact">Given Fact</param>
        public void Copy(Fact fact)
        {
            // Goes through the public setters, so this instance raises Changing/Changed for each
            // scalar value that actually differs; OriginalName is left as it was.
            if (fact == null) return;

            this.Name = fact.Name;
            this.Description = fact.Description;
            this.Enabled = fact.Enabled;

            this.Type = fact.Type;

            this.DbConnectionItem = fact.DbConnectionItem;
            this.DbTable = fact.DbTable;

            this.ClassCode = fact.ClassCode;

            // ColumnInfos and TagDataTypeClass use plain setters, so replacing them here raises no
            // events.
            this.ColumnInfos = fact.ColumnInfos != null ? new List<ColumnInfo>(fact.ColumnInfos) : null; ;

            this.CsvRelativePath = fact.CsvRelativePath;
            this.CsvPath = fact.CsvPath;
            this.CsvSeparator = fact.CsvSeparator;

            this.TagDataTypeClass = fact.TagDataTypeClass != null ? new Dictionary<string, string>(fact.TagDataTypeClass) : null; ;
            this.Tag = fact.Tag;
        }
        #endregion

        #region -----[ Events ]---------------------------------------------------------------------

        public event PropertyChangedEventHandler PropertyChanged
        {
            add { propertyChangedPHd += value; }
            remove { propertyChangedPHd -= value; }
        }

        /// <summary>
        /// Raised after the field has been assigned, with the property's own name, unlike
        /// SetChanging which receives "Fact".
        /// </summary>
        protected void SetChanged(string prop)
        {
            if (propertyChangedPHd != null)
            {
                propertyChangedPHd(this, new PropertyChangedEventArgs(prop));
            }
        }

        public void RegisterOnPropertyChanged(PropertyChangedEventHandler handler)
        {
            // While LogicalCompiler.ValidatingApplication is true the handler is not attached at
            // all.
            if (LogicalCompiler.ValidatingApplication) return;

            if (propertyChangedPHd != null)
            {
                // Removes any earlier subscription with the same method before adding, so
                // registering the same handler method twice leaves it subscribed once.
                UnregisterOnPropertyChanged(handler);
            }
            PropertyChanged += handler;
        }

        public void UnregisterOnPropertyChanged(PropertyChangedEventHandler handler)
        {
            if (propertyChangedPHd == null) return;

            // Matches on Method only, not Target, so handlers of the same method on different
            // objects are all removed; GetInvocationList returns an array, so removing from the
            // event inside the loop does not disturb the iteration.
            foreach (Delegate registered in propertyChangedPHd.GetInvocationList())
            {
                if (registered.Method == handler.Method)
                {
                    PropertyChanged -= (PropertyChangedEventHandler)registered;
                }
            }
        }

        public event PropertyChangingEventHandler PropertyChanging
        {
            add { propertyChangingPHd += value; }
            remove { propertyChangingPHd -= value; }
        }

        protected void SetChanging(string name)
        {
            if (propertyChangingPHd != null)
            {
                propertyChangingPHd(this, new PropertyChangingEventArgs(name));
            }
        }

        /// <summary>
        /// Lets a collection-changing argument object travel through the PropertyChanging event as
        /// is, instead of being wrapped in a new PropertyChangingEventArgs.
        /// </summary>
        protected void SetChanging(PHINotifyCollectionChangingEventArgs args)
        {
            if (propertyChangingPHd != null)
            {
                propertyChangingPHd(this, args);
            }
        }

        public void RegisterOnPropertyChanging(PropertyChangingEventHandler handler)
        {
            // Same guard and same one-subscription-per-method rule as RegisterOnPropertyChanged.
            if (LogicalCompiler.ValidatingApplication) return;

            if (propertyChangingPHd != null)
            {
                UnregisterOnPropertyChanging(handler);
            }
            PropertyChanging += handler;
        }

        public void UnregisterOnPropertyChanging(PropertyChangingEventHandler handler)
        {
            if (propertyChangingPHd == null) return;

            // Same Method-only matching as UnregisterOnPropertyChanged.
            foreach (Delegate registered in propertyChangingPHd.GetInvocationList())
            {
                if (registered.Method == handler.Method)
                {
                    PropertyChanging -= (PropertyChangingEventHandler)registered;
                }
            }
        }

        #endregion

        #region -----[ Public Properties ]----------------------------------------------------------

        ///<summary>
        /// Property for the Name of the Fact
        ///</summary>
        ///<value>The Name</value>
        public string Name
        {
            // String != compares contents, so assigning an equal string raises no events; the same
            // pattern applies to every scalar setter below.
            set { if (nameStr != value) { SetChanging("Fact"); nameStr = value; this.SetChanged("Name"); } }
            get { return nameStr; }
        }

        ///<summary>
        /// Property for the Enabled of the Fact
        ///</summary>
        ///<value>true/false</value>
        public bool Enabled
        {
            set { if (enabledBool != value) { SetChanging("Fact"); enabledBool = value; this.SetChanged("Enabled"); } }
            get { return enabledBool; }
        }

        ///<summary>
        /// Property for the Description of the Fact
        ///</summary>
        ///<value>The Description</value>
        public string Description
        {
            set { if (descriptionStr != value) { SetChanging("Fact"); descriptionStr = value; this.SetChanged("Description"); } }
            get { return descriptionStr; }
        }
       
        public string Type
        {
            set { if (typeStr != value) { SetChanging("Fact"); typeStr = value; this.SetChanged("Type"); } }
            get { return typeStr; }
        }

        ///<summary>
        /// Property for the ClassCode of the Fact
        ///</summary>
        ///<value>The ClassCode</value>
        public string ClassCode
        {
            set { if (classStr != value) { SetChanging("Fact"); classStr = value; SetChanged("ClassCode"); } }
            get { return classStr; }
        }

        public List<ColumnInfo> ColumnInfos
        {
            // No change events here; replacing the list or editing it in place is invisible to
            // subscribers.
            set { columnInfos = value; }
            get { return columnInfos; }
        }

        /// <summary>
        /// Read-only; only ResetOriginalName and OnDeserialized update the value behind it.
        /// </summary>
        public string OriginalName
        {
            get { return originalName; }
        }

        ///<summary>
        /// Property for DbConnectionItem of the Fact
        ///</summary>
        ///<value>The DbConnectionItem</value>
        public string DbConnectionItem
        {
            set { if (dbConnectionItem != value) { SetChanging("Fact"); dbConnectionItem = value; this.SetChanged("DbConnectionItem"); } }
            get { return dbConnectionItem; }
        }

        ///<summary>
        /// Property for the Name of table the Fact
        ///</summary>
        ///<value>The Name</value>
        public string DbTable
        {
            set { if (dbTable != value) { SetChanging("Fact"); dbTable = value; SetChanged("DbTable"); } }
            get { return dbTable; }
        }

        ///<summary>
        /// Property for the CsvRelativePath of the Fact
        ///</summary>
        ///<value>The CsvRelativePath</value>
        public bool CsvRelativePath
        {
            set { if (csvRelativePath != value) { SetChanging("Fact"); csvRelativePath = value; this.SetChanged("CsvRelativePath"); } }
            get { return csvRelativePath; }
        }

        ///<summary>
        /// Property for the CsvPath of the Fact
        ///</summary>
        ///<value>The CsvPath</value>
        public string CsvPath
        {
            set { if (csvPath != value) { SetChanging("Fact"); csvPath = value; SetChanged("CsvPath"); } }
            get { return csvPath; }
        }

        ///<summary>
        /// Property for the CsvSeparator of the Fact
        ///</summary>
        ///<value>The CsvSeparator</value>
        public string CsvSeparator
        {
            set { if (csvSeparator != value) { SetChanging("Fact"); csvSeparator = value; SetChanged("CsvSeparator"); } }
            get { return csvSeparator; }
        }

        ///<summary>
        /// Property for the Tag of the Fact
        ///</summary>
        /// <value>The Tag</value>
        public string Tag
        {
            set { if (tag != value) { SetChanging("Fact"); tag = value; this.SetChanged("Tag"); } }
            get { return tag; }
        }

        ///<summary>
        /// Property for the Dictionary with TagName and TagDataTypeClass of the Fact
        ///</summary>
        ///<value>The TagDataTypeClass</value>
        public Dictionary<string, string> TagDataTypeClass
        {
            // Like ColumnInfos, assigned without raising PropertyChanging or PropertyChanged.
            set { tagDataTypeClass = value; }
            get { return tagDataTypeClass; }
        }

        public List<List<object>> GetTagValues(string tagName)
        {
            // If no runtime tag is found for the name and null comes back, the overload below
            // returns an empty list.
            ITypeString tag = TagManager.GetRuntimeTagFromTagName(tagName);

            return GetTagValues(tag);
        }

        /// <summary>
        /// Recursive function to get the values of a T-managed tag.
        /// </summary>
        /// <param name="tag">The tag from which to get the values (whether atomic, vector or TagManger)</param>
        /// <returns>A list of values of the fields that compound the tag. It is a list of lists because an AbstractVector may 
        /// have other AbstractVectors as part of its fields.
        /// The returned value for a Tag are the values of name, value, quality and timestamp, and for a vector the properties
        /// of its members (themselves being tags or vectors).
        /// </returns>
        public List<List<object>> GetTagValues(ITypeString tag)
        {
            List<List<object>> r = new List<List<object>>();

            // Null and dummy tags give an empty result; the type checks below are tried in order,
            // so the first that matches decides the shape.
            if (tag != null && !TagManager.IsDummyTag(tag))
            {
                // An atomic tag gives exactly one row of four items: partial path of its name,
                // value, quality as int and timestamp.
                if (tag is ITag soloTag)
                {
                    //Var is atomic, so gets its value, quality and timestamp
                    List<object> valuesTag = new List<object>() { Paths.GetParcialPath(soloTag.Name.ValueString), soloTag.Value.Value,
                        soloTag.Quality.ValueInt, soloTag.Timestamp.ValueDateTime };

                    r.Add(valuesTag);
                }
                else if (tag is AbstractVector vec)
                {
                    //Var is a vector, so gets the values for each member
                    foreach (AbstractTypeString tagVec in vec.GetTags())
                    {
                        List<List<object>> values = GetTagValues(tagVec);
                        if (values.Count > 0)
                        {
                            r.AddRange(values);
                        }
                    }
                }
                else if (tag is TagManager manager)
                {
                    //Var is a TagManager (Dummy), so the value is a list of values obtained from the respective managed tag.
                    IList<object> tags = manager.Tags;
                    // Unlike the vector case, all values from every managed tag are concatenated
                    // into a single row, so two atomic managed tags give one row of eight items;
                    // non-ITypeString entries are skipped.
                    List<object> values = new List<object>();
                    foreach (object obj in tags)
                    {
                        if (obj is ITypeString tag2)
                        {
                            foreach (List<object> oL in GetTagValues(tag2))
                            {
                                foreach (object o in oL)
                                {
                                    values.Add(o);
                                }
                            }
                        }
                    }
                    r.Add(values);
                }
            }
            return r;
        }

        public List<List<object>> GetValues()
        {
            List<List<object>> values = new List<List<object>>();
            // A Type that matches none of the three cases leaves values as the empty list created
            // above.
            switch (this.Type)
            {
                case "Database":
                    // Without a table name no connection is created and the result is empty.
                    if (!string.IsNullOrEmpty(dbTable))
                    {
                        DatabaseManager dbManager = new DatabaseManager(this.dbConnectionItem);
                        // Joins the column names with ", " and no leading separator, so columns A,
                        // B and C become "A, B, C".
                        string strColumns = "";
                        foreach (var item in columnInfos)
                        {
                            strColumns += (string.IsNullOrEmpty(strColumns) ? "" : ", ") + item.Name;
                        }
                        // The column count is passed together with the joined names, so it matches
                        // the number of names in the list.
                        values = dbManager.ReadTable(dbTable, strColumns, "", columnInfos.Count);
                        // The connection is closed right after the single read; nothing else in
                        // this method uses it.
                        dbManager.Close();
                    }
                    break;
                case "CSV":
                        string error = "";

                        var path = csvPath;

                        // Relative paths are resolved against the rule-based system folder before
                        // the file is read.
                        if (CsvRelativePath)
                                path = Paths.GetPathAbsolutFromProjectPath(path, Paths.RuleBasedSystemPath);

                        values = FileHelper.GetCsvValues(path, csvSeparator, false, ref error, "", new List<string[]>(), new string[0]);

                        // Looks for the first column whose cell in row 0 is an empty string and
                        // removes that index from every row, then stops, so at most one column is
                        // dropped; for a first row of "Id", "Name", "" column 2 is removed
                        // everywhere, while null or non-string cells never count as empty.
                        for(int a = 0; values.Count > 0 && a< values[0].Count; a++)
                        {
                            if(values[0]  != null && values[0][a] as string != null && string.IsNullOrEmpty(values[0][a] as string))
                            {
                                foreach(List<object> oL in values)
                                {
                                    oL.RemoveAt(a);
                                }
                                break;
                            }
                        }
                    break;
                case "Tag":
                        // Uses the stored tag name, so the result has the row shapes described in
                        // GetTagValues.
                        values = GetTagValues(tag);
                    break;
            }
            return values;
        }

        #endregion
    }
}
