using System.ComponentModel;

namespace ConfigSuite.AttributeHelper;

/// <summary>
/// Category attribute type for use in the property grid.
/// </summary>
public class AttributeCategory : CategoryAttribute
{}
