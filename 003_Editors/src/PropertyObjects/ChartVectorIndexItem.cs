/*
 * Holds six values describing one indexed item: a tag index and name, an ITagProperty, a
 * SerieNumber, an index and an index type. Each is readable and writable through a property that
 * does no checks.
 */
using Kernel.Tag;

namespace Editors.PropertyObjects;

public class ChartVectorIndexItem
{
    private string _tagIndex;
    private string _tagName;
    private ITagProperty _propToSubscribe;
    private string _indexType;
    private int _serieNumber;
    private int _index;

    /// <summary>
    /// Each argument is stored as given, with no null or range checks. indexType comes last in the
    /// argument list, after the two integers.
    /// </summary>
    public ChartVectorIndexItem(string tagIndex, string tagName, ITagProperty propToSubscribe, int serieNumber, int index, string indexType)
    {
        _tagName = tagName;
        _tagIndex = tagIndex;
        _indexType = indexType;
        _propToSubscribe = propToSubscribe;
        _serieNumber = serieNumber;
        _index = index;
    }


    public string TagIndex { get => _tagIndex; set => _tagIndex = value; }
    public string TagName { get => _tagName; set => _tagName = value; }
    public ITagProperty PropToSubscribe { get => _propToSubscribe; set => _propToSubscribe = value; }
    public int SerieNumber { get => _serieNumber; set => _serieNumber = value; }
    public int Index { get => _index; set => _index = value; }
    public string IndexType { get => _indexType; set => _indexType = value; }
}
