/*
 * Binds a grid row's tag name to the communication setup of the tag it names.
 * UpdateItemCommunication resolves the name through a GeneralTagEnumerator and its owning
 * TagManager. Then, holding a lock on that manager, it takes one of three paths: it registers a
 * single tag through AddTagReference, copies the row's communication URI onto a dynamic vector, or
 * walks a tag group and registers the tags it contains. It shares the tagManagers, typeStrings,
 * UpdatedItems and errorItems collections with the rest of the grid. Exceptions raised during the
 * lookup are logged instead of being thrown.
 */
using System;
using System.Collections.Generic;
using ConfigSuite.Internationalization;
using Kernel.Helpers;
using Kernel.Messages;
using Kernel.Tag;

namespace Editors.Controls
{
    /// <summary>
    /// TagsGrid control
    /// </summary>
    public partial class TagsGrid : WPFHelpers.Controls.DataGridFix, IDisposable
    {
        /// <summary>
        /// Rows with no item or an empty tag name are ignored. The tagManagers dictionary is
        /// created lazily on the first real call.
        /// </summary>
        private void UpdateItemCommunication(TagsListItem item)
        {
            if (item == null)
                return;

            if (string.IsNullOrEmpty(item.Tag))
                return;

            if (tagManagers == null)
            {
                tagManagers = new Dictionary<string, TagManager>();
            }

            // The enumerator is given the name with an '@' prefix. Its MainTag can therefore still
            // carry that prefix, which is why the lookup below retries without it.
            GeneralTagEnumerator enumerator = new GeneralTagEnumerator("@" + item.Tag, null);
            if (enumerator.MoveNext())
            {
                TagManager manager = TagManager.GetManagerFromTagName(enumerator.Current.MainTag);

                char prefixChar = '@';
                string prefix = prefixChar.ToString();

                // Fallback for a prefixed main tag, for example "@Pump" becomes "Pump" before the
                // manager is looked up again.
                if (manager == null && enumerator.Current.MainTag.StartsWith(prefix))
                {
                    manager = TagManager.GetManagerFromTagName(enumerator.Current.MainTag.Substring(1));
                }

                try
                {
                    if (manager == null)
                        return;

                    // Lookups and changes to this manager's tags run under a lock on the manager
                    // instance. Any other code that locks the same manager waits until this update
                    // finishes.
                    lock (manager)
                    {
                        object found = enumerator.FindTag(enumerator.Current);
                        // A fixed-size vector named without an index is rewritten to point at its
                        // first element. Dynamic vectors are kept whole and handled further down.
                        if (!(found is DynamicVector))
                        {
                            AbstractVector vector = found as AbstractVector;
                            if (vector != null && !item.Tag.EndsWith("]"))
                            {
                                // The matching UpdatedItems entry is found before the rename,
                                // because it is matched on the old, unindexed name.
                                TagsListItem updatedItem = UpdatedItems.Find(updated => updated.Tag == item.Tag);
                                if (vector is Vector1Dim)
                                {
                                    // For example, a one-dimensional vector "Motor" becomes
                                    // "Motor[0]", and a two-dimensional one becomes "Motor[0, 0]".
                                    item.Tag = item.Tag + "[0]";
                                }
                                else if (vector is Vector2Dim)
                                {
                                    item.Tag = item.Tag + "[0, 0]";
                                }
                                else if (vector is Vector3Dim)
                                {
                                    item.Tag = item.Tag + "[0, 0, 0]";
                                }

                                // Keeps the UpdatedItems entry in step with the renamed row, so
                                // both refer to the same indexed name.
                                updatedItem.Tag = item.Tag;
                            }
                        }

                        ITag tag = manager.GetTag(item.Tag, false);
                        // A dummy result means the name did not resolve to a real tag. The lookup
                        // is retried once without a leading '@'.
                        if (TagManager.IsDummyTag(tag) && item.Tag.StartsWith(prefix))
                        {
                            tag = manager.GetTag(item.Tag.Substring(1), false);
                        }

                        if (!TagManager.IsDummyTag(tag))
                        {
                            // For an indexed element, the parent name is everything before the
                            // last '['. For example, "Motor[2]" gives "Motor".
                            if (item.Tag.EndsWith("]"))
                            {
                                string parentName = item.Tag.Substring(0, item.Tag.LastIndexOf("["));
                                GeneralTagEnumerator parentEnumerator = new GeneralTagEnumerator("@" + parentName, null);
                                if (parentEnumerator.MoveNext())
                                {
                                    ITypeString parent = parentEnumerator.FindTag(parentEnumerator.Current);
                                    if (parent is DynamicVector parentVector)
                                    {
                                        // When that parent is a dynamic vector, its vector-level
                                        // Comm string is cleared before the element tag gets its
                                        // own reference.
                                        parentVector.Comm = "";
                                    }
                                }

                                parentEnumerator.Dispose();
                            }

                            AddTagReference(item, tag, manager);
                        }
                        else
                        {
                            // Reached only when no real tag was found. The resolved object is then
                            // treated as either a dynamic vector or a group of tags.
                            DynamicVector dynamicVector = found as DynamicVector;
                            if (dynamicVector != null)
                            {
                                AddImplicitTags(item, dynamicVector as ITag);

                                // When IsInList reports the row, an error item holding a copy of
                                // the row marked as new is queued in errorItems. Processing of the
                                // vector still continues after this.
                                if (IsInList(item, tag))
                                {
                                    TagsListErrorItem errorItem = new TagsListErrorItem();
                                    errorItem.Tag = new TagsListItem()
                                    {
                                        Tag = item.Tag,
                                        Action = TGAction.New
                                    };
                                    errorItem.Message = string.Format(StringTable.TagsGrid_CommConfiguredAnotherServer, item.Tag);
                                    errorItems.Add(errorItem);
                                }

                                // When the elements are tags, each element's Comm value and URI
                                // are first reset to the value of a new empty CommURI. After that,
                                // the row's URI is applied to the vector as a whole.
                                if (dynamicVector.getSample() is ITag)
                                {
                                    ICommURI emptyUri = new CommURI("");
                                    for (int index = 0; index < dynamicVector.Count; index++)
                                    {
                                        ITag element = dynamicVector[index] as ITag;
                                        element.Comm.Value = "";
                                        element.CommUri.Uri = emptyUri.Uri;
                                    }

                                    emptyUri.Dispose();
                                }

                                // The server, group and item parts of the row's URI, plus its full
                                // Uri string, are copied onto the vector.
                                ICommURI commUri = GetCommUriFromTagList(item);
                                dynamicVector.CommUri.Server = commUri.Server;
                                dynamicVector.CommUri.Group = commUri.Group;
                                dynamicVector.CommUri.Item = commUri.Item;
                                dynamicVector.Comm = commUri.Uri;

                                // The manager (keyed by name) and the vector are each recorded
                                // once, however many rows point at them.
                                if (!tagManagers.ContainsKey(manager.Name))
                                {
                                    tagManagers.Add(manager.Name, manager);
                                }

                                if (!typeStrings.Contains(dynamicVector))
                                {
                                    typeStrings.Add(dynamicVector);
                                }
                            }
                            else
                            {
                                // Group case: every tag the group reaches is referenced through
                                // the outer manager, not through the child manager.
                                TagManager childManager = found as TagManager;
                                if (childManager != null)
                                {
                                    for (int index = 0; index < childManager.Tags.Count; index++)
                                    {
                                        if (childManager.Tags[index] is ITag)
                                        {
                                            AddTagReference(item, childManager.Tags[index] as ITag, manager);
                                            continue;
                                        }

                                        if (!(childManager.Tags[index] is DynamicVector))
                                        {
                                            AbstractVector childVector = childManager.Tags[index] as AbstractVector;
                                            if (childVector != null)
                                            {
                                                // Reset comes before MoveNext, so every element is
                                                // visited from the first one, whatever position the
                                                // vector was left at.
                                                childVector.Reset();
                                                while (childVector.MoveNext())
                                                {
                                                    AddTagReference(item, childVector.Current as ITag, manager);
                                                }

                                                continue;
                                            }
                                        }

                                        // Only one nested level is expanded, and within it only
                                        // entries that are ITag are referenced.
                                        TagManager nestedManager = childManager.Tags[index] as TagManager;
                                        if (nestedManager != null)
                                        {
                                            foreach (ITypeString nestedEntry in nestedManager.Tags)
                                            {
                                                ITag nestedTag = nestedEntry as ITag;
                                                if (nestedTag != null)
                                                {
                                                    AddTagReference(item, nestedTag, manager);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any exception in the lookup or update is logged at Error severity and not
                    // rethrown, so the caller carries on with the next row.
                    RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, RuntimeSource.System, "Driver Update communication -- ", ex);
                }
            }

            // The enumerator is disposed once processing of the row has finished.
            enumerator.Dispose();
        }
    }
}
