/*
 * Bridges the security subsystem to gRPC: login and logoff, user and profile management, password
 * changes, audit logging, per-object action and e-signature permissions, the initial user, and
 * object security lookup. Most handlers read fields from the request, forward them to a static
 * SVSecurity method, and copy the bool, int, string or collection result into a new reply inside
 * an already completed task. All work runs synchronously on the calling thread. A few paths read
 * project settings directly or go through SecurityHandler, AuditHelper or EsignHelper instead. The
 * class keeps no state besides its logger, so any login or permission state lives in the static
 * helpers it calls.
 */
using Grpc.Core;
using Kernel.Helpers;
using ZentaDex.Libs;
using ConfigSuite.ProjectSettings;
using GrpcProto.Protos;
using Graphics.Helpers;
using Microsoft.Extensions.Logging;
using Kernel.Security;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Kernel.Messages;
using ConfigSuite.Security;

namespace GrpcService.Services
{
    public class SecurityService : Security.SecurityBase
    {
        private readonly ILogger<SecurityService> _logger;
        public SecurityService(ILogger<SecurityService> logger)
        {
            _logger = logger;
        }

        /// <summary>
        /// The Login variants differ only in which request fields they forward. Login takes none,
        /// Login1 the user name, Login2 the name and password, and Login4 the name, password and
        /// domain flag. Login3 instead calls LoginIsDomain with the name and domain flag. Each
        /// reply carries the returned flag in HasLogged.
        /// </summary>
        public override Task<LoginReply> Login(LoginRequest request, ServerCallContext context)
        {
            return Task.FromResult(new LoginReply
            {
                HasLogged = SVSecurity.Login()
            }) ;
        }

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
            // Forwards the same three fields as Login4 and passes null for the last two parameters
            // of LoginLocal.
            return Task.FromResult(new LoginLocalReply
            {
                HasLogged = SVSecurity.LoginLocal(request.UserName, request.SPassword, request.BIsDomainUser, null, null)
            });
        }

        public override Task<LogoffReply> Logoff(LogoffRequest request, ServerCallContext context)
        {
            // Logoff returns nothing, so the reply is empty and carries no success flag.
            SVSecurity.Logoff();
            return Task.FromResult(new LogoffReply
            {
            });
        }

        public override Task<CurrentUserReply> CurrentUser(CurrentUserRequest request, ServerCallContext context)
        {
            return Task.FromResult(new CurrentUserReply
            {
                CurrentUser=  SVSecurity.CurrentUser()
            });
        }

        public override Task<AddUserReply> AddUser(AddUserRequest request, ServerCallContext context)
        {
            bool _result = SVSecurity.AddUser(request.SName, request.SLogin, request.SPassword, request.SProfile);
            return Task.FromResult(new AddUserReply
            {
                HasAdded= _result
            });
        }

        public override Task<RemoveUserReply> RemoveUser(RemoveUserRequest request, ServerCallContext context)
        {
            // The user is identified by SName alone, while AddUser above also takes a login,
            // password and profile.
            bool _result = SVSecurity.RemoveUser(request.SName);
            return Task.FromResult(new RemoveUserReply
            {
                HasRemoved = _result
            });
        }

