/*
 * Describes one program variable: its name, its type name and the index of that type in a list of
 * allowed type names. It is serialized as a data contract, and every setter raises
 * PropertyChanged. The TypeIndex setter keeps Type in step, but setting Type does not update
 * TypeIndex. The types list is not serialized, so the Types getter and IsBasicType rebuild it
 * whenever it is null.
 */
namespace Kernel.RuleBasedSystem
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Runtime.Serialization;

    /// <summary>
    /// Zawiera informacje o zmiennej w programie.
    /// </summary>
    [DataContract(Name = "ColumnInfo", Namespace = "RuleBasedSystemEditor.Properties")]
    public class ColumnInfo : INotifyPropertyChanged
    {
        /// <summary>
        /// Nazwa zmiennej
        /// </summary>
        [DataMember(Name = "Name")]
        private string name;
        /// <summary>
        /// Typ zmiennej
        /// </summary>
        [DataMember(Name = "Type")]
        private string type;
        /// <summary>
        /// Serialized alongside Type, so the two can disagree if Type was assigned directly.
        /// </summary>
        [DataMember(Name = "TypeIndex")]
        private int typeIndex;
        /// <summary>
        /// Not a data member, so a deserialized instance may have this null until the Types getter
        /// or IsBasicType runs.
        /// </summary>
        private List<string> types;
        /// <summary>
        /// Tworzy instancje definiuj1ca zmienn1 w programie
        /// </summary>
        /// <param name="name">Nazwa zmiennej</param>
        /// <param name="type">Typ zmiennej</param>
        public ColumnInfo(string name, string type)
        {
            this.Types = new List<string> { "int", "string", "float", "bool", "DateTime" };
            this.Name = name;
            this.Type = type;
            // IndexOf is exact and case-sensitive: "bool" gives 3, while "Bool" or an unknown name
            // gives -1. The TypeIndex setter then stores -1 and leaves Type as just assigned.
            this.TypeIndex = this.Types.IndexOf(type);
        }

        /// <summary>
        /// Nazwa zmiennej
        /// </summary>
        public string Name
        {
            get
            {
                return this.name;
            }
            set
            {
                this.name = value;
                this.SetChanged("Name");
            }
        }

        /// <summary>
        /// Typ zmiennej
        /// </summary>
        public string Type
        {
            get
            {
                return this.type;
            }

            set
            {
                this.type = value;
                this.SetChanged("Type");
            }
        }

        /// <summary>
        /// Typ zmiennej
        /// </summary>
        public int TypeIndex
        {
            get
            {
                return this.typeIndex;
            }

            set
            {
                // An out-of-range index, such as -1 or 5 with the default list, is still stored,
                // but Type is left unchanged.
                if (value >= 0 && this.Types.Count > value)
                {
                    // Raises "Type" before the "TypeIndex" notification below. The Types getter in
                    // the condition has already ensured that types is not null.
                    this.Type = this.types[value];
                }

                this.typeIndex = value;
                this.SetChanged("TypeIndex");
            }
        }

        /// <summary>
        /// List types that is possible
        /// </summary>
        public List<string> Types
        {
            get
            {
                if (this.types == null)
                {
                    this.types = new List<string> { "int", "string", "float", "bool", "DateTime" };
                }

                return this.types;
            }
            set
            {
                this.types = value;
            }
        }

        /// <summary>
        /// Method to check if wrong type was selected.
        /// </summary>
        /// <returns>True if type is one of the basic types like int</returns>
        public bool IsBasicType()
        {
            if(this.types == null)
            {
                this.types = new List<string> { "int", "string", "float", "bool", "DateTime" };
            }

            if (string.IsNullOrEmpty(this.type))
            {
                return false;
            }

            // The match ignores case, unlike the constructor's IndexOf, so "INT" counts as basic
            // even though its TypeIndex is -1.
            return this.types.Contains(this.type, StringComparer.OrdinalIgnoreCase);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void SetChanged(string prop)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(prop));
            }
        }

        public void RegisterOnPropertyChanged(PropertyChangedEventHandler handler)
        {
            if (this.PropertyChanged == null)
            {
                this.PropertyChanged += handler;
                return;
            }
            // Drops every subscription whose method equals the handler's method, including ones on
            // other target objects, then adds the handler once. Repeated registration therefore
            // leaves a single subscription.
            this.UnregisterOnPropertyChanged(handler);
            this.PropertyChanged += handler;
        }

        public void UnregisterOnPropertyChanged(PropertyChangedEventHandler handler)
        {
            if (this.PropertyChanged == null) return;

            // The loop walks a snapshot of the invocation list, so removing handlers inside it
            // does not disturb the iteration.
            Delegate[] delegates = this.PropertyChanged.GetInvocationList();
            for (int d = 0; d < delegates.Length; d++)
            {
                Delegate delegate_method = delegates[d];
                if (delegate_method.Method == handler.Method)
                {
                    this.PropertyChanged -= (PropertyChangedEventHandler)delegate_method;
                }
            }
        }
    }
}
