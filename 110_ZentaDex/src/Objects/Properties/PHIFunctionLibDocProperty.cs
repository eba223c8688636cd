/*
 * Declares a document property type that adds only a display-name key to GenericDocProperty.
 */
using AvalonDock;
using ConfigSuite.AttributeHelper;
using Editors;

namespace ZentaDex.Objects.Properties;

[AttributeDisplayName("DisplayName_PHIFunctionLibDocument")]
public class PHIFunctionLibDocProperty : GenericDocProperty
{
	/// <summary>
	/// Passes the document to the base constructor unchanged and keeps no state of its own.
	/// </summary>
	public PHIFunctionLibDocProperty(ZentaDexDocument doc)
		: base(doc)
	{
	}
}
