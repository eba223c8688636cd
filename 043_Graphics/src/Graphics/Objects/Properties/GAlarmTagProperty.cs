/*
 * Holds one alarm tag's index, name, group flag and subscribe flag as a serializable value type.
 */
using System.Runtime.Serialization;

namespace Graphics.Objects.Properties
{
    /// <summary>
    /// The contract is named GAlarmProperty, not after the struct, so renaming the struct leaves
    /// serialized data unchanged.
    /// </summary>
    [DataContract(Namespace = nameof(Graphics) + "." + nameof(Graphics.Objects) + "." + nameof(Graphics.Objects.Properties),
        Name = "GAlarmProperty")]
    public struct GAlarmTagProperty
    {
        /// <summary>
        /// Member names come from nameof, so renaming a field also renames its serialized element.
        /// </summary>
        [DataMember(Name = nameof(Index))]
        public int Index;
        [DataMember(Name = nameof(Name))]
        public string Name;
        [DataMember(Name = nameof(IsGroupProperty))]
        public bool  IsGroupProperty;
        [DataMember(Name = nameof(Subscribe))]
        public bool Subscribe;
        

        /// <summary>
        /// IsGroupProperty defaults to false, Subscribe to true. Deserialization of a missing member leaves it false.
        /// </summary>
        public GAlarmTagProperty(int index, string name, bool isGroupProperty = false, bool subscribe = true)
        {
            this.Index = index;
            this.Name = name;
            this.IsGroupProperty = isGroupProperty;
            this.Subscribe = subscribe;
        }
    }
}
