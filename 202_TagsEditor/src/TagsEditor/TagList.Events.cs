/*
 * Records undo history for the tag editor whenever a property object reports an impending change.
 * The handler works out which list row the change belongs to, then picks a memento by property
 * name: alarm and communication properties get their own push methods, and every other property
 * goes to a generic push. It shares the `undoHistory` field and the `TagList` selection with the
 * rest of the partial `TView` class.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Kernel.Tag;
using Memento;
using TagsEditor.PropertyObjects;
using WPFHelpers;
using WPFHelpers.DataVirtualization;

namespace TagsEditor
{
    public partial class TView : Grid, Editors.IView, Editors.ISelectable, System.IDisposable
    {
        /// <summary>
        /// `listener` is the property object raising the event, and `UnwrapPropertyTag` turns it
        /// into the tag that the chosen memento describes.
        /// </summary>
        private void HandlePropertyChanging(object listener, PropertyChangingEventArgs e)
        {
            int i;

            // Nothing is recorded when there is no history, or while the history reports it is in
            // undo/redo, so replaying a value does not push a new memento.
            if (undoHistory is null || undoHistory.InUndoRedo)
            {
                return;
            }

            // Changes to `SelectedMember` never create a memento.
            if (e.PropertyName.Equals("SelectedMember"))
            {
                return;
            }

            ITag tag = UnwrapPropertyTag(listener);
            i = -1;

            // When this check passes, the row is found by name: for example, a property tag named
            // "Motor1.Speed" matches a selected item whose `AtomicName` is "Motor1". The first
            // match wins, and `i` stays -1 if nothing matches or the listener is not a
            // `TPropertyTag`.
            if (TagList.CompareSelectedItemsWithOne(false, true, false))
            {
                foreach (DataWrapper<Controls.TagsList.TagWrapper> item in TagList.SelectedItems)
                {
                    if (listener is TPropertyTag propertyTag
                        && propertyTag.TagName.Text.StartsWith(((ITypeString)item.Data.TagObject).AtomicName))
                    {
                        i = TagList.Items.IndexOf(item);
                        break;
                    }
                }
            }
            else
            {
                // Otherwise the row is the selected item's `Index`, or -1 when nothing is
                // selected.
                i = TagList.SelectedItem == null
                    ? -1
                    : TagList.SelectedItem.Index;
            }

            // Each alarm case pushes only when its alarm object does not exist yet or reports
            // `CanPush`. Every alarm push passes -1 as its last argument.
            switch (e.PropertyName)
            {
                case "WatchDog":
                    if (((ITagNumeric)tag).WatchDogAlarm is null || ((ITagNumeric)tag).WatchDogAlarm.CanPush)
                    {
                        PushTagWatchDogMemento(tag as ITagNumeric, i, -1);
                    }
                    break;

                // This case uses the listener's own `Tag` rather than the unwrapped `tag`, and
                // pushes nothing when the listener is not a `TPropertyTag`.
                case "CommUri":
                    if (listener is TPropertyTag prop_TTag)
                    {
                        PushCommMemento(i, prop_TTag.Tag);
                    }
                    break;

                // The tag comes from the `DynURI` of a one-dimensional array property object, and
                // nothing is pushed for any other listener type.
                case "CommDynamic":
                    if (listener is TPropertyTagArray1Dim prop_TArray)
                    {
                        PushCommDynamicMemento(i, prop_TArray.DynURI.Tag);
                    }
                    break;

                case "HiHi":
                    // Two cases: LimitAlarmHiHi is not created yet or it is ready to be pushed
                    if (((ITagNumeric)tag).LimitAlarmHiHi is null || ((ITagNumeric)tag).LimitAlarmHiHi.CanPush)
                    {
                        PushTagHiHiMemento(tag as ITagNumeric, i, -1);
                    }
                    break;

                case "Hi":
                    // Two cases: LimitAlarmHi is not created yet or it is ready to be pushed
                    if (((ITagNumeric)tag).LimitAlarmHi is null || ((ITagNumeric)tag).LimitAlarmHi.CanPush)
                    {
                        PushTagHiMemento(tag as ITagNumeric, i, -1);
                    }
                    break;

                case "Lo":
                    // Two cases: LimitAlarmLo is not created yet or it is ready to be pushed
                    if (((ITagNumeric)tag).LimitAlarmLo is null || ((ITagNumeric)tag).LimitAlarmLo.CanPush)
                    {
                        PushTagLoMemento(tag as ITagNumeric, i, -1);
                    }
                    break;

                case "LoLo":
                    // Two cases: LimitAlarmLoLo is not created yet or it is ready to be pushed
                    if (((ITagNumeric)tag).LimitAlarmLoLo is null || ((ITagNumeric)tag).LimitAlarmLoLo.CanPush)
                    {
                        PushTagLoLoMemento(tag as ITagNumeric, i, -1);
                    }
                    break;

                case "Deviation":
                    // Two cases: DeviationAlarm is not created yet or it is ready to be pushed
                    if (((ITagNumeric)tag).DeviationAlarm is null || ((ITagNumeric)tag).DeviationAlarm.CanPush)
                    {
                        PushTagDeviationMemento(tag as ITagNumeric, i, -1);
                    }
                    break;

                case "Freeze":
                    // Two cases: FreezeAlarm is not created yet or it is ready to be pushed
                    if (((ITagNumeric)tag).FreezeAlarm is null || ((ITagNumeric)tag).FreezeAlarm.CanPush)
                    {
                        PushTagFreezeMemento(tag as ITagNumeric, i, -1);
                    }
                    break;

                case "Enumeration":
                    // Unlike the other numeric alarm cases, this one uses an `as` cast with a null
                    // check, so a non-numeric or null tag pushes nothing.
                    ITagNumeric enumTag = tag as ITagNumeric;
                    if (enumTag is not null && (enumTag.EnumerationAlarm is null || enumTag.EnumerationAlarm.CanPush))
                    {
                        PushTagEnumerationMemento(enumTag, i, -1);
                    }
                    break;

                // The boolean alarm cases follow the same rule as the numeric ones, using
                // `ITagBool`.
                case "AlarmTrue":
                    if (((ITagBool)tag).BooleanAlarm is null || ((ITagBool)tag).BooleanAlarm.CanPush)
                    {
                        PushTagAlarmTrueMemento(tag as ITagBool, i, -1);
                    }
                    break;

                case "AlarmFalse":
                    if (((ITagBool)tag).BooleanAlarmFalse is null || ((ITagBool)tag).BooleanAlarmFalse.CanPush)
                    {
                        PushTagAlarmFalseMemento(tag as ITagBool, i, -1);
                    }
                    break;

                default:
                    // Every property name without its own case falls through to the generic push,
                    // which receives the name.
                    PushPropertyMementos(i, tag, e.PropertyName.ToString());
                    break;
            }
        }
    }
}
