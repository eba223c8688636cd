/*
 * Defines two message types that the data contract serializer can carry, each pointing the editor
 * at something. RuntimeReference turns an engine's name into a RuntimeSource value.
 * ScriptEditorReference marks a place in a named script by line, column and length, plus optional
 * display text. Equality and hashing for script references depend only on position and name, never
 * on that text.
 */
using System;
using System.Runtime.Serialization;
using ConfigSuite.Internationalization;
using Kernel.Engine;

namespace Kernel.Messages {
    [DataContract(Name = "RuntimeReference", Namespace = "Kernel.Messages")]
    public class RuntimeReference : EditorReference {
        private RuntimeSource source;

        [DataMember(Name = "Source")]
        public RuntimeSource Source {
            get {
                return this.source;
            }

            set {
                this.source = value;
            }
        }

        /// <summary>
        /// Matching uses string.Equals, which is ordinal and case-sensitive. A lowercase "graphics"
        /// matches no branch. Some sources take two spellings: "Rule Based System" and
        /// "RuleBasedSystem" both map to RuleBasedSystemBasic.
        /// </summary>
        public static EditorReference GetEngineRuntimeReference(IEngine engine) {
            RuntimeReference runtimeReference = new RuntimeReference();
            string name;
            // A null engine becomes an empty name, so it falls into the System branch below
            // instead of throwing.
            if (null == engine) {
                name = "";
            } else {
                name = engine.EngineName;
            }
            if (string.IsNullOrEmpty(name)) {
                runtimeReference.Source = RuntimeSource.System;
            } else if (name.Equals("Graphics")) {
                runtimeReference.Source = RuntimeSource.Graphics;
            } else if (name.Equals("Alarms")) {
                runtimeReference.Source = RuntimeSource.Alarm;
            } else if (name.Equals("Trigger")) {
                runtimeReference.Source = RuntimeSource.Trigger;
            } else if (name.Equals("History")) {
                runtimeReference.Source = RuntimeSource.History;
            } else if (name.Equals("Report")) {
                runtimeReference.Source = RuntimeSource.Reports;
            } else if (name.Equals("Tunneling")) {
                runtimeReference.Source = RuntimeSource.Tunneling;
            } else if (name.Equals("Service")) {
                runtimeReference.Source = RuntimeSource.Service;
            } else if (name.Equals("Driver")) {
                runtimeReference.Source = RuntimeSource.Driver;
            } else if (name.Equals("Rule Based System") || name.Equals("RuleBasedSystem")) {
                runtimeReference.Source = RuntimeSource.RuleBasedSystemBasic;
            } else if (name.Equals("Rule Based Advanced System") || name.Equals("RuleBasedAdvancedSystem")) {
                runtimeReference.Source = RuntimeSource.RuleBasedSystemAdvanced;
            } else if (name.Equals("OPC Client")) {
                runtimeReference.Source = RuntimeSource.OPC;
            } else if (name.Equals("OPC HDA Client")) {
                runtimeReference.Source = RuntimeSource.OPCHDA;
            } else if (name.Equals("OPC UA Client")) {
                runtimeReference.Source = RuntimeSource.OPCUA_Client;
            } else if (name.Equals("OPC UA Server")) {
                runtimeReference.Source = RuntimeSource.OPCUA_Server;
            } else if (name.Equals("Database")) {
                runtimeReference.Source = RuntimeSource.Database;
            } else if (name.Equals("FunctionLibrary")) {
                runtimeReference.Source = RuntimeSource.FunctionLibrary;
            } else if (name.Equals("PI")) {
                runtimeReference.Source = RuntimeSource.PI;
            } else if (name.Equals("VXL")) {
                runtimeReference.Source = RuntimeSource.VXL;
            } else if (name.Equals("Recipe")) {
                runtimeReference.Source = RuntimeSource.Recipe;
            }

            // A name that matches no branch leaves Source at its default enum value, not System.
            return runtimeReference;
        }
    }

    [DataContract(Name = "ScriptEditorReference", Namespace = "Kernel.Messages")]
    public class ScriptEditorReference : EditorReference {

        [DataMember(Name = "Name")]
        private string name;
        [DataMember(Name = "Line")]
        private int line;
        [DataMember(Name = "Column")]
        private int column;
        [DataMember(Name = "Length")]
        private int length;

        /// <summary>
        /// Without a DataMember attribute, info is not serialized. A deserialized instance falls
        /// back to the line text in GetReferenceInfo.
        /// </summary>
        private string info;

        /// <summary>
        /// Every constructor first sets line, column and length to -1 and info to "". Any value the
        /// caller does not pass stays at -1, which reads as unset.
        /// </summary>
        public ScriptEditorReference(int nLine) {
            this.line = -1;
            this.column = -1;
            this.length = -1;
            this.info = "";
            this.line = nLine;
        }

        public ScriptEditorReference(string name) {
            this.line = -1;
            this.column = -1;
            this.length = -1;
            this.info = "";
            this.name = name;
        }

        public ScriptEditorReference(string name, string info) {
            this.line = -1;
            this.column = -1;
            this.length = -1;
            this.info = "";
            this.name = name;
            this.info = info;
        }

        /// <summary>
        /// The lenght parameter is stored in the length field.
        /// </summary>
        public ScriptEditorReference(string name, int line, int column, int lenght, string info) {
            this.line = -1;
            this.column = -1;
            this.length = -1;
            this.info = "";
            this.name = name;
            this.line = line;
            this.column = column;
            this.length = lenght;
            this.info = info;
        }

        public ScriptEditorReference(string name, int line, int column, int lenght) {
            this.line = -1;
            this.column = -1;
            this.length = -1;
            this.info = "";
            this.name = name;
            this.line = line;
            this.column = column;
            this.length = lenght;
        }

        public ScriptEditorReference(string name, int line, int column) {
            this.line = -1;
            this.column = -1;
            this.length = -1;
            this.info = "";
            this.name = name;
            this.line = line;
            this.column = column;
        }

        public string Name {
            get {
                return name;
            }
        }

        public int Line {
            get {
                return line;
            }
        }

        public int Column {
            get {
                return column;
            }
        }

        public int Length {
            get {
                return length;
            }
        }

        /// <summary>
        /// Two references are equal when name, line, column and length all match; info is ignored.
        /// Names are compared with string.Compare, which is culture-sensitive and treats two null
        /// names as equal.
        /// </summary>
        public override bool Equals(object obj) {
            if (!(obj is ScriptEditorReference)) {
                return false;
            }
            if (string.Compare(this.name, ((ScriptEditorReference)obj).name) == 0) {
                if (this.line == ((ScriptEditorReference)obj).line) {
                    if (this.column == ((ScriptEditorReference)obj).column) {
                        if (this.length == ((ScriptEditorReference)obj).length) {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the stored info text unless it is empty, null or exactly "Line: -1". In those
        /// cases it formats the localized line string with the current line. For example, new
        /// ScriptEditorReference(12) has empty info, so the string is formatted with "12".
        /// </summary>
        public override string GetReferenceInfo() {
            if (!string.IsNullOrEmpty(this.info)) {
                if (info == "Line: -1") {
                    return String.Format(StringTable.ScriptEditorReference_Line, this.line.ToString());
                }
                return this.info;
            }
            return String.Format(StringTable.ScriptEditorReference_Line, this.line.ToString());
        }

        public override int GetHashCode() {
            unchecked {
                return ((this.line * 397) ^ this.column) * 397 ^ this.length;
            }
        }
    }
}
