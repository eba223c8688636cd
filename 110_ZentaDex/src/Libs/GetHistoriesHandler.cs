/*
 * Declares a callback type that returns history items for a list of tag names between two dates.
 */
using System;
using System.Collections.Generic;
using Kernel.History;

namespace ZentaDex.Libs
{
    public delegate HistoryItem[] GetHistorisHandler(List<string> tagsName, DateTime start, DateTime end, long interval);
}
