/*
 * Decides, for one row of the tags grid, whether that row's tag is bound to communication outside
 * the grid's current server and group. IsInList resolves the row's tag text through a
 * GeneralTagEnumerator and a TagManager. It then checks the tag's CommUri, any subscriber vector
 * named before a trailing index, and the items of the vector or manager the text resolves to. It
 * compares against the partial class's currentServer and currentGroup members. It returns true on
 * the first match, and false when nothing resolves, nothing matches, or an exception is caught and
 * logged.
 */
using Kernel.Tag;
using Kernel.Helpers;
using System;
using System.Windows;
using System.Windows.Controls;
using WPFHelpers.Controls;
using ConfigSuite.ProjectSettings.LogLevel;

namespace Editors.Controls
{
    public partial class TagsGrid : DataGridFix
    {
        /// <summary>
        /// The caller may pass optTag already resolved; when it is null, the tag is looked up here
        /// from tagToCompare.Tag.
        /// </summary>
        private bool IsInList(TagsListItem tagToCompare, ITag optTag)
        {
            // Null or empty tag text returns false before any enumerator is created, so nothing
            // needs disposing on this path.
            if (string.IsNullOrEmpty(tagToCompare.Tag)) return false;
            // The enumerator is always given the text with a leading '@'. Its first item supplies
            // the main tag used to find the owning manager.
            GeneralTagEnumerator theTagEnum = new GeneralTagEnumerator("@" + tagToCompare.Tag, null);
            // If the enumerator yields nothing, control drops to the final dispose and returns
            // false.
            if (theTagEnum.MoveNext())
            {
                string prefix = '@'.ToString();
                TagManager man = TagManager.GetManagerFromTagName(theTagEnum.Current.MainTag);
                // Text that already began with '@' reaches the enumerator as "@@...". So when no
                // manager matches the main tag, the lookup is retried with one '@' removed.
                if ((man == null) && theTagEnum.Current.MainTag.StartsWith(prefix))
                {
                    man = TagManager.GetManagerFromTagName(theTagEnum.Current.MainTag.Substring(1));
                }
                try
                {
                    if (man == null)
                    {
                        return false;
                    }
                    // Reads of the manager's tags run while holding the manager's monitor, so
                    // other code that locks the same manager waits meanwhile.
                    lock (man)
                    {
                        // The resolved object is kept for the vector and manager checks further
                        // down, which run even when optTag turns out to be a dummy.
                        object varObj = theTagEnum.FindTag(theTagEnum.Current);
                        if (optTag == null)
                        {
                            optTag = man.GetTag(tagToCompare.Tag, false);
                        }

                        // Same '@' retry as for the manager: a dummy result for text starting with
                        // '@' is looked up again without that character.
                        if (Kernel.Tag.TagManager.IsDummyTag(optTag) && tagToCompare.Tag.StartsWith(prefix))
                        {
                            //TAG
                            optTag = man.GetTag(tagToCompare.Tag.Substring(1), false);
                        }

                        if (!Kernel.Tag.TagManager.IsDummyTag(optTag))
                        {
                            // For text such as "Vec[3]", the subscriber is "Vec", the text before
                            // the last '['. It is resolved as "@Vec", and if that is a
                            // DynamicVector with a server set, the row counts as in the list.
                            if (tagToCompare.Tag.EndsWith("]"))
                            {
                                //Subscriber
                                string subscriber = tagToCompare.Tag.Substring(0, tagToCompare.Tag.LastIndexOf("["));
                                GeneralTagEnumerator subscriberEnum = new GeneralTagEnumerator("@" + subscriber, null);
                                if (subscriberEnum.MoveNext())
                                {
                                    DynamicVector subscriberVector = subscriberEnum.FindTag(subscriberEnum.Current) as DynamicVector;
                                    if ((subscriberVector != null) &&
                                        (subscriberVector.CommUri.Server != null) &&
                                        (subscriberVector.CommUri.Server != ServerType.None.ToString()))
                                    {
                                        theTagEnum.Dispose();
                                        return true;
                                    }
                                }
                            }

                            // A server counts only when it is not null, not the name of
                            // ServerType.None, and different from currentServer.
                            if ((optTag.CommUri.Server != currentServer) &&
                                (optTag.CommUri.Server != null) &&
                                (optTag.CommUri.Server != ServerType.None.ToString()))
                            {
                                theTagEnum.Dispose();
                                return true;
                            }

                            // A differing group decides the result at once. For example, group ""
                            // against currentGroup "G1" returns false, and the vector and manager
                            // checks below are never reached.
                            if (optTag.CommUri.Group != currentGroup)
                            {
                                theTagEnum.Dispose();
                                return !string.IsNullOrEmpty(optTag.CommUri.Group);
                            }
                        }

                        // For a DynamicVector, each element with a server set makes the result
                        // true. Only after that are the vector's own server and group checked, by
                        // the same rules as for optTag.
                        if (varObj is DynamicVector)
                        {
                            DynamicVector avRef = varObj as DynamicVector;
                            // Elements are scanned only when Size1 is positive. Reset puts the
                            // enumerator back at the start before MoveNext is called.
                            if (avRef.Size1.ValueInt > 0)
                            {
                                avRef.Reset();
                                while (avRef.MoveNext())
                                {
                                    ITag itemTag = avRef.Current as ITag;
                                    if ((itemTag != null) &&
                                        (itemTag.CommUri.Server != null) &&
                                        (itemTag.CommUri.Server != ServerType.None.ToString()))
                                    {
                                        theTagEnum.Dispose();
                                        return true;
                                    }
                                }
                            }

                            if ((avRef.CommUri.Server != currentServer) &&
                                (avRef.CommUri.Server != null) &&
                                (avRef.CommUri.Server != ServerType.None.ToString()))
                            {
                                theTagEnum.Dispose();
                                return true;
                            }

                            if ((avRef.CommUri.Group != currentGroup) &&
                                (!string.IsNullOrEmpty(avRef.CommUri.Group)))
                            {
                                theTagEnum.Dispose();
                                return true;
                            }
                        }
                        else if (varObj is TagManager)
                        {
                            // A manager is searched for three kinds of entries: direct tags,
                            // elements of non-dynamic vectors, and tags of nested managers one
                            // level deep. In this branch a server counts whenever it is set and
                            // not None, without comparing it to currentServer.
                            foreach (ITypeString addressable in (varObj as TagManager).Tags)
                            {
                                if (addressable is ITag)
                                {
                                    optTag = (addressable as ITag);
                                    if ((optTag.CommUri.Server != null) &&
                                        (optTag.CommUri.Server != ServerType.None.ToString()))
                                    {
                                        return true;
                                    }
                                    if ((optTag.CommUri.Group != currentGroup) &&
                                        (!string.IsNullOrEmpty(optTag.CommUri.Group)))
                                    {
                                        return true;
                                    }
                                }
                                else if (!(addressable is DynamicVector) && (addressable is AbstractVector))
                                {
                                    // DynamicVector entries are excluded by the condition above.
                                    // Entries of any other AbstractVector have their elements
                                    // checked, and elements that are not ITag are skipped.
                                    AbstractVector innerVector = addressable as AbstractVector;
                                    innerVector.Reset();
                                    while (innerVector.MoveNext())
                                    {
                                        ITag itemTag = innerVector.Current as ITag;
                                        if (itemTag == null)
                                        {
                                            continue;
                                        }
                                        if ((itemTag.CommUri.Server != null) &&
                                            (itemTag.CommUri.Server != ServerType.None.ToString()))
                                        {
                                            return true;
                                        }
                                        if ((itemTag.CommUri.Group != currentGroup) &&
                                            (!string.IsNullOrEmpty(itemTag.CommUri.Group)))
                                        {
                                            return true;
                                        }
                                    }
                                }
                                else if (addressable is TagManager)
                                {
                                    // Only direct ITag entries of the nested manager are checked;
                                    // deeper managers or vectors inside it are not visited.
                                    foreach (ITypeString innerAddressable in (addressable as TagManager).Tags)
                                    {
                                        ITag itemTag = innerAddressable as ITag;
                                        if (itemTag == null)
                                        {
                                            continue;
                                        }
                                        if ((itemTag.CommUri.Server != null) &&
                                            (itemTag.CommUri.Server != ServerType.None.ToString()))
                                        {
                                            return true;
                                        }
                                        if ((itemTag.CommUri.Group != currentGroup) &&
                                            (!string.IsNullOrEmpty(itemTag.CommUri.Group)))
                                        {
                                            return true;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any exception raised while reading tags is logged as an error under the
                    // Driver source. Execution then falls through to the final dispose and returns
                    // false.
                    RuntimeLogger.Log(MessageSeverity.Error, Kernel.Messages.RuntimeSource.Driver, "Driver Tag configuration -- ", ex);
                }
            }

            // The enumerator is disposed here on the paths that found no match, including the
            // logged-exception path.
            theTagEnum.Dispose();
            return false;
        }
    }
}
