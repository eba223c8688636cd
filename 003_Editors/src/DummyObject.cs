/*
 * A data-contract-serializable container type that adds no members to AbstractPropertyContainer.
 */
using System.Runtime.Serialization;
using System.ComponentModel;

namespace Editors;

[DataContract(Name = "DummyObject", Namespace = "Editors")]
[DisplayName("DisplayName_DummyObject")]
public class DummyObject : AbstractPropertyContainer
{
}
