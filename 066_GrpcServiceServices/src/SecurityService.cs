/*
 * Exposes user-management and login operations over gRPC, mostly by passing request fields to
 * static SVSecurity methods and returning the bool, int or string they give back. Login, Logoff
 * and CurrentUser act on state held by SVSecurity; this class keeps none of its own. GetAllUsers
 * reads users directly from the current project settings and converts them with ConvertProtobuf,
 * and AuditLog forwards to AuditHelper. ChangeUserPassword is the handler with its own logic: it
 * chooses a local or domain path, falls back to a local change when the domain does not know the
 * user, and logs any error that remains. The object-permission, e-signature and GetIObjectSecurity
 * handlers throw NotImplementedException, which the caller sees as a failed call.
 */
using Grpc.Core;
using GrpcProto.Protos;
using ZentaDex.Libs;
using ConfigSuite.ProjectSettings;
using GrpcService.HelpersGrpc;
using Kernel.Helpers;
using Kernel.Messages;
using Kernel.Security;

namespace GrpcService.Services;

public class SecurityService : GrpcProto.Protos.Security.SecurityBase
{
    private readonly ILogger<SecurityService> _logger;

    public SecurityService(ILogger<SecurityService> logger)
    {
        _logger = logger;
    }

    /// <summary>
    /// No credentials are read from the request, so the outcome depends entirely on
    /// SVSecurity.Login().
    /// </summary>
    public override Task<LoginReply> Login(LoginRequest request, ServerCallContext context)
    {
            return Task.FromResult(new LoginReply
            {
                HasLogged = SVSecurity.Login()
            });
    }

    /// <summary>
    /// Login1 through Login4 differ only in which fields they forward. Login1 sends the name,
    /// Login2 the name and password, Login3 the name and domain flag, and Login4 all three.
    /// </summary>
    public override Task<Login1Reply> Login1(Login1Request request, ServerCallContext context)
    {
            return Task.FromResult(new Login1Reply
            {
                HasLogged = SVSecurity.Login(request.UserName)
            });
    }

    public override Task<Login2Reply> Login2(Login2Request request, ServerCallContext context)
    {
            return Task.FromResult(new Login2Reply
            {
                HasLogged = SVSecurity.Login(request.UserName, request.SPassword)
            });
    }

    public override Task<Login3Reply> Login3(Login3Request request, ServerCallContext context)
    {
            return Task.FromResult(new Login3Reply
            {
                HasLogged = SVSecurity.LoginIsDomain(request.UserName, request.BIsDomainUser)
            });
    }

    public override Task<Login4Reply> Login4(Login4Request request, ServerCallContext context)
    {
            return Task.FromResult(new Login4Reply
            {
                HasLogged = SVSecurity.Login(request.UserName, request.SPassword, request.BIsDomainUser)
            });
    }

    public override Task<LoginLocalReply> LoginLocal(LoginLocalRequest request, ServerCallContext context)
    {
            // The last two arguments are always passed as null from this endpoint.
            return Task.FromResult(new LoginLocalReply
            {
                HasLogged = SVSecurity.LoginLocal(request.UserName, request.SPassword, request.BIsDomainUser, null, null)
            });
    }

    public override Task<LogoffReply> Logoff(LogoffRequest request, ServerCallContext context)
    {
            // The reply is empty, so the caller gets no indication of whether a user was logged
            // in.
            SVSecurity.Logoff();
            return Task.FromResult(new LogoffReply());
    }

    public override Task<CurrentUserReply> CurrentUser(CurrentUserRequest request, ServerCallContext context)
    {
            return Task.FromResult(new CurrentUserReply
            {
                CurrentUser = SVSecurity.CurrentUser()
            });
    }

    public override Task<AddUserReply> AddUser(AddUserRequest request, ServerCallContext context)
    {
            bool hasAdded = SVSecurity.AddUser(request.SName, request.SLogin, request.SPassword, request.SProfile);
            return Task.FromResult(new AddUserReply
            {
                HasAdded = hasAdded
            });
    }

