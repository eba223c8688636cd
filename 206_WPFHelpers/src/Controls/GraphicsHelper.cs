/*
 * A static registry through which other code supplies windows by screen name: callers register
 * MsgHandler delegates, and GetScreen invokes them to obtain a Window for a screen and optional
 * tags. The event's add and remove accessors update the shared delegate field with a
 * compare-exchange retry loop, so concurrent changes are not lost.
 */
using System.Collections.Generic;
using System.Windows;

namespace WPFHelpers.Controls;

public class GraphicsHelper
{
    public delegate Window MsgHandler(string screen, Dictionary<string, string?>? tags = null);

    private static MsgHandler? GetGraphicHandlers;

    public static event MsgHandler GetGraphic
    {
        add
        {
            MsgHandler? f;
            MsgHandler? g;

            f = GetGraphicHandlers;
            // Retry until no other thread changed the field between reading it and swapping in the
            // combined delegate.
            do
            {
                g = f;
                MsgHandler? u = g + value;
                f = System.Threading.Interlocked.CompareExchange(ref GetGraphicHandlers, u, g);
            } while (f != g);
        }
        remove
        {
            MsgHandler? f;
            f = GetGraphicHandlers;
            MsgHandler? u;
            MsgHandler? g;
            do
            {
                {
                    u = f;
                    g = (MsgHandler?)System.Delegate.Remove(u, value);
                }
                f = System.Threading.Interlocked.CompareExchange(ref GetGraphicHandlers, g, u);
            } while (f != u);
        }
    }

    public static Window? GetScreen(string screen, Dictionary<string, string?>? tags = null)
    {
        // Assumes a handler is registered; with several, each is called and the last one's window
        // is returned.
        return GetGraphicHandlers!(screen, tags);
    }

    public static void RegisterGetScreen(MsgHandler handler)
    {
        // Removing any handler with the same method first means registering again replaces it
        // rather than adding a duplicate.
        if (GetGraphicHandlers != null)
            UnregisterGetScreen(handler);
        GetGraphic += handler;
    }

    public static void UnregisterGetScreen(MsgHandler handler)
    {
        // Matches by method only, so handlers for that method on different target objects are all
        // removed.
        if (GetGraphicHandlers != null)
            foreach (MsgHandler h in GetGraphicHandlers.GetInvocationList())
                if (h.Method == handler.Method)
                {
                    GetGraphic -= h;
                }
    }
}
