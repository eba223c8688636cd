/*
 * Keeps the engine's open driver documents in documentsByName, keyed by a full path built from
 * Paths.DriverPath, the folder and the name, with backslashes turned to '/'. Opening adds or
 * replaces a record, connects its driver and sets its refresh timer. Removal unregisters the
 * document and removes its items from tagsByItem and its entries from its external driver library,
 * disconnecting that library once no documents remain. Tag settings switch a document between
 * trigger read/write, timed reads and change subscriptions, and reloading reopens a known document
 * through the same open path.
 */
using System;
using System.Threading;
using Kernel.Engine;
using System.Collections.Generic;
using Kernel.Tag;
using DriverEditor;
using DriverEditor.Util;
using Kernel.Helpers;
using Kernel;

namespace DriverEngine
{
    public partial class DriverEngine : AbstractEngine
    {
        /// <summary>
        /// 将对应的驱动文件加到列表中，已存在时先移除旧记录
        /// </summary>
        /// <param name="name"></param>
        /// <param name="path"></param>
        private void OpenDocument(string name, string path)
        {
            DriverDocument DriverDocument = DriverUtil.GetDriverDocument(name, path);
            if (DriverDocument is not null)
            {
                // Dictionary.Add throws on a duplicate key, so an existing record for this
                // FullName is torn down before the new document is added.
                if (documentsByName.ContainsKey(DriverDocument.FullName))
                {
                    RemoveDocumentItems(name, path);
                }
                documentsByName.Add(DriverDocument.FullName, DriverDocument);
                ConnectDocumentDriver(DriverDocument, false);
                // The timer is set only after the document is registered and connected.
                UpdateRefreshTimer(DriverDocument);
            }
        }

        /// <summary>
        /// 移除驱动文档及其在外部驱动中的点位记录
        /// </summary>
        /// <param name="filename">驱动名称</param>
        /// <param name="path">驱动路径</param>
        private void RemoveDocumentItems(string filename, string path)
        {
            // The key must be formed exactly as the stored keys are, backslashes included, or the
            // lookup misses and nothing is removed.
            filename = Paths.GetFullNameFromPath(
                Paths.FormPath(Paths.DriverPath, Paths.FormPath(path, filename))).Replace('\\', '/');
            if (!documentsByName.ContainsKey(filename)) return;
            DriverDocument DriverDocument = documentsByName[filename];
            if (DriverDocument is null) return;
            // IsFinishing stays true for the whole teardown; the finally block resets it even when
            // a step throws and the empty catch swallows the error.
            DriverDocument.IsFinishing = true;
            try
            {
                // Blocks the calling thread for one second before the document is unregistered.
                Thread.Sleep(1000);
                UnregisterDocument(DriverDocument, filename);
                var driverKey = DriverDocument.GetDriverKey();
                // With no external library under this driver key, only the document itself is
                // unregistered.
                if (!externDlls.TryGetValue(driverKey, out var externDll)) return;
                // A library that holds no item lists at all is disconnected and dropped
                // immediately.
                if (externDll.DriverItemsDic is null || externDll.DriverItemsDic.Count == 0)
                {
                    DisconnectExternDll(driverKey, externDlls[driverKey]);
                    externDlls.Remove(driverKey);
                    return;
                }
                // Each of this document's items is removed from tagsByItem before the document's
                // entry is removed from the library.
                if (externDll.DriverItemsDic.TryGetValue(DriverDocument, out var tagLists))
                {
                    foreach (var item in tagLists)
                    {
                        if (tagsByItem.ContainsKey(item))
                        {
                            tagsByItem.Remove(item);
                        }
                    }
                    externDll.DriverItemsDic.Remove(DriverDocument);
                }
                if (externDll.ConfigurationInstance.ContainsKey(DriverDocument.Name))
                {
                    externDll.ConfigurationInstance.Remove(DriverDocument.Name);
                }
                // Removing the last document from a library disconnects it and deletes it from
                // externDlls.
                if (externDll.DriverItemsDic.Count == 0)
                {
                    DisconnectExternDll(driverKey, externDlls[driverKey]);
                    externDlls.Remove(driverKey);
                }
            }
            catch { }
            finally
            {
                DriverDocument.IsFinishing = false;
            }
        }