    public override Task<RemoveUserReply> RemoveUser(RemoveUserRequest request, ServerCallContext context)
    {
            bool hasRemoved = SVSecurity.RemoveUser(request.SName);
            return Task.FromResult(new RemoveUserReply
            {
                HasRemoved = hasRemoved
            });
    }

    public override Task<AllProfilesReply> AllProfiles(AllProfilesRequest request, ServerCallContext context)
    {
            return Task.FromResult(new AllProfilesReply
            {
                Profiles = { SVSecurity.AllProfiles() }
            });
    }

    public override Task<ProfileCountReply> ProfileCount(ProfileCountRequest request, ServerCallContext context)
    {
            return Task.FromResult(new ProfileCountReply
            {
                NumberOfProfiles = SVSecurity.ProfileCount()
            });
    }

    public override Task<GetAllUsersReply> GetAllUsers(GetAllUsersRequest request, ServerCallContext context)
    {
            // ToList takes a snapshot of the project users before they are converted to protobuf
            // messages.
            List<ConfigSuite.Security.User> allUsers = ProjectSettingsHandler.CurrentProjectSetting.Users.ToList();
            return Task.FromResult(new GetAllUsersReply
            {
                Users = { ConvertProtobuf.ConvertToUsersProto(allUsers) }
            });
    }

    public override Task<ChangeUserProfileReply> ChangeUserProfile(ChangeUserProfileRequest request, ServerCallContext context)
    {
            bool hasChanged = SVSecurity.ChangeUserProfile(request.UserName, request.ProfileName);
            return Task.FromResult(new ChangeUserProfileReply
            {
                HasChanged = hasChanged
            });
    }

    public override Task<ChangeUserPasswordReply> ChangeUserPassword(ChangeUserPasswordRequest request, ServerCallContext context)
    {
            bool hasChanged;
            // The path is chosen from the request fields. An empty Domain with an empty
            // OldPassword uses the two-argument change, and an empty Domain with OldPassword set
            // uses the three-argument change. A non-empty Domain, for example "corp", goes through
            // SecurityHandler instead.
            if (string.IsNullOrEmpty(request.Domain))
            {
                if (string.IsNullOrEmpty(request.OldPassword))
                {
                    hasChanged = SVSecurity.ChangeUserPassword(request.UserName, request.NewPassword);
                }
                else
                {
                    hasChanged = SVSecurity.ChangeUserPassword(request.UserName, request.OldPassword, request.NewPassword);
                }
            }
            else
            {
                // Proto3 string fields cannot carry null, so the "#SV_NULL#" marker is how a
                // caller asks for a null domain password; any other value, including empty, is
                // passed as is.
                string DomainPassword = ((request.DomainPassword == "#SV_NULL#") ? null : request.DomainPassword);
                // Error starts empty and is filled through ref by SecurityHandler, so a non-empty
                // value afterwards means there is something to report.
                string Error = "";
                hasChanged = SecurityHandler.ChangeUserPassword(ref Error, request.UserName, request.OldPassword, request.NewPassword, request.Domain, DomainPassword, false);
                // This is an exact text match; only this message triggers the fallback to a
                // project user whose Login equals the requested name. That user's password is then
                // changed locally, keyed by the user's Name rather than the login.
                if (Error == "Domain does not have this user")
                {
                    // FirstOrDefault gives null when no login matches, and hasChanged then keeps
                    // the domain result.
                    ConfigSuite.Security.User user = ProjectSettingsHandler.Users.FirstOrDefault(user => user.Login == request.UserName);
                    if (user != null)
                    {
                        hasChanged = SVSecurity.ChangeUserPassword(user.Name, request.NewPassword);
                        if (hasChanged)
                        {
                            // Clearing Error on a successful fallback stops the warning below. If
                            // the fallback fails, the domain message stays and is logged.
                            Error = "";
                        }
                    }
                }

                // The reply carries only the bool, so the error text reaches the runtime log as a
                // warning, never the caller.
                if (!string.IsNullOrEmpty(Error))
                {
                    RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Warning, RuntimeSource.Security, Error);
                }
            }