        public override Task<AllProfilesReply> AllProfiles(AllProfilesRequest request, ServerCallContext context)
        {
            // The collection initializer adds every item returned by AllProfiles to the reply's
            // repeated Profiles field.
            return Task.FromResult(new AllProfilesReply
            {
                Profiles={SVSecurity.AllProfiles()}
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
            // Users are read straight from the current project settings rather than through
            // SVSecurity. HelpersGrpc.ConvertProtobuf then converts them to protobuf messages.
            List<ConfigSuite.Security.User> _Users  = ProjectSettingsHandler.CurrentProjectSetting.Users.ToList();
            return Task.FromResult(new GetAllUsersReply
            {
                Users= { HelpersGrpc.ConvertProtobuf.ConvertToUsersProto(_Users) }
            });
        }

        public override Task<ChangeUserProfileReply> ChangeUserProfile(ChangeUserProfileRequest request, ServerCallContext context)
        {
            bool _result = SVSecurity.ChangeUserProfile(request.UserName, request.ProfileName);

            return Task.FromResult(new GrpcProto.Protos.ChangeUserProfileReply
            {
                HasChanged = _result
            });
        }

        /// <summary>
        /// Takes one of two paths. Without a domain, SVSecurity changes the password from the user
        /// name and new password alone, and OldPassword is ignored. With a domain, SecurityHandler
        /// attempts the change and reports problems through a ref message, and one specific message
        /// triggers a local fallback.
        /// </summary>
        public override Task<ChangeUserPasswordReply> ChangeUserPassword(ChangeUserPasswordRequest request, ServerCallContext context)
        {
            bool _result;
            if (string.IsNullOrEmpty(request.Domain))
            {
                _result = SVSecurity.ChangeUserPassword(request.UserName, request.NewPassword);
            }
            else
            {
                // The literal "#SV_NULL#" lets a client send a null domain password, because a
                // proto string field cannot carry null. Any other value, including an empty
                // string, is passed through unchanged.
                string domainPassword = request.DomainPassword == "#SV_NULL#" ? null : request.DomainPassword;
                string message = "";

                // The message starts empty, so only text that SecurityHandler writes into it can
                // reach the warning log below. The last argument is always false here.
                _result = SecurityHandler.ChangeUserPassword(ref message, request.UserName, request.OldPassword,
                request.NewPassword, request.Domain, domainPassword, false);

                // Only this exact text triggers the fallback. The user is looked up in the
                // project's user list by Login, and the password is then changed through
                // SVSecurity using that user's Name. If no user has that login, _result and the
                // message stay as SecurityHandler left them.
                if (message == "Domain does not have this user")
                {
                    ConfigSuite.Security.User user = ProjectSettingsHandler.Users.FirstOrDefault(u => u.Login == request.UserName);
                    if (user != null)
                    {
                        _result = SVSecurity.ChangeUserPassword(user.Name, request.NewPassword);
                        if (_result)
                        {
                            // Clearing the message after a successful fallback keeps the domain
                            // miss out of the warning log. If the fallback fails, the message is
                            // kept and logged.
                            message = "";
                        }
                    }
                }
                if (!string.IsNullOrEmpty(message))
                {
                    // A leftover message is only logged as a warning; the client still receives
                    // nothing but the bool.
                    RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.warning, RuntimeSource.Kernel, message);
                }
            }
            return Task.FromResult(new ChangeUserPasswordReply
            {
                HasChanged = _result
            });
        }

        public override Task<AuditLogReply> AuditLog(AuditLogRequest request, ServerCallContext context)
        {
            bool result = AuditHelper.AuditLog(request.UserName, request.Message, request.Action, request.Comment);
            return Task.FromResult(new AuditLogReply
            {
                HasLogged = result
            });
        }

        public override Task<GetObjectCanDoAction1Reply> GetObjectCanDoAction1(GetObjectCanDoAction1Request request, ServerCallContext context)
        {
            bool result = SVSecurity.GetObjectCanDoAction(request.DocName, request.ObjectName, request.ProfileName);
            return Task.FromResult(new GetObjectCanDoAction1Reply
            {
                CanDoAction = result
            });
        }

        public override Task<GetObjectCanDoAction2Reply> GetObjectCanDoAction2(GetObjectCanDoAction2Request request, ServerCallContext context)
        {
            GetObjectCanDoAction2Reply _reply = new GetObjectCanDoAction2Reply();

            // Each key/value pair of the map that SVSecurity returns for this document and object
            // is copied into the reply's protobuf map.
            foreach (var item in SVSecurity.GetObjectCanDoAction(request.DocName, request.ObjectName))
            {
                _reply.DicObjectCanDoAction.Add(item.Key, item.Value);
            }

            return Task.FromResult(_reply);
        }

        public override Task<SetObjectCanDoAction1Reply> SetObjectCanDoAction1(SetObjectCanDoAction1Request request, ServerCallContext context)
        {
            SVSecurity.SetObjectCanDoAction(request.DocName, request.ObjectName, request.ProfileName, request.Permission);
            return Task.FromResult(new SetObjectCanDoAction1Reply
            {
            });
        }

        /// <summary>
        /// ProfilesAndPermissions is a '|'-separated list of "profile,flag" pairs. For
        /// "Admin,true|Operator, FALSE" the loop builds {Admin: true, Operator: false}. The flag is
        /// trimmed and lower-cased and counts as true only if it then equals "true", so "yes" or
        /// "1" give false, and any text after a second comma is ignored. The profile name is not
        /// trimmed. An entry without a comma, including an empty input, throws
        /// IndexOutOfRangeException. A repeated profile name makes Dictionary.Add throw
        /// ArgumentException. In both cases SetObjectCanDoAction is never reached.
        /// </summary>
        public override Task<SetObjectCanDoAction2Reply> SetObjectCanDoAction2(SetObjectCanDoAction2Request request, ServerCallContext context)
        {
            var Profiles = request.ProfilesAndPermissions.Split('|');
            Dictionary<string, bool> _profilesAndPermissions = new Dictionary<string, bool>();

            for (int i = 0; i < Profiles.Length; i++)
            {
                _profilesAndPermissions.Add
                    (
                        Profiles[i].Split(',')[0],
                        Profiles[i].Split(',')[1].ToLower().Trim() == "true"
                    );
            }

            SVSecurity.SetObjectCanDoAction(request.DocName, request.ObjectName, _profilesAndPermissions);
            return Task.FromResult(new SetObjectCanDoAction2Reply
            {
            });
        }

        public override Task<GetObjectCanESign1Reply> GetObjectCanESign1(GetObjectCanESign1Request request, ServerCallContext context)
        {
            bool result = SVSecurity.GetObjectCanESign(request.DocName, request.ObjectName, request.ProfileName);
            return Task.FromResult(new GetObjectCanESign1Reply
            {
                CanESign = result
            });
        }

        public override Task<GetObjectCanESign2Reply> GetObjectCanESign2(GetObjectCanESign2Request request, ServerCallContext context)
        {
            GetObjectCanESign2Reply _reply = new GetObjectCanESign2Reply();

            // Same entry-by-entry copy as GetObjectCanDoAction2, applied to the e-signature map.
            foreach (var item in SVSecurity.GetObjectCanESign(request.DocName, request.ObjectName))
            {
                _reply.DicObjectCanESign.Add(item.Key, item.Value);
            }

            return Task.FromResult(_reply);
        }

        public override Task<SetObjectCanESign1Reply> SetObjectCanESign1(SetObjectCanESign1Request request, ServerCallContext context)
        {
            SVSecurity.SetObjectCanESign(request.DocName, request.ObjectName, request.ProfileName, request.Permission);
            return Task.FromResult(new SetObjectCanESign1Reply
            {
            });
        }

        public override Task<SetObjectCanESign2Reply> SetObjectCanESign2(SetObjectCanESign2Request request, ServerCallContext context)
        {
            // Parses ProfilesAndPermissions exactly as SetObjectCanDoAction2 does, with the same
            // results and exceptions, then applies the map as e-signature permissions.
            var Profiles = request.ProfilesAndPermissions.Split('|');
            Dictionary<string, bool> _profilesAndPermissions = new Dictionary<string, bool>();

            for (int i = 0; i < Profiles.Length; i++)
            {
                _profilesAndPermissions.Add
                    (
                        Profiles[i].Split(',')[0],
                        Profiles[i].Split(',')[1].ToLower().Trim() == "true"
                    );
            }

            SVSecurity.SetObjectCanESign(request.DocName, request.ObjectName, _profilesAndPermissions);

            return Task.FromResult(new SetObjectCanESign2Reply
            {
            });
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
            // The int status from SetInitialUser is returned unchanged; SVSecurity defines what
            // its values mean.
            int status = SVSecurity.SetInitialUser(request.UserName);
            return Task.FromResult(new GrpcProto.Protos.SetInitialUserReply
            {
                Status = status
            });
        }

        public override Task<GetIObjectSecurityReply> GetIObjectSecurity(GetIObjectSecurityRequest request, ServerCallContext context)
        {
            GetIObjectSecurityReply _reply = new GetIObjectSecurityReply();
            IObjectSecurity _findedObject = EsignHelper.GetEsignObject(request.DocName, request.ObjName, request.FunctioNameLog);
            // When EsignHelper finds nothing, the reply is sent with ObjectSecurity unset. The
            // client then sees the field as absent instead of getting an error.
            if (_findedObject != null)
            {
                _reply.ObjectSecurity = HelpersGrpc.ConvertProtobuf.ConvertObjectSecurity(_findedObject);
            }

            return Task.FromResult(_reply);
        }
    }
}
