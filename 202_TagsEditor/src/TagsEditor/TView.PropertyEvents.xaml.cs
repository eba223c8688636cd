/*
 * Handles property-change notifications from tag property objects and alarm-history settings in
 * the tags editor view. TPropertyChanged pushes a memento for dynamic communication changes,
 * switches to the alarms view when alarm settings are requested, and marks the document dirty for
 * most other edits. The alarm-history handlers push a memento before SaveType or ConnectionItem
 * change, then write the new values into the loaded alarm document. A TagsSettings change returns
 * to the tags view, and FocusSelectedTag moves the tag list to the tag selected among the alarms.
 */
using System;
using Editors;
using System.Linq;
using System.ComponentModel;
using System.Windows.Controls;
using WPFHelpers.DataVirtualization;
using TagsEditor.Controls.TagsList;
using TagsEditor.PropertyObjects;
using AlarmsEditor;

namespace TagsEditor
{
    /// <summary>
    /// Контейнер графического представления данных модуля
    /// </summary>
    public partial class TView : Grid, IView, ISelectable
    {
        #region Events
        /// <summary>
        /// Переопределяем поведение по событию изменения данных объекта TAG
        /// </summary>
        /// <param name="sender">Объект</param>
        /// <param name="args">Аргумент</param>
        public void TPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            // Only a one-dimensional tag array is handled for CommDynamic; the memento gets the
            // selected list index, or -1 when nothing is selected, with the array's dynamic URI
            // tag.
            if (args.PropertyName == "CommDynamic" && sender is TPropertyTagArray1Dim t1Arr)
            {
                var index = TagList.SelectedItem == null
                    ? -1
                    : TagList.SelectedItem.Index;

                PushCommDynamicMemento(index, t1Arr.DynURI.Tag);
            }
            else if (args.PropertyName == "AlarmsSettings")
            {
                // The settings name is resolved in order: a plain tag's name, then the container's
                // selected member if it is a tag, then the array's or manager's own settings name;
                // it stays null if none match.
                string str = null;
                if (sender is TPropertyTag tag)
                    str = tag.TagName.Text;
                else if (sender is ITPropertyWithMembers parentObj)
                {
                    var member = parentObj.SelectedMember as TPropertyTag;
                    str = member?.TagName.Text;
                }

                if (str == null)
                {
                    if (sender is TPropertyTagArray1Dim dim1)
                        str = dim1.GetAlarmsSettingsName();
                    else if (sender is TPropertyTagArray2Dim t2Arr)
                        str = t2Arr.GetAlarmsSettingsName();
                    else if (sender is TPropertyTagArray3Dim t3Arr)
                        str = t3Arr.GetAlarmsSettingsName();
                    else if (sender is TPropertyTagManager inMan)
                        str = inMan.GetAlarmsSettingsName();
                }

                isSelectionChanging = false;
                ShowView(false);
                // The name passed here may be null when the sender matched none of the handled
                // types.
                AlarmView.SelectItem(str);
            }

            // These three names never dirty the document; every other property change, CommDynamic
            // included, does.
            var propertyName = args.PropertyName;
            if (propertyName == "SelectedMember" ||
                propertyName == "AlarmsSettings" ||
                propertyName == "Name")
                return;

            Document.IsDirty = true;
        }

        /// <summary>
        /// Событие перед сменой режима алармов
        /// </summary>
        /// <param name="sender">Объект</param>
        /// <param name="args">Аргументы</param>
        public void AlarmsHistoryPropertyChanging(object sender, PropertyChangingEventArgs args)
        {
            if (args.PropertyName == "SaveType" ||
                args.PropertyName == "ConnectionItem")
            {
                // The memento is taken before the change, so it holds the alarm document's current
                // type and connection; if the document cannot be loaded nothing is recorded.
                var doc = LoadAlarmDocument();
                if (doc != null)
                    PushTagDelegateMemento(doc.AlarmType, doc.DatabaseConnection);
            }
        }

        /// <summary>
        /// Событие после смены режима алармов
        /// </summary>
        /// <param name="sender">Объект</param>
        /// <param name="args">Аргументы</param>
        public void AlarmsHistoryPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            var histSettings = sender as TPropertyAlarmHistory;
            if (histSettings == null) return;

            // Like the changing handler, this one leaves the document untouched when it cannot be
            // loaded.
            var doc = LoadAlarmDocument();
            if (args.PropertyName == "SaveType")
            {
                if (doc == null) return;
                // The combo box's selected index is stored directly as the alarm type.
                doc.AlarmType = histSettings.SaveType.SelectedIndex;
                Document.IsDirty = true;
            }
            else if (args.PropertyName == "ConnectionItem")
            {
                // A negative SelectedIndex or a null option leaves the connection and the dirty
                // flag unchanged; otherwise the option's ToString text is stored.
                if (doc != null && histSettings.ConnectionItem.SelectedIndex >= 0)
                {
                    var connection = histSettings.ConnectionItem.Options[histSettings.ConnectionItem.SelectedIndex];
                    if (connection != null)
                    {
                        doc.DatabaseConnection = connection.ToString();
                        Document.IsDirty = true;
                    }
                }
            }
            else if (args.PropertyName == "TagsSettings")
            {
                // alarmsDirty is cleared before switching back to the tags view and focusing the
                // matching tag.
                alarmsDirty = false;
                ShowView(true);
                FocusSelectedTag();
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Переводит фокус на тег, выбранный в списке алармов
        /// </summary>
        private void FocusSelectedTag()
        {
            // Each early exit only focuses the list: no virtualizing collection, no alarm
            // selection, no tag with that name, or a wrapper absent from the list's items.
            var virtualizingCollection = TagList.GetVirtualizingCollection();
            if (virtualizingCollection is null)
            {
                TagList.Focus();
                return;
            }

            if (AlarmView.SelectedItem is null)
            {
                TagList.Focus();
                return;
            }

            DataWrapper<TagWrapper> item;
            var name = AlarmView.SelectedItem.TagName;
            // Names are compared exactly; if several tags share the name, the first one wins.
            item = virtualizingCollection.FirstOrDefault(d => d.Data.Name == name);

            if (item is null)
            {
                TagList.Focus();
                return;
            }

            if (TagList.Items.IndexOf(item) < 0)
            {
                TagList.Focus();
                return;
            }

            // isDirty stays true across the focus, property selection and scroll, and is reset
            // before the final Focus call.
            isDirty = true;

            TagList.SetFocusTagName(TagList.Items.IndexOf(item), false);

            SelectPropertyForTag(item.Data, true);

            TagList.ScrollIntoView(item);

            isDirty = false;

            TagList.Focus();
        }
        #endregion
    }
}
