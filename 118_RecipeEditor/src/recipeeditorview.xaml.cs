/*
 * Binds the elements declared in the view's XAML markup to this class's fields and attaches their
 * event handlers as the WPF loader reports each connected element. Elements named once in the
 * markup come through the component connector, keyed by a connection id. The button inside a style
 * or template comes through the style connector instead.
 */
using Editors;
using Editors.Controls;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using WPFHelpers.Controls;

namespace RecipeEditor
{
    public partial class RecipeView : ScrollViewer, IView, ISelectable, IDisposable, INotifyPropertyChanged, IComponentConnector, IStyleConnector
    {
        #region Layout
        /// <summary>
        /// Called once per connected element with its id; each case casts the target to the control
        /// type expected for that id, so an element of another type would throw
        /// InvalidCastException.
        /// </summary>
        void IComponentConnector.Connect(int connectionId, object target)
        {
            switch (connectionId)
            {
                case 1:
                    ptbPath = (PhiTextBox)target;
                    ptbPath.ValorChangedEvent += new PhiTextBox.ValorChanged(ptbPath_ValorChanged);
                    break;
                case 2:
                    ((Button)target).Click += new RoutedEventHandler(PathButton_Click);
                    break;
                case 3:
                    m_oRelative = (CheckBox)target;
                    break;
                case 4:
                    cbType = (ComboBox)target;
                    break;
                case 5:
                    cBoxSaveMode = (ComboBox)target;
                    cBoxSaveMode.SelectionChanged += new SelectionChangedEventHandler(cBoxSaveMode_SelectionChanged);
                    break;
                case 6:
                    tpTriggerSave = (TagPicker)target;
                    break;
                case 7:
                    tpTriggerLoad = (TagPicker)target;
                    break;
                case 8:
                    dgTags = (DataGridFix)target;
                    break;
                case 10:
                    btRefresh = (Button)target;
                    btRefresh.Click += new RoutedEventHandler(btRefresh_Click);
                    break;
                case 11:
                    rtbSmartEditor = (RichTextBox)target;
                    // AddHandler is needed because ScrollChanged is a routed event raised by the
                    // scroll viewer inside the RichTextBox, not an event declared on RichTextBox
                    // itself.
                    rtbSmartEditor.AddHandler(ScrollViewer.ScrollChangedEvent, new ScrollChangedEventHandler(rtbSmartEditor_ScrollChanged));
                    rtbSmartEditor.LostFocus += new RoutedEventHandler(rtbSmartEditor_LostFocus);
                    rtbSmartEditor.PreviewKeyDown += new KeyEventHandler(rtbSmartEditor_PreviewKeyDown);
                    rtbSmartEditor.MouseDoubleClick += new MouseButtonEventHandler(rtbSmartEditor_MouseDoubleClick);
                    break;
                case 12:
                    cmRichTextBox = (ContextMenu)target;
                    cmRichTextBox.Opened += new RoutedEventHandler(cmRichTextBox_Opened);
                    break;
                case 13:
                    ((MenuItem)target).Click += new RoutedEventHandler(ContextMenuCommand_Click);
                    break;
                case 14:
                // Ids 14 to 16 share one Click handler; the clicked item arrives as the event
                // sender.
                case 15:
                case 16:
                    ((MenuItem)target).Click += new RoutedEventHandler(ContextMenuItem_Click);
                    break;
                // Unknown ids fall through here, including 9, which only the style connector
                // handles.
                default:
                    break;
            }
        }

        /// <summary>
        /// Id 9 belongs to a button defined in a style or template, so this can run once for each
        /// instance created from it, giving every such button the same Click handler.
        /// </summary>
        void IStyleConnector.Connect(int connectionId, object target)
        {
            if (connectionId == 9)
                ((Button)target).Click += new RoutedEventHandler(RowButton_Click);
        }
        #endregion Layout
    }
}