            return Task.FromResult(new ChangeUserPasswordReply
            {
                HasChanged = hasChanged
            });
    }

    public override Task<AuditLogReply> AuditLog(AuditLogRequest request, ServerCallContext context)
    {
            // Audit entries are written by AuditHelper, not SVSecurity; its bool is returned as
            // is.
            bool hasLogged = AuditHelper.AuditLog(request.UserName, request.Message, request.Action, request.Comment);
            return Task.FromResult(new AuditLogReply
            {
                HasLogged = hasLogged
            });
    }

    public override Task<GetObjectCanDoAction1Reply> GetObjectCanDoAction1(GetObjectCanDoAction1Request request, ServerCallContext context)
    {
            // Every call throws, and the same holds for the seven handlers below and for
            // GetIObjectSecurity.
            throw new NotImplementedException("This functionality has not been implemented on Linux yet. Please contact support for assistance.");
    }

    public override Task<GetObjectCanDoAction2Reply> GetObjectCanDoAction2(GetObjectCanDoAction2Request request, ServerCallContext context)
    {
            throw new NotImplementedException("This functionality has not been implemented on Linux yet. Please contact support for assistance.");
    }

    public override Task<SetObjectCanDoAction1Reply> SetObjectCanDoAction1(SetObjectCanDoAction1Request request, ServerCallContext context)
    {
            throw new NotImplementedException("This functionality has not been implemented on Linux yet. Please contact support for assistance.");
    }

    public override Task<SetObjectCanDoAction2Reply> SetObjectCanDoAction2(SetObjectCanDoAction2Request request, ServerCallContext context)
    {
            throw new NotImplementedException("This functionality has not been implemented on Linux yet. Please contact support for assistance.");
    }

    public override Task<GetObjectCanESign1Reply> GetObjectCanESign1(GetObjectCanESign1Request request, ServerCallContext context)
    {
            throw new NotImplementedException("This functionality has not been implemented on Linux yet. Please contact support for assistance.");
    }

    public override Task<GetObjectCanESign2Reply> GetObjectCanESign2(GetObjectCanESign2Request request, ServerCallContext context)
    {
            throw new NotImplementedException("This functionality has not been implemented on Linux yet. Please contact support for assistance.");
    }

    public override Task<SetObjectCanESign1Reply> SetObjectCanESign1(SetObjectCanESign1Request request, ServerCallContext context)
    {
            throw new NotImplementedException("This functionality has not been implemented on Linux yet. Please contact support for assistance.");
    }

    public override Task<SetObjectCanESign2Reply> SetObjectCanESign2(SetObjectCanESign2Request request, ServerCallContext context)
    {
            throw new NotImplementedException("This functionality has not been implemented on Linux yet. Please contact support for assistance.");
    }

    public override Task<GetInitialUserReply> GetInitialUser(GetInitialUserRequest request, ServerCallContext context)
    {
            return Task.FromResult(new GetInitialUserReply
            {
                Username = SVSecurity.GetInitialUser()
            });
    }

    public override Task<SetInitialUserReply> SetInitialUser(SetInitialUserRequest request, ServerCallContext context)
    {
            // The integer status from SVSecurity is returned without interpretation.
            int status = SVSecurity.SetInitialUser(request.UserName);
            return Task.FromResult(new SetInitialUserReply
            {
                Status = status
            });
    }

    public override Task<GetIObjectSecurityReply> GetIObjectSecurity(GetIObjectSecurityRequest request, ServerCallContext context)
    {
            throw new NotImplementedException("This functionality has not been implemented on Linux yet. Please contact support for assistance.");
    }
}
