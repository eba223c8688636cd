using System.ComponentModel;

#pragma warning disable 1591

namespace ConfigSuite.AttributeHelper;

/// <summary>
/// Description attribute type for use in the property grid.
/// </summary>
public class AttributeDescription : DescriptionAttribute
{
}
