/*
 * Holds static, application-wide multicast delegates for the start and end of a compound
 * operation, anchor colors, anchor values, anchor items, item removal and a selected-instance
 * query, plus an assembly resolver. Each kind of delegate has a private field behind a custom
 * event whose add and remove swap the field without a lock. Most kinds also have a public
 * dictionary that remembers one handler per document key, Register and Unregister methods that
 * keep the dictionary and the event in step, and a Raise method. The Raise method invokes the
 * combined delegate, so the handlers of all documents run at once. Callers register with a key,
 * raise through the static method, and unregister with disposing true to drop the key. The
 * resolver picks a folder from the requested assembly name and loads the file from a path or, in
 * remote mode, from bytes.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using ConfigSuite;
using Kernel;
using Kernel.AppClient;
using Kernel.Helpers;
using Kernel.Logic;
using Kernel.Messages;
using Microsoft.CodeAnalysis;

namespace WPFHelpers.Utils;

public partial class Events
{
    // DO COMPOUND EVENT

    private static GViewBeginCompoundDoHandler GViewBeginCompoundDo;
    /// <summary>
    /// Maps each document key to the handler it registered, while the private field holds the
    /// combination of all of them. The dictionary is what lets one document's handler be found and
    /// taken off the shared event without touching the others.
    /// </summary>
    public static Dictionary<string, GViewBeginCompoundDoHandler> GViewBeginDic = new Dictionary<string, GViewBeginCompoundDoHandler>();

    /// <summary>
    /// Outside code subscribes and unsubscribes through this event, and only the Raise method below
    /// invokes the backing field.
    /// </summary>
    public static event GViewBeginCompoundDoHandler GViewBeginCompoundDoEvent
    {
        // Compare-and-swap loop. It reads the current combined delegate, builds a new one with
        // value appended, and stores it only if the field still holds what was read. If another
        // thread replaced the field in between, CompareExchange returns that newer value and the
        // loop retries from it.
        add
        {
            GViewBeginCompoundDoHandler comparandStop;
            var valueStop = GViewBeginCompoundDo;
            do
            {
                comparandStop = valueStop;
                var combinedStop = (GViewBeginCompoundDoHandler)Delegate.Combine(comparandStop, value);
                valueStop = Interlocked.CompareExchange(ref GViewBeginCompoundDo, combinedStop, comparandStop);
            } while (valueStop != comparandStop);
        }
        // Same retry loop as add. Delegate.Remove takes off the last occurrence of value and
        // yields null once the list is empty; removing a handler that isn't subscribed leaves the
        // field as it was.
        remove
        {
            GViewBeginCompoundDoHandler comparandStop;
            var valueStop = GViewBeginCompoundDo;
            do
            {
                comparandStop = valueStop;
                var removeStop = (GViewBeginCompoundDoHandler)Delegate.Remove(comparandStop, value);
                valueStop = Interlocked.CompareExchange(ref GViewBeginCompoundDo, removeStop, comparandStop);
            } while (valueStop != comparandStop);
        }
    }


    /// <summary>
    ///     注册复合命令事件
    /// </summary>
    /// <param name="handler"></param>
    /// <param name="doc">复合命令的key</param>
    public static void RegisterGViewBeginCompoundDo(GViewBeginCompoundDoHandler handler, string doc)
    {
        // Three cases. A new key is added and subscribed. A key kept with a null value is filled
        // and subscribed. A key that already holds a handler has matching subscriptions removed
        // before it is overwritten and subscribed again.
        if (!GViewBeginDic.ContainsKey(doc))
        {
            GViewBeginDic.Add(doc, handler);
            GViewBeginCompoundDoEvent += handler;
        }
        else if (GViewBeginDic[doc] == null)
        {
            GViewBeginDic[doc] = handler;
            GViewBeginCompoundDoEvent += handler;
        }
        else
        {
            // The incoming handler is the match source here, so only stored subscriptions whose
            // method equals the new handler's method come off before the entry is overwritten.
            UnregisterGViewBeginCompoundDoHandlerEvent(handler, doc, false);
            GViewBeginDic[doc] = handler;
            GViewBeginCompoundDoEvent += handler;
        }
    }

    /// <summary>
    ///     取消注册复合命令事件
    /// </summary>
    /// <param name="handler"></param>
    /// <param name="doc">复合命令的key</param>
    /// <param name="disposing">是否在Dispose的时候调用</param>
    public static void UnregisterGViewBeginCompoundDoHandlerEvent(GViewBeginCompoundDoHandler handler, string doc,
        bool disposing)
    {
        // Walks the invocation list of this document's stored delegate and removes from the shared
        // event each entry whose MethodInfo equals handler's. Matching on Method lets a new
        // delegate for the same method find the old subscription, and Delegate.Remove still gets
        // the stored delegate with its original target.
        if (GViewBeginDic.ContainsKey(doc))
        {
            var delList = GViewBeginDic[doc].GetInvocationList();
            for (var i = 0; i < delList.Length; i++)
                if (delList[i].Method == handler.Method)
                    GViewBeginCompoundDoEvent -= (GViewBeginCompoundDoHandler)delList[i];

            // The key is dropped only when disposing is true; otherwise it stays so a later
            // Register can overwrite it.
            if (disposing)
                GViewBeginDic.Remove(doc);
        }
    }


    /// <summary>
    ///     复合命令改变事件响应
    /// </summary>
    public static void RaiseBeginPropertiesChanged(bool canStopCompoundDo = true)
    {
        // Calls every document's handler, in subscription order, with the same flag; with no
        // registrations the field is null and nothing runs.
        if (GViewBeginCompoundDo != null)
            GViewBeginCompoundDo(canStopCompoundDo);
    }


    #region 复合命令结束

    /// <summary>
    ///     复合命令结束执行的事件
    /// </summary>
    public static Dictionary<string, GViewEndCompoundDoHandler> GViewEndDic = new Dictionary<string, GViewEndCompoundDoHandler>();

    private static GViewEndCompoundDoHandler GViewEndCompoundDo;

    /// <summary>
    /// Same lock-free add and remove as the begin event, on the end-of-compound field.
    /// </summary>
    public static event GViewEndCompoundDoHandler GViewEndCompoundDoEvent
    {
        add
        {
            GViewEndCompoundDoHandler comparandStop;
            var valueStop = GViewEndCompoundDo;
            do
            {
                comparandStop = valueStop;
                var combinedStop = (GViewEndCompoundDoHandler)Delegate.Combine(comparandStop, value);
                valueStop = Interlocked.CompareExchange(ref GViewEndCompoundDo, combinedStop, comparandStop);
            } while (valueStop != comparandStop);
        }
        remove
        {
            GViewEndCompoundDoHandler comparandStop;
            var valueStop = GViewEndCompoundDo;
            do
            {
                comparandStop = valueStop;
                var removeStop = (GViewEndCompoundDoHandler)Delegate.Remove(comparandStop, value);
                valueStop = Interlocked.CompareExchange(ref GViewEndCompoundDo, removeStop, comparandStop);
            } while (valueStop != comparandStop);
        }
    }


    /// <summary>
    ///     注册复合命令结束事件
    /// </summary>
    /// <param name="handler"></param>
    /// <param name="doc">复合命令的key</param>
    public static void RegisterGViewEndCompoundDo(GViewEndCompoundDoHandler handler, string doc)
    {
        // Same three outcomes as the begin registration, with the last two branches in swapped
        // order.
        if (!GViewEndDic.ContainsKey(doc))
        {
            GViewEndDic.Add(doc, handler);
            GViewEndCompoundDoEvent += handler;
        }
        else if (GViewEndDic[doc] != null)
        {
            // As in the begin registration, the incoming handler is the match source, so only
            // stored subscriptions with the same method are removed before the overwrite.
            UnregisterGViewEndCompoundDoHandlerEvent(handler, doc, false);
            GViewEndDic[doc] = handler;
            GViewEndCompoundDoEvent += handler;
        }
        else
        {
            GViewEndDic[doc] = handler;
            GViewEndCompoundDoEvent += handler;
        }
    }


    /// <summary>
    ///     取消注册复合命令结束事件
    /// </summary>
    /// <param name="handler"></param>
    /// <param name="doc">复合命令的key</param>
    /// <param name="disposing">是否在Dispose的时候调用</param>
    public static void UnregisterGViewEndCompoundDoHandlerEvent(GViewEndCompoundDoHandler handler, string doc,
        bool disposing)
    {
        if (GViewEndDic.ContainsKey(doc))
        {
            // For a key left in place by a non-disposing call, this is still the last handler
            // stored under it, so a later unregister can still find that subscription.
            var delList = GViewEndDic[doc].GetInvocationList();
            for (var i = 0; i < delList.Length; i++)
                if (delList[i].Method == handler.Method)
                    GViewEndCompoundDoEvent -= (GViewEndCompoundDoHandler)delList[i];

            if (disposing)
                GViewEndDic.Remove(doc);
        }
    }


    /// <summary>
    ///     复合命令结束事件执行
    /// </summary>
    public static void RaiseEndPropertiesChanged(bool canStopCompoundDo = true)
    {
        // Each subscriber receives the same canStopCompoundDo value, which is true when the caller
        // gives none.
        if (GViewEndCompoundDo != null)
            GViewEndCompoundDo(canStopCompoundDo);
    }

    #endregion


    #region 设置颜色锚点

    /// <summary>
    ///     设置woring Code颜色锚点执行的事件
    /// </summary>
    public static Dictionary<string, SetAnchorColors> SetAnchorColorsDic = new Dictionary<string, SetAnchorColors>();

    private static SetAnchorColors SetAnchorColorsHandler;

    /// <summary>
    /// Same compare-and-swap pattern, applied to the anchor-color field.
    /// </summary>
    public static event SetAnchorColors SetAnchorColorsEvent
    {
        add
        {
            SetAnchorColors comparandStop;
            var valueStop = SetAnchorColorsHandler;
            do
            {
                comparandStop = valueStop;
                var combinedStop = (SetAnchorColors)Delegate.Combine(comparandStop, value);
                valueStop = Interlocked.CompareExchange(ref SetAnchorColorsHandler, combinedStop, comparandStop);
            } while (valueStop != comparandStop);
        }
        remove
        {
            SetAnchorColors comparandStop;
            var valueStop = SetAnchorColorsHandler;
            do
            {
                comparandStop = valueStop;
                var removeStop = (SetAnchorColors)Delegate.Remove(comparandStop, value);
                valueStop = Interlocked.CompareExchange(ref SetAnchorColorsHandler, removeStop, comparandStop);
            } while (valueStop != comparandStop);
        }
    }


    /// <summary>
    ///     注册WorkingCode颜色锚点事件
    /// </summary>
    /// <param name="handler"></param>
    /// <param name="doc">程序执行的key</param>
    public static void RegisterSetAnchorColorsEvent(SetAnchorColors handler, string doc)
    {
        // Keeps one subscription per document: a second registration under the same key replaces
        // the first instead of adding to it.
        if (!SetAnchorColorsDic.ContainsKey(doc))
        {
            SetAnchorColorsDic.Add(doc, handler);
            SetAnchorColorsEvent += handler;
        }
        else if (SetAnchorColorsDic[doc] == null)
        {
            SetAnchorColorsDic[doc] = handler;
            SetAnchorColorsEvent += handler;
        }
        else
        {
            // This document's stored handler is passed as the match source here, not the incoming
            // handler, so its old subscription is taken off the shared event.
            UnregisterSetAnchorColorsEvent(SetAnchorColorsDic[doc], doc, false);
            SetAnchorColorsDic[doc] = handler;
            SetAnchorColorsEvent += handler;
        }
    }

    /// <summary>
    ///     取消注册WorkingCode颜色锚点事件
    /// </summary>
    /// <param name="handler"></param>
    /// <param name="doc">程序执行的key</param>
    /// <param name="disposing">是否在Dispose的时候调用</param>
    public static void UnregisterSetAnchorColorsEvent(SetAnchorColors handler, string doc, bool disposing)
    {
        if (SetAnchorColorsDic.ContainsKey(doc))
        {
            // When Register passes the stored handler in, that handler's own entry matches by
            // Method, so the previous subscription comes off.
            var delList = SetAnchorColorsDic[doc].GetInvocationList();
            for (var i = 0; i < delList.Length; i++)
                if (delList[i].Method == handler.Method)
                    SetAnchorColorsEvent -= (SetAnchorColors)delList[i];

            if (disposing)
                SetAnchorColorsDic.Remove(doc);
        }
    }


    /// <summary>
    ///     执行Working code颜色设定
    /// </summary>
    /// <param name="isClean">是否清除已有的颜色</param>
    public static void RaiseSetAnchorColorsEvent(bool isClean)
    {
        if (SetAnchorColorsHandler == null) return;

        // Every registered document's handler receives isClean; with no subscribers the method
        // returns at once.
        SetAnchorColorsHandler(isClean);
    }

    #endregion


    #region 设置锚点内容

    /// <summary>
    ///     设置Working code锚点内容执行的事件
    /// </summary>
    public static Dictionary<string, SetAnchorValue> SetAnchorValueDic = new Dictionary<string, SetAnchorValue>();

    private static SetAnchorValue SetAnchorValueHandler;

    /// <summary>
    /// Same lock-free add and remove as the other events, on the anchor-value field.
    /// </summary>
    public static event SetAnchorValue SetAnchorValueEvent
    {
        add
        {
            SetAnchorValue comparandStop;
            var valueStop = SetAnchorValueHandler;
            do
            {
                comparandStop = valueStop;
                var combinedStop = (SetAnchorValue)Delegate.Combine(comparandStop, value);
                valueStop = Interlocked.CompareExchange(ref SetAnchorValueHandler, combinedStop, comparandStop);
            } while (valueStop != comparandStop);
        }
        remove
        {
            SetAnchorValue comparandStop;
            var valueStop = SetAnchorValueHandler;
            do
            {
                comparandStop = valueStop;
                var removeStop = (SetAnchorValue)Delegate.Remove(comparandStop, value);
                valueStop = Interlocked.CompareExchange(ref SetAnchorValueHandler, removeStop, comparandStop);
            } while (valueStop != comparandStop);
        }
    }


    /// <summary>
    ///     注册Working code锚点内容事件
    /// </summary>
    /// <param name="handler"></param>
    /// <param name="doc">程序运行的key</param>
    public static void RegisterSetAnchorValueEvent(SetAnchorValue handler, string doc)
    {
        if (!SetAnchorValueDic.ContainsKey(doc))
        {
            SetAnchorValueDic.Add(doc, handler);
            SetAnchorValueEvent += handler;
        }
        else if (SetAnchorValueDic[doc] == null)
        {
            SetAnchorValueDic[doc] = handler;
            SetAnchorValueEvent += handler;
        }
        else
        {
            // This document's stored handler is the match source, so its old subscription is taken
            // off the shared event.
            UnregisterSetAnchorValueEvent(SetAnchorValueDic[doc], doc, false);
            SetAnchorValueDic[doc] = handler;
            SetAnchorValueEvent += handler;
        }
    }


    /// <summary>
    ///     取消Working code锚点内容注册事件
    /// </summary>
    /// <param name="handler"></param>
    /// <param name="doc">程序运行的key</param>
    /// <param name="disposing">是否在Dispose的时候调用</param>
    public static void UnregisterSetAnchorValueEvent(SetAnchorValue handler, string doc, bool disposing)
    {
        if (SetAnchorValueDic.ContainsKey(doc))
        {
            // Same matching as the for-loop versions above; the list is a snapshot taken before
            // any removal, so removals in the loop don't change what is visited.
            var delList = SetAnchorValueDic[doc].GetInvocationList();
            foreach (var del in delList)
                if (del.Method == handler.Method)
                    SetAnchorValueEvent -= (SetAnchorValue)del;

            if (disposing)
                SetAnchorValueDic.Remove(doc);
        }
    }


    /// <summary>
    ///     执行Working code锚点内容
    /// </summary>
    /// <param name="item"></param>
    public static void RaiseSetAnchorValueEvent(ref object item)
    {
        if (SetAnchorValueHandler == null) return;

        // item travels by reference through the whole invocation list, so each subscriber sees the
        // value left by the one before it and the caller gets the value left by the last. With no
        // subscribers, item comes back unchanged.
        SetAnchorValueHandler(ref item);
    }

    #endregion


    #region AnchorItem

    public static Dictionary<string, AnchorItem> SetAnchorItemDic = new Dictionary<string, AnchorItem>();

    private static AnchorItem SetAnchorItem;

    /// <summary>
    /// Same compare-and-swap pattern, applied to the anchor-item field.
    /// </summary>
    public static event AnchorItem AnchorItemEvent
    {
        add
        {
            AnchorItem comparandStop;
            var valueStop = SetAnchorItem;
            do
            {
                comparandStop = valueStop;
                var combinedStop = (AnchorItem)Delegate.Combine(comparandStop, value);
                valueStop = Interlocked.CompareExchange(ref SetAnchorItem, combinedStop, comparandStop);
            } while (valueStop != comparandStop);
        }
        remove
        {
            AnchorItem comparandStop;
            var valueStop = SetAnchorItem;
            do
            {
                comparandStop = valueStop;
                var removeStop = (AnchorItem)Delegate.Remove(comparandStop, value);
                valueStop = Interlocked.CompareExchange(ref SetAnchorItem, removeStop, comparandStop);
            } while (valueStop != comparandStop);
        }
    }


    /// <summary>
    ///     注册 Anchor Item 事件
    /// </summary>
    /// <param name="handler"></param>
    /// <param name="doc">程序运行的key</param>
    public static void RegisterAnchorItemEvent(AnchorItem handler, string doc)
    {
        // Same one-handler-per-document rule as the anchor-color registration.
        if (!SetAnchorItemDic.ContainsKey(doc))
        {
            SetAnchorItemDic.Add(doc, handler);
            AnchorItemEvent += handler;
        }
        else if (SetAnchorItemDic[doc] == null)
        {
            SetAnchorItemDic[doc] = handler;
            AnchorItemEvent += handler;
        }
        else
        {
            // This document's stored handler is the match source, so its old subscription is taken
            // off the shared event.
            UnregisterAnchorItemEvent(SetAnchorItemDic[doc], doc, false);
            SetAnchorItemDic[doc] = handler;
            AnchorItemEvent += handler;
        }
    }

    /// <summary>
    ///     取消 Anchor Item注册事件
    /// </summary>
    /// <param name="handler"></param>
    /// <param name="doc">程序运行的key</param>
    /// <param name="disposing">是否在Dispose的时候调用</param>
    public static void UnregisterAnchorItemEvent(AnchorItem handler, string doc, bool disposing)
    {
        if (SetAnchorItemDic.ContainsKey(doc))
        {
            // A key whose value is still held after a non-disposing call is read here like any
            // other.
            var delList = SetAnchorItemDic[doc].GetInvocationList();
            foreach (var del in delList)
                if (del.Method == handler.Method)
                    AnchorItemEvent -= (AnchorItem)del;

            if (disposing)
                SetAnchorItemDic.Remove(doc);
        }
    }


    /// <summary>
    ///     执行Anchor Item
    /// </summary>
    /// <param name="item"></param>
    public static void RaiseAnchorItemEvent(int selectedIndex, ref object item)
    {
        if (SetAnchorItem != null)
            SetAnchorItem(selectedIndex, ref item);
    }

    #endregion


    #region 清除Item

    public static Dictionary<string, RemoveItem> SetAnchorRemoveDic = new Dictionary<string, RemoveItem>();

    private static RemoveItem SetAnchorRemove;

    /// <summary>
    /// Same compare-and-swap pattern, applied to the item-removal field.
    /// </summary>
    public static event RemoveItem RemoveItemEvent
    {
        add
        {
            RemoveItem comparandStop;
            var valueStop = SetAnchorRemove;
            do
            {
                comparandStop = valueStop;
                var combinedStop = (RemoveItem)Delegate.Combine(comparandStop, value);
                valueStop = Interlocked.CompareExchange(ref SetAnchorRemove, combinedStop, comparandStop);
            } while (valueStop != comparandStop);
        }
        remove
        {
            RemoveItem comparandStop;
            var valueStop = SetAnchorRemove;
            do
            {
                comparandStop = valueStop;
                var removeStop = (RemoveItem)Delegate.Remove(comparandStop, value);
                valueStop = Interlocked.CompareExchange(ref SetAnchorRemove, removeStop, comparandStop);
            } while (valueStop != comparandStop);
        }
    }


    /// <summary>
    ///     注册 清除item事件
    /// </summary>
    /// <param name="handler"></param>
    /// <param name="doc">程序运行的key</param>
    public static void RegisterRemoveItemEvent(RemoveItem handler, string doc)
    {
        // Same one-handler-per-document rule as the other anchor registrations.
        if (!SetAnchorRemoveDic.ContainsKey(doc))
        {
            SetAnchorRemoveDic.Add(doc, handler);
            RemoveItemEvent += handler;
        }
        else if (SetAnchorRemoveDic[doc] == null)
        {
            SetAnchorRemoveDic[doc] = handler;
            RemoveItemEvent += handler;
        }
        else
        {
            // This document's stored handler is the match source, so its old subscription is taken
            // off the shared event.
            UnregisterRemoveItemEvent(SetAnchorRemoveDic[doc], doc, false);
            SetAnchorRemoveDic[doc] = handler;
            RemoveItemEvent += handler;
        }
    }

    /// <summary>
    ///     取消 清除Item注册事件
    /// </summary>
    /// <param name="handler"></param>
    /// <param name="doc">程序运行的key</param>
    /// <param name="disposing">是否在Dispose的时候调用</param>
    public static void UnregisterRemoveItemEvent(RemoveItem handler, string doc, bool disposing)
    {
        if (SetAnchorRemoveDic.ContainsKey(doc))
        {
            var delList = SetAnchorRemoveDic[doc].GetInvocationList();
            for (var i = 0; i < delList.Length; i++)
                if (delList[i].Method == handler.Method)
                    RemoveItemEvent -= (RemoveItem)delList[i];

            if (disposing)
                SetAnchorRemoveDic.Remove(doc);
        }
    }


    /// <summary>
    ///     执行 清除Item事件
    /// </summary>
    public static void RaiseRemoveItemEvent(object item, int parentLine = -1)
    {
        if (SetAnchorRemove == null) return;

        // parentLine is -1 when the caller gives none and reaches every subscriber unchanged,
        // alongside the same item object.
        SetAnchorRemove(item, parentLine);
    }

    #endregion


    public static EditorReference LateHighlight = null;


    #region 是否选中了PG

    private static SelectedPGInstance GetSelectedPG;

    /// <summary>
    /// Same compare-and-swap pattern, applied to the selected-instance query field, which has no
    /// per-document dictionary.
    /// </summary>
    public static event SelectedPGInstance GetSelectedPGInstance
    {
        add
        {
            SelectedPGInstance comparandStop;
            var valueStop = GetSelectedPG;
            do
            {
                comparandStop = valueStop;
                var combinedStop = (SelectedPGInstance)Delegate.Combine(comparandStop, value);
                valueStop = Interlocked.CompareExchange(ref GetSelectedPG, combinedStop, comparandStop);
            } while (valueStop != comparandStop);
        }
        remove
        {
            SelectedPGInstance comparandStop;
            var valueStop = GetSelectedPG;
            do
            {
                comparandStop = valueStop;
                var removeStop = (SelectedPGInstance)Delegate.Remove(comparandStop, value);
                valueStop = Interlocked.CompareExchange(ref GetSelectedPG, removeStop, comparandStop);
            } while (valueStop != comparandStop);
        }
    }


    /// <summary>
    ///     注册查询是否选中了PG
    /// </summary>
    /// <param name="handler"></param>
    public static void RegisterGetSelectedPGInstance(SelectedPGInstance handler)
    {
        // With no dictionary, any existing subscription whose method equals handler's is removed
        // first. Registering the same method again therefore replaces it instead of duplicating
        // it, and subscriptions with other methods stay.
        if (GetSelectedPG == null)
        {
            GetSelectedPGInstance += handler;
        }
        else
        {
            UnregisterGetSelectedPGInstance(handler);
            GetSelectedPGInstance += handler;
        }
    }


    /// <summary>
    ///     取消注册查询是否选中了PG
    /// </summary>
    /// <param name="handler"></param>
    public static void UnregisterGetSelectedPGInstance(SelectedPGInstance handler)
    {
        if (GetSelectedPG == null) return;

        // The invocation list is copied before the loop, so removing entries from the event while
        // iterating does not change which entries are visited.
        var delList = GetSelectedPG.GetInvocationList();
        for (var i = 0; i < delList.Length; i++)
            if (delList[i].Method == handler.Method)
                GetSelectedPGInstance -= (SelectedPGInstance)delList[i];
    }


    /// <summary>
    ///     执行查询是否选中了PG
    /// </summary>
    /// <returns></returns>
    public static object RaiseGetSelectedPGInstance()
    {
        // With several subscribers, each one is called and the result of the last one is returned;
        // with none, the result is null.
        if (GetSelectedPG != null) return GetSelectedPG();

        return null;
    }

    #endregion


    #region 加载datagrid时候，能够查询用户的自定义函数

    /// <summary>
    /// Matches the ResolveEventHandler signature. A null return means this handler could not supply
    /// the requested assembly.
    /// </summary>
    public static Assembly currentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
    {
        Assembly e = null;

        // Set before the branches because the extension scan at the end reuses FullDllPath for
        // whichever branch loaded e.
        var FullDllPath = Path.Combine(Paths.FunctionLibraryPath, "ValroVo.CustomLogic.UserFunction.dll");
        // This is a substring test on the full display name, so any requested name containing this
        // text takes this branch, whatever its version or culture.
        if (args.Name.Contains("ValroVo.CustomLogic.UserFunction"))
        {
            // If the user-function library file is missing, null is returned without trying the
            // other branches.
            if (!Paths.Exists(FullDllPath)) return e;

            // In remote mode the file is read whole through RStream into a byte array and loaded
            // from memory, so the assembly carries no file location. Locally, LoadFile loads it
            // from the path.
            if (ConfigSuite.RuntimeConfiguration.Program.IsRemote)
            {
                var streamRemote = new RStream(FullDllPath, null, false);
                var partConnBytesRemote = new byte[streamRemote.Length];
                // The buffer is sized from the stream length, and the cast to int limits a single
                // read to int range.
                streamRemote.Read(partConnBytesRemote, 0, (int)streamRemote.Length);
                streamRemote.Close();
                streamRemote.Dispose();
                streamRemote = null;
                e = Assembly.Load(partConnBytesRemote);
            }
            else
            {
                e = Assembly.LoadFile(FullDllPath);
            }
        }
        else if (LogicalHelper.IsAssemblyLoaded(args.Name))
        {
            // An assembly already loaded under this name is returned instead of loading a second
            // copy from disk.
            return LogicalHelper.GetLoadedAssembly(args.Name);
        }
        else if (args.Name.StartsWith("System.Net.Sockets.resources"))
        {
            // Requests for this resource name get null, so no file search is made for them.
            return e;
        }
        else
        {
            var dllDirArr = args.Name.Split(',');
            if (dllDirArr.Length == 0) return e;

            FullDllPath = Path.Combine(Paths.NetControlPath, dllDirArr[0]);
            // If no file with that exact name is in the control folder, null is returned.
            if (!Paths.Exists(FullDllPath)) return e;

            // Same remote/local choice as the user-function branch: bytes through RStream when
            // remote, LoadFile otherwise.
            if (ConfigSuite.RuntimeConfiguration.Program.IsRemote)
            {
                var streamLocalRemote = new RStream(FullDllPath, null, false);
                var partConnBytesLocalRemote = new byte[streamLocalRemote.Length];
                streamLocalRemote.Read(partConnBytesLocalRemote, 0, (int)streamLocalRemote.Length);
                streamLocalRemote.Close();
                streamLocalRemote.Dispose();
                streamLocalRemote = null;
                e = Assembly.Load(partConnBytesLocalRemote);
            }
            else
            {
                e = Assembly.LoadFile(FullDllPath);
            }
        }

        // Every branch that loaded nothing ends here with null, and the extension scan is skipped.
        if (e == null) return e;

        // If any public static method in the loaded assembly carries ExtensionAttribute, the
        // result is replaced by a LoadFrom of FullDllPath when that file exists on local disk;
        // otherwise the loaded assembly is kept. The first such method decides, so the scan stops
        // there.
        foreach (var type in e.GetTypes())
        foreach (var method in type.GetMethods(BindingFlags.Static | BindingFlags.Public))
            if (method.GetCustomAttributes(typeof(ExtensionAttribute), true).Length > 0)
            {
                if (File.Exists(FullDllPath))
                    return Assembly.LoadFrom(FullDllPath);

                return e;
            }

        // No public static method in the assembly carries ExtensionAttribute, so the assembly
        // loaded above is returned as it is.
        return e;
    }

    #endregion
}
