/*
 * Holds a data-contract filter that maps string keys to lists of strings, serialized under a fixed
 * contract name and namespace.
 */
using System.Runtime.Serialization;
using System.Collections.Generic;

namespace ServiceCommonTypes.Tags
{

    [DataContract(Name = "TagsFilter", Namespace = "ServiceCommonTypes.Tags")]
    public class TagsFilter
    {
        /// <summary>
        /// The constructor leaves this null, so callers must assign it.
        /// </summary>
        [DataMember(Name = "Filters")] public Dictionary<string, List<string>> Filters;

        public TagsFilter()
        {
            //Nothing to do in constructor
        }
    }
}
