/*
 * Declares delegate types that take no arguments and return nothing, so a handler gets no data
 * from the call and must draw any state it needs from its own fields or captured variables.
 */
namespace GrpcService.Services;

public delegate void GetProjectPathChangedHandler();

public delegate void StartSecondaryAloneHandler();

public delegate void ActivateRuntimeHandler();
public delegate void DeactivateRuntimeHandler();

public delegate void ActivateRedundancyHandler();
public delegate void DeactivateRedundancyHandler();

public delegate void ProjectSavedHandler();
public delegate void StandByHandler();

public delegate void NotifyPlayerStarted();
