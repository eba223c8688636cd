/*
 * Declares a delegate that takes one tag, start and end times and a long interval, and returns an
 * array.
 */
using Kernel.History;

namespace GrpcService.Services;

public delegate HistoryItem[] GetHistoryHandler(string tagName, DateTime start, DateTime end,long interval);
