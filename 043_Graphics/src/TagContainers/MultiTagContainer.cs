/*
 * Holds a multi-tag's data source name and column count, both serialized under the MultiTag data
 * contract and exposed through read-only properties.
 */
using Kernel.Tag;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Windows;
using Editors;

namespace TagContainers
{
  [DataContract(Name = "MultiTag")]
  class MultiTagContainer : AbstractPropertyContainer
  {
    [DataMember(Name = "DataSource")]
    private string dataSource;

    public string DataSource { get { return dataSource; } }

    [DataMember(Name = "ColumnsCount")]
    private int columnsCount;

    public int DataColumsCount { get { return columnsCount; } }

    /// <summary>
    /// Not a data member, so it is left out of the serialized form.
    /// </summary>
    List<ITagProperty> tagProperties;

    public MultiTagContainer() : base()
    {
      dataSource = "";
      tagProperties = new List<ITagProperty>();
    }
  }
}
