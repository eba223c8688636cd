/*
 * PropertyGrid tooltip attribute that resolves its key once, in the constructor, through the
 * string table; a missing entry leaves Tooltip null rather than the key.
 */
#pragma warning disable 1591

namespace ConfigSuite.AttributeHelper;

/// <summary>
/// Tooltip for PropertyGrid
/// </summary>
public class AttributeTooltip : System.Attribute
{
    // member fields 
    private string m_description = null;
    
    public AttributeTooltip(string description)
    {
        m_description = (string)Internationalization.StringTable.ResourceManager.GetObject(description);
    }
    
    public string Tooltip { get { return m_description; } }
}
