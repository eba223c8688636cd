/*
 * Exposes a TDocument as a document property object that reports it is not a data type and can
 * raise an AlarmsSettings change notification on request.
 */
using Editors;
using System.ComponentModel;
using Kernel;
using ConfigSuite;
using AvalonDock;

namespace TagsEditor.PropertyObjects
{
    [AttributeHelper.AttributeDisplayName("DisplayName_TDocument")]
    public class TDocProperty : GenericDocProperty, ITagsSettings
    {
        public TDocProperty(TDocument doc):base(doc)
        {
           
        }
        
        [Browsable(false)]
        public bool IsDataType
        {
            get {
                return false;
            }
        }

        public void SelectAlarmsSettings()
        {
            // This changes no state and only raises the notification.
            SetChanged("AlarmsSettings");
        }

    }
}
