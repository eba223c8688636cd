/*
 * Handles the OPC HDA view's events and its IView members. A close or a leaf selection in the
 * embedded OPC browser hides the browser and drops its browse session and server connection. A
 * server selection connects if needed and logs when the chosen item type is not implemented.
 * Clicks on list text boxes fill itemTextBoxes, which the browser's leaf selection later uses to
 * find the box to fill. The number-of-values check compares a requested count with the size of the
 * configured tag. Cloned items are re-linked into indexedItems.
 */
using Editors;
using WPFHelpers;
using OPCHDAClientEditor.Controls;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Kernel.Tag;
using ConfigSuite;
using ConfigSuite.Internationalization;
using Kernel.Messages;
using WPFHelpers.DataVirtualization;
using System.Collections.Generic;
using System.Windows.Threading;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using Kernel.Helpers;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Kernel.Helpers;
using Kernel;
using WPFHelpers.Controls;
using Application = System.Windows.Application;

namespace OPCHDAClientEditor
{
    /// <summary>
    /// Interaction logic for OPCHDAView.xaml
    /// </summary>
    public partial class OPCHDAView : 
        IView
    {
        #region IView
        /// <summary>
        /// Selecting the view needs no extra work here, so the body is empty.
        /// </summary>
        public void OnSelected()
        {
        }


        public Editors.IPropertyContainer getPropertyForDoc()
        {
            // The property container is built on the first call only, and every later call returns
            // that same cached instance.
            if (docProperties == null)
                docProperties = new OPCDAClientEditor.Objects.Properties.OPCHDADocProperty((OPCHDADocument)Document);
            return docProperties;
        }

        /// <summary>
        /// Handlers added to or removed from this event are ignored, so subscribing has no effect.
        /// </summary>
        public event MouseButtonEventHandler Selected
        {
            add { }
            remove { }
        }
        #endregion IView

        #region Private Handlers
        /// <summary>
        /// OPCBrowser close button click
        /// </summary>
        private void OPCBrowserCloseButton_Click(object sender, RoutedEventArgs e)
        {
            // The click is marked handled so it does not bubble to parent elements.
            e.Handled = true;
            // The host is hidden only when the sender is a WindowsFormsHost, but the browse
            // session and connection are released in every case.
            if (sender is WindowsFormsHost)
                ((WindowsFormsHost)sender).Visibility = Visibility.Collapsed;
            dllHelper.DisposeBrowse();
            dllHelper.Disconnect();
        }

        /// <summary>
        /// OPC Browser node selected
        /// </summary>
        private void OnTreeNodeSelected(object sender, TreeViewEventArgs e)
        {
            // Only a leaf node, one with no child nodes, is accepted; choosing a branch leaves the
            // browser open.
            if (((System.Windows.Forms.TreeView)sender).SelectedNode.FirstNode != null)
                return; //it must be a leaf

            AutoCompleteFocusHandler focusHandler = new AutoCompleteFocusHandler();
            // The box is looked up in itemTextBoxes, which OPCHDAList_Click fills; if no box is
            // registered for the selected item, the dictionary indexer throws.
            OPCHDAItemWrapper selectedItem = ((DataWrapper<OPCHDAItemWrapper>)OPCHDAList.SelectedItem).Data;
            focusHandler.AutoCompleteBox = itemTextBoxes[selectedItem];
            focusHandler.AutoCompleteBox.Valor = ((System.Windows.Forms.TreeView)sender).SelectedNode.Tag.ToString();

            //hide OPCBrowse
            itemHosts[((DataWrapper<OPCHDAItemWrapper>)OPCHDAList.SelectedItem).Data].Visibility = Visibility.Collapsed;
            dllHelper.DisposeBrowse();
            dllHelper.Disconnect();

            // Focus and caret placement are queued on the dispatcher, so they run after this
            // handler returns and the browser host has collapsed.
            Dispatcher.BeginInvoke(DispatcherPriority.Normal, new System.Action(focusHandler.FocusAndPlaceCaret));
        }

        /// <summary>
        /// EditableListBox item type selection: connects to the server and checks the selected item type
        /// </summary>
        private void OnServerSelectionChanged( object sender, SelectionChangedEventArgs e )
        {
            System.Windows.Controls.ComboBox cb = (System.Windows.Controls.ComboBox)sender;
            // An open connection is reused; otherwise Connect counts as successful only when it
            // returns a null or empty string.
            bool isConnected = dllHelper.IsConnected();

            if (!isConnected)
            {
                // try to connect 
                isConnected = string.IsNullOrEmpty(dllHelper.Connect(wrapper.RemotePC, wrapper.Server));
            }

            if (!isConnected)
            {
                // When the connection fails the handler returns without logging anything.
                return;
            }

            // A supported item type needs no further action; only an unsupported one reaches the
            // error log below.
            if (dllHelper.CheckItemTypeImplemented(cb.SelectedValue))
            {
                return;
            }

            // report error to log
            Logger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, new MessageData(StringTable.OPCHDAEditor_ItemTypeNotImplemented, Document.FullNameDocument));
        }


