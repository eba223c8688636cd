/*
 * Builds per-object member lists for script autocompletion and sets how hosted Windows Forms
 * controls look in the view. InsertObjectToAutoComplete asks the document for the script object
 * matching a graphic object's item name and reflects over its interfaces, keeping only those in
 * ObjectsType. It filters and sorts the member names, stores them in
 * ConfigHelper.AutoCompleteObjectsFunctions under the item name, and recurses into group children.
 * scroll_SizeChanged sends each GNetControl to NetControlWrapperHelper, which shows the live
 * control at runtime and a bordered caption with a snapshot image in design mode.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Media;
using Graphics.Objects;
using System.Windows;
using Editors;
using ConfigSuite.Configuration;
using Environment = ConfigSuite.Configuration.Environment;
using WPFHelpers;
using ConfigSuite.RuntimeConfiguration;
using Graphics.Objects.ScriptObjects;
using System.Reflection;
using Kernel.Helpers;
using Graphics.Mementos;
using System.ComponentModel;
using System.Text.Json;
using Graphics.Dialogs;
using Kernel;

namespace Graphics
{
    public partial class GView : Grid, IView, ISelectable, IDisposable, INotifyPropertyChanged
    {
        /// <summary>
        /// Returns early for null, for GViewElement, or for an item name already present, so the
        /// later Add never meets an existing key and each name is reflected at most once.
        /// </summary>
        private void InsertObjectToAutoComplete(IGraphicObject graphicObject)
        {
            List<string> MethodsAndProperties;
            if (graphicObject == null)
                return;
            if (graphicObject is GViewElement)
                return;
            if (ConfigHelper.AutoCompleteObjectsFunctions.ContainsKey(graphicObject.ItemName))
                return;

            MethodsAndProperties = new List<string>();
            // If no script object is found, the list holds only the type-specific additions below,
            // and an entry is still stored for the name.
            var oScriptObject = _document.getScriptGraphicObjectByName(graphicObject.ItemName);
            if (oScriptObject != null)
            {
                var interfaceTypes = oScriptObject.GetType().GetInterfaces();
                for (int i = 0; i < interfaceTypes.Length; i++)
                {
                    // Only interfaces listed in ObjectsType contribute members, so any other
                    // interface the class implements is ignored.
                    if (ObjectsType.Contains(interfaceTypes[i]))
                    {
                        var oMembers = interfaceTypes[i].GetMembers();
                        for (var j = 0; j < oMembers.Length; j++)
                        {
                            var oMember = oMembers[j];
                            // Property accessors show up as get_ and set_ methods; skipping them
                            // keeps just the property, which GetMembers also returns, so property
                            // Text yields "Text" once without get_Text or set_Text.
                            if (oMember.Name.StartsWith("set_"))
                                continue;
                            if (oMember.Name.StartsWith("get_"))
                                continue;
                            // A name that appears through overloads or through several interfaces
                            // is added only once.
                            if (MethodsAndProperties.Contains(oMember.Name))
                                continue;
                            if (oMember.Name.Equals("ChangeSeriesThickness"))
                                continue;
                            if (oMember.Name.Equals("Screen"))
                                continue;
                            // Browser, dashboard and video player objects also have these four
                            // permission members hidden.
                            if (graphicObject is GBrowserCtrl || graphicObject is GDashboard || graphicObject is GVideoPlayer)
                            {
                                if (oMember.Name.Equals("GetCanDoAction"))
                                    continue;
                                if (oMember.Name.Equals("SetCanDoAction"))
                                    continue;
                                if (oMember.Name.Equals("GetCanESign"))
                                    continue;
                                if (oMember.Name.Equals("SetCanESign"))
                                    continue;
                            }
                            MethodsAndProperties.Add(oMember.Name);
                            continue;
                        }
                    }

                }
            }

            // Adjusts the list by concrete type after reflection: group screens always offer
            // SetScreen and ClearScreen, and the other listed types lose specific members; only
            // the first matching case runs.
            switch (graphicObject)
            {
                case GGroupScreen:
                    if (!MethodsAndProperties.Contains("SetScreen"))
                        MethodsAndProperties.Add("SetScreen");

                    if (!MethodsAndProperties.Contains("ClearScreen"))
                        MethodsAndProperties.Add("ClearScreen");
                    break;
                case GUserObject:
                    if (MethodsAndProperties.Contains("Children"))
                        MethodsAndProperties.Remove("Children");
                    break;
                case MultiTagViewer:
                    if (MethodsAndProperties.Contains("Add"))
                        MethodsAndProperties.Remove("Add");

                    if (MethodsAndProperties.Contains("Remove"))
                        MethodsAndProperties.Remove("Remove");
                    break;
                case GAlarm:
                    if (MethodsAndProperties.Contains("AddFilter"))
                        MethodsAndProperties.Remove("AddFilter");

                    if (MethodsAndProperties.Contains("RemoveFilter"))
                        MethodsAndProperties.Remove("RemoveFilter");
                    break;
            }

            // Dispose is removed whatever the object type.
            if (MethodsAndProperties.Contains("Dispose"))
                MethodsAndProperties.Remove("Dispose");

            // The list is sorted with the default string comparer before being stored, so
            // completions appear in sorted order.
            MethodsAndProperties.Sort();

            ConfigHelper.AutoCompleteObjectsFunctions.Add(graphicObject.ItemName, MethodsAndProperties);

            // Each child of a grouping gets its own entry by recursion; a child whose name is
            // already stored is skipped, and so are its own children.
            if (graphicObject is GGrouping)
            {
                if (((GGrouping)graphicObject).Children != null)
                {
                    foreach (var oGraphicObject in ((GGrouping)graphicObject).Children)
                    {
                        InsertObjectToAutoComplete(oGraphicObject);
                    }

                }
            }
        }
        /// <summary>
        /// Finds the item for obj through the first entry of m_oGraphicObjects and copies
        /// obj.Name.Text into its Name; nothing happens if the collection is empty, obj is null or
        /// no item is found.
        /// </summary>
        public void UpdateGraphicItemName(IGraphicObject obj)
        {
            if (m_oGraphicObjects.Count <= 0)
                return;
            if (obj == null)
                return;
            var oItem = m_oGraphicObjects[0].FindItem(obj);
            if (oItem != null)
            {
                oItem.Name = obj.Name.Text;
            }

        }
        public void NetControlWrapperHelper(GNetControl netControl)
        {
            if (netControl == null)
                return;
            NetControlWrapper oNetControlWrapper = netControl.ContentControlComponent as NetControlWrapper;
            if (oNetControlWrapper == null)
                return;
            // At runtime the hosted control itself is shown, with no border and with the caption
            // and snapshot hidden.
            if (ConfigSuite.RuntimeConfiguration.Program.IsRuntime)
            {
                oNetControlWrapper.wfHost.Visibility = System.Windows.Visibility.Visible;
                oNetControlWrapper.oBorder.BorderThickness = new Thickness(0);
                oNetControlWrapper.oTextBlock.Visibility = Visibility.Hidden;
                oNetControlWrapper.Image.Visibility = Visibility.Hidden;
            }
            else
            {
                // In design mode the host is hidden, and a 2-unit border is drawn around a
                // two-line caption of the object name and the hosted Forms control's type name.
                oNetControlWrapper.wfHost.Visibility = System.Windows.Visibility.Hidden;
                oNetControlWrapper.oBorder.BorderThickness = new Thickness(2);
                oNetControlWrapper.oTextBlock.Visibility = Visibility.Visible;

                oNetControlWrapper.oTextBlock.Text = string.Format("{0}\r\n{1}", netControl.Name.Text, ((NetControlWrapper)(netControl.ContentControlComponent)).FormsControl.GetType().ToString());
                oNetControlWrapper.Image.Visibility = Visibility.Visible;
                // Once a snapshot exists it is only resized to the control's size and not captured
                // again; the capture path sets Stretch.Fill but leaves Width and Height unset.
                if (oNetControlWrapper.Image.Source != null)
                {
                    oNetControlWrapper.Image.Width = netControl.Size._Width;
                    oNetControlWrapper.Image.Height = netControl.Size._Height;
                    return;
                }
                oNetControlWrapper.Image.Source = WPFHelpers.WPFHelper.GetScreen(((NetControlWrapper)(netControl.ContentControlComponent)).wfHost.Child);
                oNetControlWrapper.Image.Stretch = Stretch.Fill;
            }
        }
        /// <summary>
        /// Reapplies NetControlWrapperHelper to every GNetControl in the document whenever this
        /// area changes size, so design-mode snapshots follow the new layout; other item types are
        /// ignored.
        /// </summary>
        private void scroll_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (_document == null)
                return;
            foreach (var obj in _document.Items)
            {
                switch (obj)
                {
                    case GNetControl:
                        NetControlWrapperHelper(obj as GNetControl);
                        break;
                }
            }
        }
        /// <summary>
        /// Passes the flag straight to the undo/redo history, which decides whether temporary
        /// mementos may be cleaned.
        /// </summary>
        private void GViewSelectedItems_CanCleanTempMemento(bool canClean)
        {
            m_oUndoRedoHistory.CanCleanTempMemento = canClean;
        }
    }
}
