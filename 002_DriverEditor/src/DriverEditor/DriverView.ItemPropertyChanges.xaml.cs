/*
 * Tracks edits in the driver view and checks whether saving is allowed. When a driver item
 * property changes, OnItemPropertyChanged marks the document dirty unless a tag change fails
 * validation, calls PrepareNewItem and copies the property value into any password boxes mapped to
 * it. Before saving, CanSaveDocuments gathers every current and previous tag name of listed and
 * added items. It then finds the tag file each name was imported from, and blocks the save if that
 * file is open with unsaved changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Kernel.Helpers.Drivers;
using WPFHelpers.Collections;
using Editors;
using DriverEditor.Objects.Properties;
using System.Windows.Controls;
using Kernel.Helpers;
using ConfigSuite;
using ConfigSuite.Internationalization;
using WPFHelpers;
using System.ComponentModel;
using Kernel.Tag;
using System.Windows.Markup;
using Kernel;
using Memento;

namespace DriverEditor
{
    /// <summary>
    /// Interaction logic for DriverView.xaml
    /// </summary>
    public partial class DriverView : ScrollViewer, Editors.IView, ISelectable, IDisposable, ICommunicationView, INotifyPropertyChanged, IComponentConnector
    {
        /// <summary>
        /// Handlers are stored in the mouseButtonHandler field, so raising Selected goes through
        /// that delegate.
        /// </summary>
        public event MouseButtonEventHandler Selected
        {
            add
            {
                mouseButtonHandler += value;
            }
            remove
            {
                mouseButtonHandler -= value;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                propertyChanged += value;
            }
            remove
            {
                propertyChanged -= value;
            }
        }

        /// <summary>
        /// Returns false at the first name whose source tag file is open in container and dirty,
        /// after showing a notification naming that tag manager; otherwise returns true, including
        /// when there are no items.
        /// </summary>
        public bool CanSaveDocuments(IViewContainer container)
        {
            // Find the list of the open tags
            List<string> oOpenTags = new List<string>();
            // Both Tag and OldTag are collected, so a renamed item's former name is checked too;
            // the Contains checks keep each name once.
            foreach (IDriverItem oItem in this.Items)
            {
                if (oOpenTags.Contains(oItem.Tag) == false)
                {
                    oOpenTags.Add(oItem.Tag);
                }

                if (oOpenTags.Contains(oItem.OldTag) == false)
                {
                    oOpenTags.Add(oItem.OldTag);
                }
            }

            foreach (IDriverItem oItem in AddedItems)
            {
                if (oOpenTags.Contains(oItem.Tag) == false)
                {
                    oOpenTags.Add(oItem.Tag);
                }

                if (oOpenTags.Contains(oItem.OldTag) == false)
                {
                    oOpenTags.Add(oItem.OldTag);
                }
            }

            foreach (string strTagName in oOpenTags)
            {
                // Null or empty names are skipped because they cannot be looked up.
                if (string.IsNullOrEmpty(strTagName))
                {
                    continue;
                }

                // Find from which tags we have imported this tag           
                using (TagEnumerator oSources = new TagEnumerator("@" + strTagName, null))
                {
                    // Only the first source returned for the "@" query is checked, e.g. tag
                    // "Pump1" is looked up as "@Pump1".
                    if (oSources.MoveNext())
                    {
                        TagManager oManager = TagManager.GetManagerFromTagName(oSources.Current.MainTag);
                        // If no manager matches a main tag that starts with "@", the lookup is
                        // retried without it, e.g. "@Line" becomes "Line".
                        if (oManager == null && oSources.Current.MainTag.StartsWith("@"))
                        {
                            oManager = TagManager.GetManagerFromTagName(oSources.Current.MainTag.Substring(1));
                        }

                        if (oManager != null)
                        {
                            // The tag file path is the manager name plus ".tg" under the tags
                            // path, and only a view already open on it can hold unsaved changes.
                            IView oView = container.IsViewOpened(Paths.AppendTagsPath($"{oManager.Name}.tg"));
                            if (oView != null && oView.Document.IsDirty == true)
                            {
                                WPFHelpers.MockHelper.Mock.notification.Show(string.Format(StringTable.TagsGrid_TagsModifiedError, oManager.Name));
                                return false;
                            }
                        }
                    }
                }
            }

            return true;
        }

        public PHIObservableCollectionWpf<IDriverItem> Items
        {
            get
            {
                return driverItems;
            }
        }

        private void OnItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // TemplateItems changes are ignored entirely and never dirty the document.
            if (e.PropertyName == "TemplateItems")
            {
                return;
            }

            // While isLoading2 is set, changes neither dirty the document nor refresh anything.
            if (isLoading2 == true)
            {
                return;
            }

            bool bIsValid = true;
            // A Tag change dirties the document only when IsTagValid accepts the item; any other
            // property always does.
            if (e.PropertyName == "Tag")
            {
                if (sender is IDriverItem)
                {
                    bIsValid = IsTagValid(sender as IDriverItem);
                }
            }

            if (bIsValid == true)
            {
                m_oDocument.IsDirty = true;
            }

            // PrepareNewItem and the password sync still run even when the tag was rejected.
            PrepareNewItem(null);

            SyncPasswordBoxes(sender as DriverDocumentProperty);
        }

        private void OnItemPropertyChanging(object sender, PropertyChangingEventArgs e)
        {
            // Document properties go to OnValueChanged before their value changes; any other
            // sender triggers SyncSelectedCells instead.
            if (sender is DriverDocumentProperty)
            {
                OnValueChanged(sender as DriverDocumentProperty);
            }
            else
            {
                SyncSelectedCells();
            }

        }

        private void SyncPasswordBoxes(DriverDocumentProperty oProperty)
        {
            // A null here means the sender was not a DriverDocumentProperty, or no password boxes
            // have been mapped yet.
            if (oProperty == null || passwordBoxesByProperty == null)
            {
                return;
            }

            if (passwordBoxesByProperty.ContainsKey(oProperty) == false)
            {
                return;
            }

            foreach (PasswordBox oPasswordBox in passwordBoxesByProperty[oProperty])
            {
                // Writing only on a difference avoids resetting a box that already shows the
                // value.
                if (oPasswordBox.Password != oProperty.Value)
                {
                    oPasswordBox.Password = oProperty.Value;
                }
            }
        }
    }
}