        private void OPCHDAList_Click(object sender, RoutedEventArgs e)
        {
            // When the wrapper's Action no longer matches currentFilter, the cached boxes belong
            // to the old filter, so the cache is cleared.
            if (currentFilter != wrapper.Action.ToString() && OPCHDAList.SelectedItem != null)
            {
                currentFilter = wrapper.Action.ToString();
                itemTextBoxes.Clear();
            }

            e.Handled = true;

            // The first click for a selected item links the clicked box to that item.
            if (OPCHDAList.SelectedItem != null && !itemTextBoxes.ContainsKey(((DataWrapper<OPCHDAItemWrapper>)OPCHDAList.SelectedItem).Data))
            {
                itemTextBoxes.Add(((DataWrapper<OPCHDAItemWrapper>)OPCHDAList.SelectedItem).Data, sender as PhiTextBox);
                return;
            }

            if (OPCHDAList.SelectedItem == null)
                return;

            // Otherwise the clicked box goes to the first unregistered item whose ItemHda equals
            // the box's text, and the scan stops there.
            foreach (DataWrapper<OPCHDAItemWrapper> item in OPCHDAList.Items)
            {
                if (!itemTextBoxes.ContainsKey(item.Data))
                {
                    if (item.Data.ItemHda == (sender as PhiTextBox).Valor)
                    {
                        itemTextBoxes.Add(item.Data, sender as PhiTextBox);
                        return;
                    }
                    continue;
                }
                else
                    continue;                
            }
        }

        /// <summary>
        ///  Validates the number of values against the size of the configured tag
        /// </summary> 
        private static bool ValidateNumberOfValues(object sender, int? numvalues, ref string result, object o)
        {
            // A leading "@" marks a dynamic tag and is removed before parsing.
            string dynamicTagPrefix = "@";

            string tag = (string)o;

            if (tag.StartsWith(dynamicTagPrefix))
            {
                tag = tag.Substring(1);
            }

            int ValueIndex = -1; // default NOT indexed

            // The tag counts as indexed only when its last '[' comes after its last '.'. For
            // example, "Vec[3]" splits into "Vec", "3" and "", so the element at position 1 gives
            // ValueIndex 3 and the tag becomes "Vec".
            if (tag.Contains("[") && (tag.LastIndexOf('[') > tag.LastIndexOf('.'))) //Check if TAG is indexed
            {
                int index = tag.Split(new char[] { '[', ']' }).Length - 2;

                if (index >= 0)
                    int.TryParse(tag.Split(new char[] { '[', ']' })[index], out ValueIndex);

                tag = tag.Remove(tag.LastIndexOf('[')); //split the Index               
            }

            // The enumerator gets the "@" prefix back, while the later lookup by full name uses
            // the tag without it.
            GeneralTagEnumerator tenum = new GeneralTagEnumerator("@" + tag, null);

            TagManager manager = null;

            if (tenum.MoveNext())
            {
                manager = TagManager.GetManagerFromTagName(tenum.Current.MainTag);
                // If no manager is found and the count is below 1, the check fails at once. A null
                // count does not satisfy "< 1", so it passes this test.
                if (manager == null)
                    if (numvalues < 1)
                    {
                        result = StringTable.Communication_NumberOfValuesError;
                        tenum.Dispose();
                        tenum = null;

                        return false;
                    }
            }

            tenum.Dispose();
            tenum = null;

            // With no manager there is no tag size to check the count against, so it is accepted.
            if (manager == null)
                return true;

            object t = manager.GetTagByFullName(tag);

            int size = 0;
            Vector1Dim arrayT = null;

            // A scalar tag has size 1 and a Vector1Dim takes its size from Size1. Any other
            // result, including null, is rejected without setting result.
            if (t is ITag)
            {
                size = 1;
            }
            else if (t is Vector1Dim)
            {
                arrayT = t as Vector1Dim;
                if (arrayT is DynamicVector) // dynamic vectors don't have defined size so no need to validate
                    return true;
                size = arrayT.Size1.ValueInt;
            }
            else
            {
                return false;
            }

            // The index is an offset into the vector. For example, with index 3 in a vector of
            // size 10, a count of 5 passes (3 + 5 = 8) but a count of 8 fails (3 + 8 = 11). An
            // index of 0 or -1 gives offset 0, and a null or non-positive count always fails.
            int numvaluesToUse = ValueIndex > 0 ? ValueIndex : 0;
            bool tagValid = numvalues > 0 && numvaluesToUse + numvalues <= size;

            if (!tagValid)
                result = StringTable.Communication_NumberOfValuesError;

            return tagValid;
        }

