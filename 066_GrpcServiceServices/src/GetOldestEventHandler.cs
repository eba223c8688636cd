/*
 * Declares a delegate with no parameters whose only output is a DateTime value.
 */
namespace GrpcService.Services;

public delegate DateTime GetOldestEventHandler();
