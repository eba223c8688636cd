/*
 * Display-name attribute whose text comes from the string table on each access, with the key as
 * fallback when absent.
 */
using System.ComponentModel;

#pragma warning disable 1591

namespace ConfigSuite.AttributeHelper;
 
public class AttributeDisplayName : DisplayNameAttribute
{
    public AttributeDisplayName(string displayName) : base(displayName) { }

    public override string DisplayName => Internationalization.StringTable.ResourceManager.GetString(DisplayNameValue) ?? DisplayNameValue;
}
