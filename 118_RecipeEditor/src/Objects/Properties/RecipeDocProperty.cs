/*
 * Exposes a RecipeDocument as a document property by handing it to the GenericDocProperty base,
 * adding no members of its own.
 */
using AvalonDock;
using ConfigSuite.AttributeHelper;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Serialization;

namespace RecipeEditor.Objects.Properties
{
    [AttributeDisplayName("DisplayName_RecipeDocument")]
    public class RecipeDocProperty : GenericDocProperty
    {
        /// <summary>
        /// Accepting only RecipeDocument narrows which documents this property can wrap.
        /// </summary>
        public RecipeDocProperty(RecipeDocument doc)
            : base(doc)
        { }
    }
}
