/*
 * Category attribute resolving its text from the string table, using the key itself when no entry
 * exists.
 */
using System.ComponentModel;

namespace ConfigSuite.AttributeHelper;

public class AttributeCategory : CategoryAttribute
{
    public AttributeCategory(string category) : base(category) { }

    protected override string GetLocalizedString(string value) => Internationalization.StringTable.ResourceManager.GetString(value) ?? value;
}
