/*
 * Declares a delegate that takes tag names and dates and returns history items grouped in lists
 * under string keys.
 */
using Kernel.History;
namespace GrpcService.Services;
public delegate Dictionary<string, List<HistoryItem>> GetDiscrepantHistoryHandler(List<string> tagNames, DateTime startDate, DateTime endDate);
