/*
 * Holds an externally supplied callback that reports an item index; ItemIndex and GetIndex invoke
 * it and give 0 when none is set. The event accessors swap the delegate in a compare-exchange
 * retry loop, so concurrent adds and removes don't overwrite each other. RegisterGetItemIndex
 * drops existing handlers for the same method before adding the new one.
 */
#region Using Directives

using Kernel.Logic;

using System;
using System.Threading;

#endregion

namespace EventsEditor.Controls;

public class WrapperAutomationModel
{
    //register from the outside

    public delegate int GetItemIndexHandler();
    private GetItemIndexHandler GetItemIndexCallback;

    public int ItemIndex
    {
        get
        {
            int result = 0;
            if (GetItemIndexCallback != null)
            {
                // When several handlers are combined, only the last one's return value is kept.
                result = GetItemIndexCallback();
            }
            return result;
        }
    }

    public int GetIndex()
    {
        return ItemIndex;
    }

    public event GetItemIndexHandler GetItemIndex
    {
        add
        {
            GetItemIndexHandler prevHandler;
            GetItemIndexHandler newHandler;
            do
            {
                prevHandler = GetItemIndexCallback;
                newHandler = (GetItemIndexHandler)Delegate.Combine(prevHandler, value);
            }
            while (Interlocked.CompareExchange(ref GetItemIndexCallback, newHandler, prevHandler) != prevHandler);
        }

        remove
        {
            GetItemIndexHandler prevHandler;
            GetItemIndexHandler newHandler;
            do
            {
                prevHandler = GetItemIndexCallback;
                newHandler = (GetItemIndexHandler)Delegate.Remove(prevHandler, value);
            }
            while (Interlocked.CompareExchange(ref GetItemIndexCallback, newHandler, prevHandler) != prevHandler);
        }
    }

    public WrapperAutomationModel()
    {
    }
    public void RegisterGetItemIndex(GetItemIndexHandler handler)
    {
        if (Kernel.Logic.LogicalCompiler.ValidatingApplication)
        {
            return;
        }
        if (GetItemIndexCallback != null)
        {
            // Removes any handler with the same method, whatever its target instance, so
            // re-registering replaces rather than stacks.
            UnregisterGetItemIndex(handler);
        }
        GetItemIndex += handler;
    }
    public void UnregisterGetItemIndex(GetItemIndexHandler handler)
    {
        if (GetItemIndexCallback == null)
        {
            return;
        }
        // GetInvocationList returns an array snapshot, so removing handlers inside the loop is
        // allowed.
        foreach (Delegate del in GetItemIndexCallback.GetInvocationList())
        {
            if (del.Method == handler.Method)
            {
                GetItemIndex -= (GetItemIndexHandler)del;
            }
        }
    }

}