        /// <summary>
        /// 将驱动文档对象从记录中移除，同时关闭该连接
        /// </summary>
        /// <param name="DriverDocument">驱动文件</param>
        /// <param name="FileName">驱动文件名</param>
        private void UnregisterDocument(DriverDocument DriverDocument, string FileName)
        {
            if (DriverDocument == null) return;
            // Removing an absent key is a no-op, so a repeated call does not throw here.
            documentsByName.Remove(FileName);
            if (TypeStringsByDocument.ContainsKey(DriverDocument))
            {
                TypeStringsByDocument.Remove(DriverDocument);
            }
            RemoveRefreshTimer(DriverDocument);
            // 关闭前释放连接
            DriverDocument.Subscribe(this, false, tagEventSubscriptions);
            // The document is unsubscribed from tag events before it is closed.
            DriverDocument.Close();
        }

        /// <summary>
        /// 设置点变量是否为触发读写，是否为定时读取及其刷新时间，或是否为变化订阅
        /// </summary>
        /// <param name="deviceName"></param>
        /// <param name="path"></param>
        /// <param name="isRead"></param>
        /// <param name="isEnabled"></param>
        /// <param name="isTrigger"></param>
        /// <param name="value"></param>
        private void ApplyTagSettings(string deviceName, string path, bool isRead, bool isEnabled, bool isTrigger, string value)
        {
            string filename = Paths.GetFullNameFromPath(
                Paths.FormPath(Paths.DriverPath, Paths.FormPath(path, deviceName))).Replace('\\', '/');
            DriverDocument TagDevice = null;
            if (documentsByName.ContainsKey(filename))
            {
                TagDevice = documentsByName[filename];
            }
            if (TagDevice is null) return;
            // Exactly one mode is applied per call: trigger when isTrigger is set, otherwise timed
            // read when isRead is set, otherwise change subscription.
            if (isTrigger)
            {
                if (isRead)
                {
                    TagDevice.IsTriggerRead = isEnabled;
                    // Disabling clears the stored trigger string to empty instead of keeping the
                    // old value.
                    TagDevice.TriggerRead = isEnabled
                        ? value
                        : "";
                }
                else
                {
                    TagDevice.IsTriggerWrite = isEnabled;
                    TagDevice.TriggerWrite = isEnabled
                        ? value
                        : "";
                }
                // With an empty value no SubscribeTag call is made, so neither a subscribe nor an
                // unsubscribe happens.
                if (!string.IsNullOrEmpty(value))
                {
                    TagDevice.SubscribeTag(this, isEnabled, tagEventSubscriptions, value, isRead ? "Read" : "Write", -1, -1, -1);
                }
                return;
            }
            if (isRead)
            {
                // The existing timer is removed when timed reads were already on or are being
                // turned off, so enabling again replaces it through UpdateRefreshTimer.
                if (TagDevice.IsRefreshTimeRead || !isEnabled)
                {
                    RemoveRefreshTimer(TagDevice);
                }
                TagDevice.IsRefreshTimeRead = isEnabled;
                // A value such as "500" sets RefreshTime to 500; a non-numeric value keeps the
                // previous refresh time.
                if (int.TryParse(value, out var refreshTime))
                {
                    TagDevice.RefreshTime = refreshTime;
                }
                if (isEnabled)
                {
                    UpdateRefreshTimer(TagDevice);
                }
                return;
            }
            TagDevice.IsTagChanged = isEnabled;
            // Without recorded type strings only the IsTagChanged flag changes.
            if (!TypeStringsByDocument.ContainsKey(TagDevice)) return;
            var DriverName = Paths.GetParcialPath(TagDevice.FullName);
            if (!string.IsNullOrEmpty(DriverName))
            {
                // Tabs in the partial path become '/' before the name is passed to each
                // subscription.
                DriverName = DriverName.Replace("\t", "/");
            }
            var tagLists = TypeStringsByDocument[TagDevice];
            foreach (var tag in tagLists)
            {
                SubscribeTagEvents(TagDevice, tag, DriverName, isEnabled);
            }
        }

        /// <summary>
        /// Reopens a document only if one is already registered under the key built from driverName
        /// and path.
        /// </summary>
        private void ReloadDocument(string driverName, string path, Dictionary<string, string> tagsParam)
        {
            string filename = Paths.GetFullNameFromPath(
                Paths.FormPath(Paths.DriverPath, Paths.FormPath(path, driverName))).Replace('\\', '/');
            DriverDocument TagDevice = null;
            if (documentsByName.ContainsKey(filename))
            {
                TagDevice = documentsByName[filename];
            }
            if (TagDevice is not null)
            {
                // Because the key already exists, OpenDocument tears down the old record before
                // adding the fresh document.
                OpenDocument(TagDevice.Name, path);
            }
        }
    }
}