        /// <summary>
        /// EditableListBox NumValues PhiTextBox Loaded
        /// </summary>
        private void OnItemEditing(object sender, RoutedEventArgs e)
        {
            // The validation object is fetched from resources on every Loaded event. It is then
            // given the selected item's tag and this check.
            hdaValidation = base.FindResource("hdaValidation") as HDANumberOfValuesValidation;

            if (OPCHDAList.SelectedItem == null)
                return;

            hdaValidation.TagName = ((DataWrapper<OPCHDAItemWrapper>)OPCHDAList.SelectedItem).Data.Tag;
            hdaValidation.AcceptNumberOfValuesEvent += new HDANumberOfValuesValidation.AcceptNumberOfValuesHandler(ValidateNumberOfValues);

            PhiTextBox NumValuesBox = sender as PhiTextBox;
            // The box starts out showing the item's current NumValues.
            NumValuesBox.Valor = ((DataWrapper<OPCHDAItemWrapper>)OPCHDAList.SelectedItem).Data.NumValues.ToString();
        }

        private void ApplyNumberOfValues(object sender)
        {
            // A value reaches the selected item only after the validation has accepted it.
            if (!hdaValidation.AcceptValue)
                return;
            ((DataWrapper<OPCHDAItemWrapper>)OPCHDAList.SelectedItem).Data.NumValues = (int)hdaValidation.Value;
        }

        /// <summary>
        ///  Hadle NumValues PhiTextBox validation error
        /// </summary>
        private void OnValidationError(object sender, ValidationErrorEventArgs e)
        {
            PhiTextBox box = (sender as PhiTextBox);
            object target = box.Valor;

            int n = 0;

            if (target != null)
            {
                // Non-integer text gets the invalid-integer tooltip, while an integer that failed
                // the range check or a null value gets the number-of-values tooltip.
                if (!int.TryParse(target.ToString(), out n))
                {
                    box.ToolTip = String.Format(StringTable.IntegerValidationRules_InvalidInteger, "NumberOfValues");
                }
                else
                {
                    box.ToolTip = StringTable.Communication_NumberOfValuesError;
                }
            }
            else
            {
                box.ToolTip = StringTable.Communication_NumberOfValuesError;
            }

            e.Handled = true;
        }

        /// <summary>
        ///  Rearrange after clone, drag or drag & drop
        /// </summary>
        private void OnHdaItemCloned(OPCHDAItemWrapper That, object obj)
        {
            // Both the clone and the source object are required.
            if (That == null)
                throw new ArgumentException();

            if (obj == null)
                throw new ArgumentException();

            // The source's position in ItemsToSave is matched against the Index of entries in
            // indexedItems. The clone then takes that entry's list position as its Index and
            // replaces the entry's Wrapper.
            int index = ItemsToSave.IndexOf(obj);

            if (index >= 0)
            {
                int originalIndex = indexedItems.FindIndex(originalItem => originalItem.Index == index);

                if (originalIndex >= 0)
                {
                    if (indexedItems[originalIndex] != null)
                    { 
                        That.Index = originalIndex;
                        indexedItems[originalIndex].Wrapper = That;
                    }
                }
            }

            // The handler unsubscribes itself, so each clone is processed only once.
            That.OnCloneHDAItem -= OnHdaItemCloned;
        }

        #endregion Private Handlers
    }
}
