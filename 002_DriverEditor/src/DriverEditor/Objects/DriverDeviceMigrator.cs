using System;
using System.Collections.Generic;

namespace DriverEditor.Objects
{
    /// <summary>
    /// Driver device migrator
    /// </summary>
    public class DriverDeviceMigrator
    {
        /// <summary>
        /// Key
        /// </summary>
        private string key;
        /// <summary>
        /// Type
        /// </summary>
        private string type;
        /// <summary>
        /// Properties hold current
        /// </summary>
        private List<DriverEditor.Objects.Properties.DriverDocumentProperty> propsDocument;
        /// <summary>
        /// Docs converted
        /// </summary>
        private List<string> docsConverted;
        /// <summary>
        /// Status
        /// </summary>
        private string status;

        /// <summary>
        /// Gets or sets the key.
        /// </summary>
        /// <value>
        /// The key.
        /// </value>
        public string Key
        {
            // A plain field accessor with no null check or trimming, so any value, including null,
            // is stored as given.
            get { return key; }
            set { key = value; }
        }

        /// <summary>
        /// Gets or sets the type.
        /// </summary>
        /// <value>
        /// The type.
        /// </value>
        public string Type
        {
            get { return type; }
            set { type = value; }
        }

        /// <summary>
        /// Gets or sets the properties document.
        /// </summary>
        /// <value>
        /// The properties document.
        /// </value>
        public List<DriverEditor.Objects.Properties.DriverDocumentProperty> PropsDocument
        {
            // Holds the list reference itself and does not copy it. Changes made through the
            // returned list show up in this object.
            get { return propsDocument; }
            set { propsDocument = value; }
        }

        /// <summary>
        /// Gets or sets the documents converted.
        /// </summary>
        /// <value>
        /// The documents converted.
        /// </value>
        public List<string> DocsConverted
        {
            // Starts as null until it is assigned. Callers must set it before adding converted
            // document names.
            get { return docsConverted; }
            set { docsConverted = value; }
        }

        /// <summary>
        /// Gets or sets the status.
        /// </summary>
        /// <value>
        /// The status.
        /// </value>
        public string Status
        {
            // Free text with no fixed set of values and no check on what is assigned.
            get { return status; }
            set { status = value; }
        }
    }
}
