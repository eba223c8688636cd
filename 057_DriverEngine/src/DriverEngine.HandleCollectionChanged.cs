/*
 * Keeps the engine's driver bookkeeping in step with a collection of tag lists, reacting to its
 * change events. Each changed element is itself a list of type strings, and only tags whose
 * communication server is Driver are handled. On removal, the tag's document is found, its driver
 * item is dropped from the extern DLL entry and the item-to-tag map, and the tag leaves the
 * per-document and global lists. On addition, the document is reused by name or created, the tag
 * is filed under it, and a driver item is built from the assembly for the document's driver type.
 */
using System;
using System.Reflection;
using System.IO;
using System.Collections.Generic;
using System.Collections.Specialized;
using Kernel.Helpers;
using Kernel.Helpers.Drivers;
using Kernel.Tag;
using Kernel.Engine;
using DriverEditor;

namespace DriverEngine
{
    public partial class DriverEngine : AbstractEngine
    {
        /// <summary>
        /// Only Remove and Add are handled; Replace, Move and Reset pass both checks and change
        /// nothing. The foreach casts assume every changed element is an IList&lt;ITypeString&gt;,
        /// so any other element type throws InvalidCastException.
        /// </summary>
        private void HandleCollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Remove && e.OldItems != null)
            {
                foreach (IList<ITypeString> itemList in e.OldItems)
                {
                    foreach (ITypeString item in itemList)
                    {
                        // Removal only looks at tags whose server is Driver, matching the add branch
                        // below.
                        if (item is ITag tag && tag.CommUri.Server == ServerType.Driver.ToString())
                        {
                            // A null document means the tag belongs to no known document, so only
                            // the typeStrings removal below applies.
                            DriverDocument? doc = FindDocumentByTypeString(tag);
                            if (doc != null)
                            {
                                string driverKey = doc.GetDriverKey();
                                // When no extern DLL is registered under this key, continue skips
                                // the rest of the loop body. The tag then stays in both
                                // TypeStringsByDocument and typeStrings.
                                if (!externDlls.ContainsKey(driverKey))
                                {
                                    continue;
                                }

                                DriverExternDll dll = externDlls[driverKey];
                                if (dll.DriverItemsDic.ContainsKey(doc))
                                {
                                    // A null key means no driver item exists for this tag, so
                                    // neither dictionary is touched.
                                    object point = FindKeyForTag(tag, doc);
                                    if (point != null)
                                    {
                                        dll.DriverItemsDic[doc].Remove(point);
                                        if (tagsByItem.ContainsKey(point))
                                        {
                                            tagsByItem.Remove(point);
                                        }
                                    }
                                }

                                if (doc.IsTagChanged)
                                {
                                    // Passes false where the add branch passes true, and uses the
                                    // document name instead of the group path.
                                    SubscribeTagEvents(doc, tag, doc.Name, false);
                                }

                                // The indexer throws KeyNotFoundException if the document was
                                // never given a list, as the add branch does.
                                TypeStringsByDocument[doc].Remove(tag);
                            }

                            if (typeStrings.Contains(item))
                            {
                                typeStrings.Remove(item);
                            }
                        }
                    }
                }
            }

            if (e.Action == NotifyCollectionChangedAction.Add && e.NewItems != null)
            {
                foreach (IList<ITypeString> itemList in e.NewItems)
                {
                    foreach (ITypeString item in itemList)
                    {
                        if (item is ITag tag && tag.CommUri.Server == ServerType.Driver.ToString())
                        {
                            DriverEditor.DriverEditor editor = new DriverEditor.DriverEditor();
                            // The tag's group is turned into a path under the driver folder, then
                            // backslashes become slashes so the name matches the keys of
                            // documentsByName.
                            string fullGroupName = Paths.ReturnCompiledGroupName(tag.CommUri.Group, WatchedDirectory, isCompiledPath: false);
                            string filePathName = Paths.FormPath(Paths.DriverPath, fullGroupName);
                            string name = Paths.GetFullNameFromPath(filePathName).Replace('\\', '/');

                            DriverDocument? doc;
                            if (documentsByName.ContainsKey(name))
                            {
                                doc = documentsByName[name];
                            }
                            else
                            {
                                // The as cast yields null when the editor returns another document
                                // type, leaving only the typeStrings update. A new document is not
                                // stored in documentsByName here.
                                doc = editor.CreateDocument(filePathName) as DriverDocument;
                            }

                            if (doc != null)
                            {
                                if (TypeStringsByDocument.ContainsKey(doc))
                                {
                                    TypeStringsByDocument[doc].Add(tag);
                                }
                                else
                                {
                                    TypeStringsByDocument.Add(doc, new List<ITypeString> { tag });
                                }

                                string driverKey = doc.GetDriverKey();
                                DriverExternDll dll;
                                if (externDlls.ContainsKey(driverKey))
                                {
                                    dll = externDlls[driverKey];
                                }
                                else
                                {
                                    // A fresh DriverExternDll is not put into externDlls by this
                                    // method; it is only handed to CreateDriverItem.
                                    dll = new DriverExternDll();
                                }

                                string driverType = doc.DriverType;
                                // The assembly is loaded once per added tag, from the install path
                                // and the document's driver type. LoadFile throws if that file is
                                // missing.
                                Assembly assembly = Assembly.LoadFile(Path.Combine(Paths.InstallPath, $"TordaLin{driverType}.dll"));
                                List<string> propertiesOrder = JsonHelper.GetOrderOfItemsProperties(doc.FullName);
                                CreateDriverItem(doc, tag, dll, assembly, propertiesOrder);

                                if (doc.IsTagChanged)
                                {
                                    SubscribeTagEvents(doc, tag, fullGroupName, true);
                                }
                            }

                            // The Contains check stops a repeated Add event from listing the same
                            // item twice.
                            if (!typeStrings.Contains(item))
                            {
                                typeStrings.Add(item);
                            }
                        }
                    }
                }
            }
        }
    }
}
