/*
 * Declares a callback type that takes a start date, a day count, a source tag name, a value count
 * and a target tag, and returns nothing.
 */
using System;

namespace ZentaDex.Libs
{
    public delegate void LoadHistoryToTagHandler(DateTime startDate, int daysCount, string sourceTagName, long numberOfValues, Kernel.Tag.ITypeString tag);
}
