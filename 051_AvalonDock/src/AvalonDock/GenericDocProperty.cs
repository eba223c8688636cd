/*
 * Wraps an editor document as read-only property grid entries and maps it to a string key. The
 * constructor copies the document's name, path and editor name into fields, then subscribes to the
 * document's Renamed event. On a rename, the handler pushes the new name and path back through the
 * property setters. getIndex picks a key from the stored Type, and for driver and system library
 * documents also from the driver type or the stored Name.
 */
using Kernel.Messages;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace AvalonDock
{
    /// <summary>
    /// PGName and Validate serve IPropertyGridHelper, while getIndex overrides a member of the
    /// container base class, which also supplies SetChanged.
    /// </summary>
    public class GenericDocProperty : Editors.AbstractPropertyContainer, Kernel.Helpers.IPropertyGridHelper
    {
        /// <summary>
        /// These fields stay null when the constructor gets a null document, and m_sType also stays
        /// null when the document has no editor.
        /// </summary>
        protected string m_sCompletePath;
        protected string m_sName;
        protected string m_sType;

        /// <summary>
        /// Read back by getIndex for driver documents, where it is cast to IDriverDocument.
        /// </summary>
        protected Editors.IDocument m_doc;

        [ConfigSuite.AttributeHelper.OrderCategory(1)]
        [ConfigSuite.AttributeHelper.AttributeDisplayName("DisplayName_Name")]
        [ConfigSuite.AttributeHelper.AttributeDescription("Description_DocName")]
        [ConfigSuite.AttributeHelper.AttributeTooltip("PropertyGrid_Info_Name")]
        [ReadOnly(true)]
        [ConfigSuite.AttributeHelper.AttributeCategory("Category_Doc")]
        public virtual string Name
        {
            get
            {
                return this.m_sName;
            }
            // The setter is public despite ReadOnly(true), because the rename handler assigns
            // through it; each assignment is reported to SetChanged under the property's name.
            set
            {
                this.m_sName = value;
                this.SetChanged("Name");
            }
        }

        /// <summary>
        /// Browsable(false) hides it from the grid, but it is still kept in step with renames for
        /// code that reads it.
        /// </summary>
        [ConfigSuite.AttributeHelper.AttributeDisplayName("DisplayName_CompletePath")]
        [ReadOnly(true)]
        [ConfigSuite.AttributeHelper.AttributeCategory("Category_Doc")]
        [Browsable(false)]
        [ConfigSuite.AttributeHelper.AttributeDescription("Description_CompletePath")]
        public virtual string CompletePath
        {
            get
            {
                return this.m_sCompletePath;
            }
            set
            {
                this.m_sCompletePath = value;
                this.SetChanged("CompletePath");
            }
        }

        [ConfigSuite.AttributeHelper.AttributeCategory("Category_Doc")]
        [ConfigSuite.AttributeHelper.OrderCategory(2)]
        [ConfigSuite.AttributeHelper.AttributeDisplayName("DisplayName_Type")]
        [ConfigSuite.AttributeHelper.AttributeDescription("Description_Type")]
        [ConfigSuite.AttributeHelper.AttributeTooltip("PropertyGrid_Info_Type")]
        [ReadOnly(true)]
        public virtual string Type
        {
            get
            {
                return this.m_sType;
            }
            // Renames never touch this value, so it keeps the editor name seen at construction,
            // which is what getIndex switches on.
            set
            {
                this.m_sType = value;
                this.SetChanged("Type");
            }
        }

        [Editors.HidePropertyAttribute]
        [Browsable(false)]
        public virtual Editors.IDocument Document
        {
            get
            {
                return this.m_doc;
            }
            // Only the field changes here; Name, CompletePath and Type keep the values copied from
            // the constructor's document.
            set
            {
                this.m_doc = value;
                this.SetChanged("Document");
            }
        }

        /// <summary>
        /// A null document leaves every field null and subscribes to nothing, so getIndex then
        /// returns an empty key.
        /// </summary>
        public GenericDocProperty(Editors.IDocument doc)
        {
            if (doc != null)
            {
                this.m_doc = doc;
                m_sName = doc.Name;
                m_sCompletePath = doc.Path;
                if (doc.Editor != null)
                {
                    m_sType = doc.Editor.Name;
                }
                // The handler refreshes Name and CompletePath but not Type.
                doc.Renamed += new EventHandler(this.Document_NameChanged);
            }
        }

        /// <summary>
        /// Reads the renamed document from sender rather than m_doc and ignores any sender that is
        /// not an IDocument. Assigning through the setters rather than the fields means both
        /// changes are reported through SetChanged.
        /// </summary>
        void Document_NameChanged(object sender, EventArgs e)
        {
            Editors.IDocument doc = sender as Editors.IDocument;
            if (doc != null)
            {
                Name = doc.Name;
                CompletePath = doc.Path;
            }
        }

        /// <summary>
        /// Matching on the trimmed Type is exact and case-sensitive: Type "Tags " trims to "Tags"
        /// and yields TagsDocument, while "tags" falls to the default.
        /// </summary>
        public override string getIndex()
        {
            // Type is null when the document had no editor or the constructor got a null document,
            // and is then treated as empty. Trailing spaces are trimmed so a padded editor name
            // still matches its case.
            switch ((Type ?? "").TrimEnd(' '))
            {
                case "Triggers":
                    return "TriggerDocument";
                case "Tags":
                    return "TagsDocument";
                case "OPC UA Client":
                    return "OPCUAClientDocument";
                case "Tags Group":
                    return "TagsGroupProperties.html";
                case "Data Types":
                    return "DataTypeDocument";
                case "Services":
                    return "ServiceDocument";
                case "Images":
                    return "ImagesDocument";
                case "Reports":
                    return "ReportDocument";
                case "Drivers":
                    // A Drivers document must implement IDriverDocument for this cast; the key
                    // then follows its driver type, with DriverDocument for any driver type not
                    // listed.
                    switch (((Kernel.Helpers.IDriverDocument)Document).Type)
                    {
                        case Kernel.Helpers.DriverTypes.AB:
                            return "allen-bradley-logix";
                        case Kernel.Helpers.DriverTypes.Bacnet:
                            return "bacnet";
                        case Kernel.Helpers.DriverTypes.GESRTP:
                            return "ge-srtp";
                        case Kernel.Helpers.DriverTypes.Modbus:
                            return "mod-bus-tcp";
                        case Kernel.Helpers.DriverTypes.Mqtt:
                            return "mqtt";
                        case Kernel.Helpers.DriverTypes.Siemens:
                            return "siemens";
                        case Kernel.Helpers.DriverTypes.Snmp:
                            return "snmp";
                        default:
                            return "DriverDocument";
                    }
                case "Database":
                    return "DatabaseDocument";
                case "Tunneling":
                    return "TunnelingDocument";
                case "System Functions Library":
                    // The key depends on the stored Name, which follows renames: a library named
                    // SVDatabase yields SVDBConnection, while a renamed or unlisted library gets
                    // the same key as a user functions library.
                    switch (Name)
                    {
                        case "DorvaRex":
                            return "DorvaRex.html";
                        case "SVRecipe":
                            return "SVRecipe";
                        case "JalsaTia":
                            return "JalsaTia";
                        case "SVSecurity":
                            return "SVSecurity";
                        case "SVDatabase":
                            return "SVDBConnection";
                        case "SVTags":
                            return "SVTags";
                        case "SVGroupScreenHelper":
                            return "3610";
                        case "SVAlarms":
                            return "SVAlarms";
                        case "SVFile":
                            return "SVFile";
                        case "SVEvent":
                            return "SVEvent";
                        case "ValleTor":
                            return "ValleTor";
                        case "SVMath":
                            return "SVMath";
                        case "SVString":
                            return "SVString";
                        case "SVRuleBasedSystem":
                            return "SVRuleBasedSystem";
                        case "SVApplications":
                            return "SVApplications";
                        case "SVBROptimus":
                            return "SVBROptimus";
                        case "SVReport":
                            return "SVReport";
                        default:
                            return "UserFunctionLibraryDocument";
                    }
                case "User Functions Library":
                    return "UserFunctionLibraryDocument";
                case "OPC DA Client":
                    return "OPCDADocument";
                case "Tag History":
                    return "HistoricsDocument";
                case "Alarm History":
                    return "AlarmDocument";
                case "VXL":
                    return "VXLDocument";
                case "Recipes":
                    return "RecipeDocument";
                case "PI":
                    return "PIDocument";
                case "OPC HDA Client":
                    return "OPCHDAClientDocument";
                default:
                    // An empty key is returned for any editor name without a case, including a
                    // null Type.
                    return "";
            }
        }

        /// <summary>
        /// PropertyGrid Name to have the same as the selected node
        /// </summary>
        [Browsable(false)]
        public string PGName
        {
            get
            {
                // Returning Name means the grid name follows renames as well.
                return this.Name;
            }
        }

        public virtual bool Validate(ref List<MessageData> errors, string propertyName = "", string objectName = "", string fileName = "")
        {
            // Always succeeds and leaves errors untouched; being virtual, subclasses can override
            // it with real checks.
            return true;
        }
    }
}
