/*
 * Declares a delegate that takes a list of tag names rather than one tag and returns a single flat
 * array.
 */
using Kernel.History;

namespace GrpcService.Services;

public delegate HistoryItem[] GetTagsHistoryHandler(List<string> tagsName, DateTime start, DateTime end,long interval);
