/*
 * Declares a callback type that returns history items for a single tag name between two dates.
 */
using System;
using Kernel.History;

namespace ZentaDex.Libs
{
    public delegate HistoryItem[] GetHistoryHandler(string tagName, DateTime start, DateTime end, long interval);
}
