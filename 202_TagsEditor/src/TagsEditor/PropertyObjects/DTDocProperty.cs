/*
 * Defines property-panel objects: a named wrapper that passes a tag document to
 * GenericDocProperty, and a container whose hidden Text property reports changes through
 * SetChanged.
 */
using System;
using System.Windows;
using AvalonDock;
using Editors;
using ConfigSuite.AttributeHelper;
using TagsEditor.Controls;
using WPFHelpers;

namespace TagsEditor.PropertyObjects
{
    [AttributeDisplayName("DisplayName_DTDocument")]
    public class DTDocProperty : GenericDocProperty
    {
        public DTDocProperty(TDocument doc) : base(doc)
        {
        }
    }

    public class PropReadOnly : AbstractPropertyContainer
    {
       private string _text ;

       [HideProperty]
       public virtual string Text
        {
            get
            {
                return _text;
            }
            set
            {
                // While _text is null, every assignment, null included, stores the value and
                // raises a change. After that, only an unequal value does, so repeated null
                // assignments keep notifying.
                if (_text == null)
                {
                    _text = value;
                    SetChanged("Text");
                }
                else if (_text != null && !_text.Equals(value))
                {
                    _text = value;
                    SetChanged("Text");
                }
            }
		}
	}
}
