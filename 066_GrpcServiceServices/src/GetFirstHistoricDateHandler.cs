/*
 * Declares a delegate that takes one tag name and returns a single DateTime.
 */
namespace GrpcService.Services;

public delegate DateTime GetFirstHistoricDateHandler(string tagName);
