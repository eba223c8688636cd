/*
 * Holds a key, a type, a status text, a list of document properties and a list of converted
 * document names as plain get/set properties with no validation.
 */
using DriverEditor.Objects.Properties;
using System.Collections.Generic;

namespace DriverEditor.Objects
{
    public class DriverDeviceMigrator
    {

        public string Key { get => key; set => key = value; }
        public string Type { get => type; set => type = value; }
        /// <summary>
        /// The backing lists are never initialized here, so both list properties stay null until a
        /// caller assigns them.
        /// </summary>
        public List<DriverDocumentProperty> PropsDocument { get => propsDocument; set => propsDocument = value; }
        public string Status { get => status; set => status = value; }
        public List<string> DocsConverted { get => docsConverted; set => docsConverted = value; }

        private string key;
        private string type;
        private List<DriverDocumentProperty> propsDocument;
        private List<string> docsConverted;
        private string status;
    }
}
