/*
 * Keeps the engine's driver bookkeeping in step when tag lists are added to or removed from a
 * watched collection. On Remove, each driver-served tag is traced to its driver document and
 * loaded driver entry. Its group is then dropped from that driver's item map and from tagsByItem,
 * and the tag is taken off the document's tag list. On Add, each driver tag's group path is
 * resolved to an existing or newly created driver document and the tag is recorded against it. The
 * driver assembly is then loaded and BindDriverItems attaches the tag. Both paths update
 * typeStrings only for tags that get past the early skips.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using DriverEditor;
using Editors;
using Kernel.Engine;
using Kernel.Helpers;
using Kernel.Helpers.Drivers;
using Kernel.Tag;

namespace DriverEngine
{
    /// <summary>
    /// Выполнение задач над документом конфигурации
    /// </summary>
    public partial class DriverEngine : AbstractEngine
    {
        #region Методы

        /// <summary>
        /// Вызывается при добавлении или удалении устройств.
        /// </summary>
        /// <param name="d"></param>
        /// <param name="i"></param>
        private void HandleItemsChanged(object d, System.Collections.Specialized.NotifyCollectionChangedEventArgs i)
        {
            // Only Remove with OldItems and Add with NewItems do any work; Replace, Move and Reset
            // leave all maps unchanged.
            if (i.OldItems != null && i.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Remove)
            {
                foreach (var item in i.OldItems)
                {
                    // Every changed item must be an IList<ITypeString>; any other item makes the
                    // cast throw InvalidCastException.
                    foreach (var childItem in (IList<ITypeString>)item)
                    {
                        var s = childItem as ITag;
                        // This continue, and the one below, also skip the typeStrings cleanup at
                        // the end, so non-driver entries stay in typeStrings.
                        if (s == null)
                            continue;

                        if (s.CommUri.Server != ServerType.Driver.ToString())
                            continue;

                        // A tag with no matching document skips the driver cleanup but is still
                        // removed from typeStrings.
                        var driverDoc = FindDocumentByTypeString(s);
                        if (driverDoc != null)
                        {
                            string driverKey = driverDoc.GetDriverKey();
                            DriverExternDll driverExternDll;
                            if (externDlls.ContainsKey(driverKey))
                            {
                                driverExternDll = externDlls[driverKey];
                            }
                            else
                            {
                                // With no driver registered under the document's key, the tag
                                // stays in typeStringsByDocument and in typeStrings.
                                continue;
                            }

                            if (driverExternDll.DriverItemsDic.ContainsKey(driverDoc))
                            {
                                // A null owner means no group is removed from the driver map or
                                // from tagsByItem.
                                object groupId = FindTagOwner(s, driverDoc);
                                if (groupId != null)
                                {
                                    driverExternDll.DriverItemsDic[driverDoc].Remove(groupId);

                                    if (tagsByItem.ContainsKey(groupId))
                                    {
                                        tagsByItem.Remove(groupId);
                                    }
                                }
                            }

                            // SubscribeCommGroup is called with false and -1 only for a document
                            // whose tags changed; Add passes true instead.
                            if (driverDoc.IsTagChanged)
                                SubscribeCommGroup(driverDoc, s, driverDoc.Name, false, -1);

                            // The indexer assumes the document already has an entry here and
                            // throws KeyNotFoundException otherwise.
                            typeStringsByDocument[driverDoc].Remove(s);
                        }

                        if (typeStrings.Contains(childItem))
                        {
                            typeStrings.Remove(childItem);
                        }
                    }
                }

                return;
            }

            if (i.Action != System.Collections.Specialized.NotifyCollectionChangedAction.Add) return;
            {
                if (i.NewItems == null)
                    return;

                foreach (var item in i.NewItems)
                {
                    foreach (var ss in (IList<ITypeString>)item)
                    {
                        var s = ss as ITag;

                        if (s == null || s.CommUri.Server != ServerType.Driver.ToString())
                            continue;

                        var editor = new DriverEditor.DriverEditor();
                        // The key is the tag's group made relative to WatchedDirectory and placed
                        // under DriverPath, with backslashes turned into slashes so it matches
                        // documentsByName keys.
                        string groupName = Paths.ReturnCompiledGroupName(s.CommUri.Group, WatchedDirectory, false);
                        string groupPath = Paths.FormPath(Paths.DriverPath, groupName);
                        var spacePath = Paths.GetFullNameFromPath(groupPath).Replace('\\', '/');

                        DriverDocument newdoc;
                        if (documentsByName.ContainsKey(spacePath))
                        {
                            newdoc = documentsByName[spacePath];
                        }
                        else
                        {
                            // If CreateDocument returns something other than a DriverDocument,
                            // newdoc is null and only typeStrings is updated.
                            newdoc = editor.CreateDocument(groupPath) as DriverDocument;
                        }

                        if (newdoc != null)
                        {
                            if (!typeStringsByDocument.ContainsKey(newdoc))
                            {
                                typeStringsByDocument.Add(newdoc, new List<ITypeString>() { s });
                            }
                            else
                            {
                                typeStringsByDocument[newdoc].Add(s);
                            }

                            string groupKey = newdoc.GetDriverKey();
                            DriverExternDll driver;
                            if (externDlls.ContainsKey(groupKey))
                            {
                                driver = externDlls[groupKey];
                            }
                            else
                            {
                                // A fresh DriverExternDll is made when none is registered under
                                // the key; this method does not add it to externDlls itself.
                                driver = new DriverExternDll();
                            }

                            string driid = newdoc.DriverType;
                            // The assembly name is the install path plus "TordaLin", the
                            // DriverType and ".dll"; for DriverType "Modbus" it loads
                            // TordaLinModbus.dll, and LoadFile throws if the file is absent.
                            Assembly tmpAssembly = Assembly.LoadFile(Path.Combine(Paths.InstallPath, $"TordaLin{driid}.dll"));
                            // The property order read from the document's file is handed to
                            // BindDriverItems.
                            List<string> orderOfTags = JsonHelper.GetOrderOfItemsProperties(newdoc.FullName);

                            BindDriverItems(newdoc, s, driver, tmpAssembly, orderOfTags);

                            if (newdoc.IsTagChanged)
                                SubscribeCommGroup(newdoc, s, groupName, true, -1);
                        }

                        // Only driver tags reach this point, and the Contains check keeps
                        // duplicates out of typeStrings.
                        if (!typeStrings.Contains(ss))
                        {
                            typeStrings.Add(ss);
                        }
                    }
                }
            }
        }

        #endregion
    }
}
