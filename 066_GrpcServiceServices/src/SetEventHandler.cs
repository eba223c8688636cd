/*
 * Declares a void delegate that accepts one EventItem and returns nothing to the caller.
 */
using Kernel.Alarm;

namespace GrpcService.Services;
public delegate void SetEventHandler(EventItem eventItem);
