/*
 * Binds OPC HDA item settings to tag communication resources. UpdateComm resolves the item's tag
 * through a tag enumerator and its tag manager, then writes an HDA URI built by CreateCommUri onto
 * either a plain tag or a dynamic vector. RemoveComm clears that binding again. Both record each
 * touched manager in managersToSave (keyed by manager name) and each touched tag or vector in
 * tagsToUpdateView, adding each at most once. managersToSave is created only in UpdateComm, and
 * UpdateComm calls RemoveComm last when OldTag is set, so a renamed binding is written to the new
 * tag and then cleared from the old one.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using Editors;
using Kernel.Helpers;
using Kernel.Tag;
using OPCHDAClientEditor.OPCHDAKernel;
using WPFHelpers.Dialogs;

namespace OPCHDAClientEditor
{
    /// <summary>
    /// Interaction logic for OPCHDAView.xaml
    /// </summary>
    public partial class OPCHDAView : Grid, IView, ISelectable, IDisposable, ICommunicationView, INotifyPropertyChanged
    {
        public void UpdateComm(OPCHDAItemProperties oItem)
        {
            // An empty tag name changes nothing and queues nothing.
            if (string.IsNullOrEmpty(oItem.Tag))
                return;

            if (managersToSave == null)
                managersToSave = new Dictionary<string, TagManager>();

            // Only the first match of the '@'-prefixed name is used. When there is no match,
            // nothing is changed and the enumerator is just disposed.
            GeneralTagEnumerator lstTags = new GeneralTagEnumerator("@" + oItem.Tag, null);

            #region Check and create the manager the modified/created tag

            if (lstTags.MoveNext())
            {
                TagManager manager = TagManager.GetManagerFromTagName(lstTags.Current.MainTag);

                #endregion Check and create the manager the modified/created tag

                #region Update comm resource for the modified/created tag

                if (manager != null)
                {
                    try
                    {
                        // All reads and writes of this manager's tags happen under its lock, so
                        // they are serialized with other code that locks the same manager.
                        lock (manager)
                        {
                            ITag tag;
                            // The Uri of this empty CommURI is what cleared vectors and elements
                            // are reset to.
                            ICommURI uri = new CommURI("");

                            object foundTag = lstTags.FindTag(lstTags.Current);
                            // A fixed vector named without an index is bound through its first
                            // element, so "Speed" becomes "Speed[0]". This rewrites oItem.Tag
                            // itself. Dynamic vectors and names already ending in "]" are left as
                            // they are.
                            if (foundTag is Vector1Dim && !(foundTag is DynamicVector) && !oItem.Tag.EndsWith("]"))
                            {
                                oItem.Tag = oItem.Tag + "[0]";
                            }

                            tag = manager.GetTag(oItem.Tag, false);

                            // A dummy tag means the name did not resolve to a plain tag, so it is
                            // handled as a dynamic vector. If the found object is not one, nothing
                            // is changed or queued.
                            if (TagManager.IsDummyTag(tag))
                            {
                                DynamicVector dv = foundTag as DynamicVector;
                                if (dv != null)
                                {
                                    // Each element that is a tag is cleared first, so that only
                                    // the vector itself carries the HDA binding.
                                    if (dv.getSample() is ITag)
                                    {
                                        for (int index = 0; index < dv.Count; index++)
                                        {
                                            ((ITag)dv[index]).Comm.Value = "";
                                            ((ITag)dv[index]).CommUri.Uri = uri.Uri;
                                        }
                                    }

                                    // The vector gets the server, group and item parts, and its
                                    // Comm is set to the full URI string.
                                    ICommURI vectorUri = CreateCommUri(oItem);
                                    dv.CommUri.Server = vectorUri.Server;
                                    dv.CommUri.Group = vectorUri.Group;
                                    dv.CommUri.Item = vectorUri.Item;
                                    dv.Comm = vectorUri.Uri;

                                    if (!managersToSave.ContainsKey(manager.Name))
                                        managersToSave.Add(manager.Name, manager);

                                    // Queued only once, as in RemoveComm.
                                    if (!tagsToUpdateView.ContainsKey(dv))
                                        tagsToUpdateView.Add(dv, null);
                                }
                            }
                            else
                            {
                                // Binding an element such as "Flow[3]" clears the comm of its
                                // parent "Flow" when that parent is a dynamic vector. This keeps
                                // the vector and one of its elements from both holding a binding.
                                if (oItem.Tag.EndsWith("]"))
                                {
                                    string vectorName = oItem.Tag.Substring(0, oItem.Tag.LastIndexOf("["));
                                    GeneralTagEnumerator vectorTags = new GeneralTagEnumerator("@" + vectorName, null);
                                    if (vectorTags.MoveNext())
                                    {
                                        ITypeString vector = vectorTags.FindTag(vectorTags.Current);
                                        if (vector is DynamicVector)
                                        {
                                            ((DynamicVector)vector).Comm = "";
                                            ((DynamicVector)vector).CommUri.Uri = uri.Uri;
                                        }
                                    }
                                    vectorTags.Dispose();
                                    vectorTags = null;
                                }

                                // A plain tag or vector element gets the same server, group and
                                // item parts, plus the full URI string in Comm.Value.
                                ICommURI tagUri = CreateCommUri(oItem);
                                tag.CommUri.Server = tagUri.Server;
                                tag.CommUri.Group = tagUri.Group;
                                tag.CommUri.Item = tagUri.Item;
                                tag.Comm.Value = tagUri.Uri;

                                if (!tagsToUpdateView.ContainsKey(tag))
                                    tagsToUpdateView.Add(tag, null);

                                if (!managersToSave.ContainsKey(manager.Name))
                                    managersToSave.Add(manager.Name, manager);
                            }

                            uri.Dispose();
                            uri = null;

                            // A non-empty OldTag marks a rename. RemoveComm then clears the
                            // binding of the old name after the new one has been written.
                            if (!string.IsNullOrEmpty(oItem.OldTag))
                            {
                                RemoveComm(oItem);
                            }
                        }
                    }
                    catch (Exception)
                    {
                        // Any exception is swallowed and only written to debug output. Changes
                        // made before the failure stay in place.
                        Debug.WriteLine("monitor error in tagview");
                    }
                }

                #endregion Update tag comm resource for the modified/created tag
            }

            lstTags.Dispose();
            lstTags = null;
        }

        /// <summary>
        /// Gets the communications URI.
        /// </summary>
        /// <param name="oItem">The OPC HDA item properties.</param>
        /// <returns>Returns the communications URI of the OPC HDA item.</returns>
        private ICommURI CreateCommUri(OPCHDAItemProperties oItem)
        {
            ICommURI uri = new HdaURI("");
            uri.Server = ServerType.OpcHDA.ToString();
            // The group is the document's FullName with everything up to the first "/" dropped and
            // the remaining "/" turned into "\". For example, "Root/Folder/Doc" gives
            // "Folder\Doc". A name that starts with "/" has pos 0, so nothing is dropped and
            // "/A/B" gives "\A\B".
            string strTemp = m_OPCHDADocument.FullName;
            string item = "";
            int pos = m_OPCHDADocument.FullName.IndexOf("/");
            if (pos > 0)
            {
                strTemp = m_OPCHDADocument.FullName.Substring(pos + 1);
            }
            uri.Group = strTemp.Replace("/", "\\");

            // The item string is a '-'-separated record with fixed field positions 0 to 13. Fields
            // 12 and 13, the start and end time texts, are set right after their matching date
            // fields.
            item = StringLine.SetElement(item, 0, oItem.Item, '-');
            item = StringLine.SetElementInt(item, 1, oItem.StartTimeIndex, '-');
            item = StringLine.SetElementDateTime(item, 2, oItem.StartTimeDate, '-');
            item = StringLine.SetElement(item, 12, oItem.StartTime, '-');
            item = StringLine.SetElementInt(item, 3, oItem.EndTimeIndex, '-');
            item = StringLine.SetElementDateTime(item, 4, oItem.EndTimeDate, '-');
            item = StringLine.SetElement(item, 13, oItem.EndTime, '-');
            // Field 5 holds NumValues only for the "Raw" item type. For every other type it holds
            // ResampleInterval.
            if (oItem.ItemType == "Raw")
            {
                item = StringLine.SetElementInt(item, 5, oItem.NumValues, '-');
            }
            else
            {
                item = StringLine.SetElementInt(item, 5, oItem.ResampleInterval, '-');
            }
            item = StringLine.SetElement(item, 6, oItem.Bounds, '-');
            item = StringLine.SetElement(item, 7, oItem.Sync, '-');
            item = StringLine.SetElement(item, 8, oItem.ItemType, '-');
            item = StringLine.SetElement(item, 9, oItem.Tag, '-');

            // Field 10 is "Visible" only when the document's action is "Read", and "Collapsed"
            // otherwise.
            if (((OPCHDADocument)Document).contract.OPCHDASerialization.Action == "Read")
            {
                item = StringLine.SetElement(item, 10, "Visible", '-');
            }
            else
            {
                item = StringLine.SetElement(item, 10, "Collapsed", '-');
            }

            // Field 11 is "False" only when the action is "InsertReplace" and the tag names a
            // dynamic vector. In every other case it is "True".
            if (((OPCHDADocument)Document).contract.OPCHDASerialization.Action == "InsertReplace")
            {
                if (TagManager.GetDynamicVector(oItem.Tag) != null)
                {
                    item = StringLine.SetElement(item, 11, "False", '-');
                }
                else
                {
                    item = StringLine.SetElement(item, 11, "True", '-');
                }
            }
            else
            {
                item = StringLine.SetElement(item, 11, "True", '-');
            }

            uri.Item = item;

            return uri;
        }

        /// <summary>
        /// Clears the binding of OldTag when it is set, otherwise of Tag, and queues the manager
        /// and the tag for saving and view refresh.
        /// </summary>
        public void RemoveComm(OPCHDAItemProperties oItem)
        {
            #region Check and create the manager the modified/created tag

            string strTag;

            if (string.IsNullOrEmpty(oItem.OldTag))
                strTag = oItem.Tag;
            else
                strTag = oItem.OldTag;

            GeneralTagEnumerator lstTags = new GeneralTagEnumerator("@" + strTag, null);

            if (lstTags.MoveNext())
            {
                TagManager manager = TagManager.GetManagerFromTagName(lstTags.Current.MainTag);
                // Without a manager the method returns with nothing changed.
                if (manager == null)
                    return;

                #endregion Check and create the manager the modified/created tag

                #region Update comm resource for the modified/created tag

                ITag tag = manager.GetTag(strTag, false);
                ICommURI uri;

                if (TagManager.IsDummyTag(tag))
                {
                    // An unresolved name is expected to be a dynamic vector. Any other kind yields
                    // null here and is skipped.
                    DynamicVector dv = lstTags.FindTag(lstTags.Current) as DynamicVector;
                    // The vector's Comm is reset to the Uri of an empty CommURI.
                    uri = new CommURI("");
                    if (dv != null)
                        dv.Comm = uri.Uri;

                    if (!managersToSave.ContainsKey(manager.Name))
                        managersToSave.Add(manager.Name, manager);

                    // This add is checked, like the one for a plain tag below.
                    if (dv != null && !tagsToUpdateView.ContainsKey(dv))
                        tagsToUpdateView.Add(dv, null);

                    uri.Dispose();
                    uri = null;
                }
                else
                {
                    // A plain tag has both its Comm value emptied and its CommUri reset to the Uri
                    // of an empty CommURI.
                    uri = new CommURI("");
                    tag.Comm.Value = "";
                    tag.CommUri.Uri = uri.Uri;
                    uri.Dispose();
                    uri = null;

                    if (!managersToSave.ContainsKey(manager.Name))
                        managersToSave.Add(manager.Name, manager);

                    if (!tagsToUpdateView.ContainsKey(tag))
                        tagsToUpdateView.Add(tag, null);
                }

                #endregion Update tag comm resource for the modified/created tag
            }
            else
            {
                // When the name has no match, no binding is changed and the user is shown this
                // message instead.
                string message = "The tag \"" + strTag + "\" requires a property to this operation";
                CustomMessageBox.Show(Application.Current.MainWindow, message, "Tag is UDT");
            }

            // The enumerator is disposed once the lookup is finished, whether or not a match was
            // found.
            lstTags.Dispose();
            lstTags = null;
        }
    }
}
