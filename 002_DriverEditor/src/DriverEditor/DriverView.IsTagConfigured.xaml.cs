/*
 * Decides whether a driver item's variable is already bound to some communication source other
 * than this driver document. The item's tag name is resolved through a GeneralTagEnumerator to a
 * TagManager, and that manager is locked while the variable is looked up. A real variable is
 * judged by its own CommUri, and for an array element also by its parent vector. A dummy result
 * falls back to the enumerated object, either a DynamicVector or a TagManager whose children are
 * scanned. A source counts when Server is neither null nor "None", or when Group is non-empty and
 * differs from m_oDocument.FullNameDocument. Any exception is logged and the answer is false.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Kernel;
using Kernel.Helpers;
using Kernel.Helpers.Drivers;
using Kernel.Messages;
using Kernel.Tag;
using Editors;
using ConfigSuite;
using ConfigSuite.ProjectSettings.LogLevel;

namespace DriverEditor
{
    public partial class DriverView
    {
        #region 成员方法

        /// <summary>
        /// The is tag configured.
        /// </summary>
        /// <param name="oItem">
        /// The o item.
        /// </param>
        /// <returns>
        /// The System.Boolean.
        /// </returns>
        public bool IsTagConfigured(IDriverItem oItem)
        {
            // An item with no tag name can never be configured, so it returns false before any
            // lookup is made.
            if (string.IsNullOrEmpty(oItem.Tag))
            {
                return false;
            }

            GeneralTagEnumerator oTags = new GeneralTagEnumerator("@" + oItem.Tag, null);

            // When the name matches nothing, the enumerator is disposed here, because the
            // try/finally that normally disposes it has not started yet.
            if (!oTags.MoveNext())
            {
                oTags.Dispose();
                return false;
            }

            TagManager oManager = TagManager.GetManagerFromTagName(oTags.Current.MainTag);

            // The manager lookup is retried without a leading "@", since the enumerator's MainTag
            // may or may not carry that prefix.
            if (oManager == null && oTags.Current.MainTag.StartsWith("@"))
            {
                oManager = TagManager.GetManagerFromTagName(oTags.Current.MainTag.Substring(1));
            }

            // Every return from this point on passes through the finally block, which disposes the
            // enumerator.
            try
            {
                if (oManager == null)
                {
                    return false;
                }

                // Holding the manager's lock serializes this lookup with any other code that locks
                // the same TagManager instance.
                lock (oManager)
                {
                    // The enumerator's current entry is resolved to its underlying object. It is
                    // only used when GetTag yields a dummy tag.
                    object oObject = oTags.FindTag(oTags.Current);

                    ITag oTag = oManager.GetTag(oItem.Tag, false);

                    // As with the manager, a dummy result for an "@"-prefixed name is retried with
                    // the prefix removed.
                    if (TagManager.IsDummyTag(oTag) && oItem.Tag.StartsWith("@"))
                    {
                        oTag = oManager.GetTag(oItem.Tag.Substring(1), false);
                    }

                    // A dummy tag means the name is not a plain variable, so the decision moves to
                    // whatever object FindTag returned.
                    if (TagManager.IsDummyTag(oTag))
                    {
                        if (oObject is DynamicVector)
                        {
                            DynamicVector oDVector = oObject as DynamicVector;
                            // 加入从二维变量中寻找是否有通道的函数。
                            if (oDVector.Size1.ValueInt > 0)
                            {
                                // The vector is reset before walking its elements so the scan
                                // starts at the first element whatever state earlier callers left
                                // it in. The Size1 guard skips the walk for an empty vector.
                                oDVector.Reset();

                                while (oDVector.MoveNext())
                                {
                                    ITag oTag1 = oDVector.Current as ITag;

                                    // An element with a null Server is skipped rather than
                                    // compared, and only a non-"None" server on one element is
                                    // enough to return true.
                                    if (oTag1 != null && oTag1.CommUri.Server != null)
                                    {
                                        if (oTag1.CommUri.Server != ServerType.None.ToString())
                                        {
                                            return true;
                                        }
                                    }
                                }
                            }

                            // A server of Driver on the vector itself is not counted here; only
                            // the group check below can still report it.
                            if (oDVector.CommUri.Server != ServerType.Driver.ToString() && oDVector.CommUri.Server != null)
                            {
                                if (oDVector.CommUri.Server != ServerType.None.ToString())
                                {
                                    return true;
                                }
                            }

                            #region 找到了连接的通道，需要判断通道是否是内置驱动的通道
                            // A non-empty Group naming any document other than this one means
                            // another driver owns the channel.
                            if (!string.IsNullOrEmpty(oDVector.CommUri.Group))
                            {
                                //这里不仅判断是否出现了某个驱动，还需要排除自身的驱动
                                if (oDVector.CommUri.Group != m_oDocument.FullNameDocument)
                                {
                                    return true;
                                }
                            }
                            #endregion
                        }
                        else if (oObject is TagManager)
                        {
                            //若前一情况没有查找到子节点的变量，则开始寻找父节点下的管理节点的变量
                            foreach (var childItem in (oObject as TagManager).Tags)
                            {
                                // Each child is tested as a plain variable, a non-dynamic vector,
                                // or a nested manager. Children of any other type are ignored.
                                ITypeString oTagString = childItem as ITypeString;

                                ITag oTag2 = oTagString as ITag;

                                if (oTag2 != null)
                                {
                                    if (oTag2.CommUri.Server != null)
                                    {
                                        if (oTag2.CommUri.Server != ServerType.None.ToString())
                                        {
                                            return true;
                                        }
                                    }

                                    if (!string.IsNullOrEmpty(oTag2.CommUri.Group))
                                    {
                                        //这里不仅判断是否出现了某个驱动，还需要排除自身的驱动
                                        if (oTag2.CommUri.Group != m_oDocument.FullNameDocument)
                                        {
                                            return true;
                                        }
                                    }
                                }
                                else if (!(oTagString is DynamicVector) && oTagString is AbstractVector)
                                {
                                    AbstractVector oVectorChild = oTagString as AbstractVector;
                                    oVectorChild.Reset();

                                    // Unlike the DynamicVector path above, a Driver server on an
                                    // element still counts here, because only "None" and null are
                                    // excluded.
                                    while (oVectorChild.MoveNext())
                                    {
                                        ITag oTag3 = oVectorChild.Current as ITag;

                                        if (oTag3.CommUri.Server != null)
                                        {
                                            if (oTag3.CommUri.Server != ServerType.None.ToString())
                                            {
                                                return true;
                                            }
                                        }

                                        if (!string.IsNullOrEmpty(oTag3.CommUri.Group))
                                        {
                                            //这里不仅判断是否出现了某个驱动，还需要排除自身的驱动
                                            if (oTag3.CommUri.Group != m_oDocument.FullNameDocument)
                                            {
                                                return true;
                                            }
                                        }
                                    }
                                }
                                else if (oTagString is TagManager)
                                {
                                    // Only the direct ITag members of a nested manager are
                                    // examined. Deeper managers or vectors inside it are not
                                    // searched.
                                    foreach (var memberItem in (oTagString as TagManager).Tags)
                                    {
                                        ITag oTag4 = memberItem as ITag;

                                        if (oTag4 == null)
                                        {
                                            continue;
                                        }

                                        if (oTag4.CommUri.Server != null)
                                        {
                                            if (oTag4.CommUri.Server != ServerType.None.ToString())
                                            {
                                                return true;
                                            }
                                        }

                                        if (!string.IsNullOrEmpty(oTag4.CommUri.Group))
                                        {
                                            //这里不仅判断是否出现了某个驱动，还需要排除自身的驱动
                                            if (oTag4.CommUri.Group != m_oDocument.FullNameDocument)
                                            {
                                                return true;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // For an array element the parent vector is checked first. For example,
                        // "Motor[3]" gives LastIndexOf("[") = 5 and sArrayTag = "Motor". A name
                        // ending in "]" with no "[" makes Substring throw; the catch below logs it
                        // and the result is false.
                        if (oItem.Tag.EndsWith("]"))
                        {
                            string sArrayTag = oItem.Tag.Substring(0, oItem.Tag.LastIndexOf("["));

                            // This second enumerator is disposed in its own finally block.
                            GeneralTagEnumerator oVectors = new GeneralTagEnumerator("@" + sArrayTag, null);

                            try
                            {
                                // Only the first match for the array name is examined.
                                if (oVectors.MoveNext())
                                {
                                    DynamicVector oVector = oVectors.FindTag(oVectors.Current) as DynamicVector;

                                    // The parent vector's server counts whenever it is non-null
                                    // and not "None". Here a Driver server is not excluded, unlike
                                    // the check on the variable itself below.
                                    if (oVector != null && oVector.CommUri.Server != null)
                                    {
                                        if (oVector.CommUri.Server != ServerType.None.ToString())
                                        {
                                            return true;
                                        }
                                    }
                                }
                            }
                            finally
                            {
                                oVectors.Dispose();
                            }
                        }

                        // Like the vector case, a Driver server on the variable does not count,
                        // leaving only the group check.
                        if (oTag.CommUri.Server != ServerType.Driver.ToString() && oTag.CommUri.Server != null)
                        {
                            if (oTag.CommUri.Server != ServerType.None.ToString())
                            {
                                return true;
                            }
                        }

                        #region 找到了连接的通道，需要判断通道是否是内置驱动的通道
                        if (!string.IsNullOrEmpty(oTag.CommUri.Group))
                        {
                            //这里不仅判断是否出现了某个驱动，还需要排除自身的驱动
                            if (oTag.CommUri.Group != m_oDocument.FullNameDocument)
                            {
                                return true;
                            }
                        }
                        #endregion
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure during lookup or scanning is logged as a driver error and then
                // treated as "not configured".
                RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.Driver, "Driver Tag configuration -- ", ex);
            }
            finally
            {
                oTags.Dispose();
            }

            // Reached when no check found a source, when the manager was missing, or after a
            // logged exception.
            return false;
        }

        #endregion
    }
}
