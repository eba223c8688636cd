/*
 * Description attribute whose text is read from the string table on each access, falling back to
 * the raw key.
 */
using System.ComponentModel;

#pragma warning disable 1591

namespace ConfigSuite.AttributeHelper;

public class AttributeDescription : DescriptionAttribute
{
    public AttributeDescription(string description) : base(description) { }

    public override string Description => Internationalization.StringTable.ResourceManager.GetString(DescriptionValue) ?? DescriptionValue;
}
