/*
 * Data-contract types carry a reload flag plus an array of changed items, each holding an index, a
 * string value and an integer type code, so they can be serialized between client and server.
 */
using System.Runtime.Serialization;

namespace Kernel.AppClient.Helpers
{
    /// <summary>
    /// The explicit Name and Namespace fix the serialized contract, so renaming the class or its
    /// namespace does not change it.
    /// </summary>
    [DataContract(Name = "ChangedItemWithType", Namespace = "Kernel.AppClient.Helpers")]
    public class ChangedItemWithType
	{
        [DataMember(Name = "Index")]
		public int Index;

        [DataMember(Name = "Value")]
        public string Value;

        [DataMember(Name = "Type")]
        public int Type;
    }

    [DataContract(Name = "StateInfoWithType", Namespace = "Kernel.AppClient.Helpers")]
    public class StateInfoWithType
    {
        private bool _needsReload;
        private ChangedItemWithType[] _tagsData;

        /// <summary>
        /// Serialization goes through these properties, not the private backing fields, which carry
        /// no DataMember attribute.
        /// </summary>
        [DataMember(Name = "NeedsReload")]
        public bool NeedsReload { get => _needsReload; set => _needsReload = value; }

        [DataMember(Name = "TagsData")]
        public ChangedItemWithType[] TagsData { get => _tagsData; set => _tagsData = value; }
    }
}
