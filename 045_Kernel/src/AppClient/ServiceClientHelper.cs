/*
 * Wraps each remote call of the security gRPC service in a static method that sends one request,
 * reads one field of the reply and turns any failure into a fallback value. All methods go through
 * the Client property. On first use it builds a SecurityClient over a channel from
 * GrpcCertificateHelper and caches it in one static property. Every catch block and Close clear
 * that cache, so the call after a failure opens a new channel. Fallback values depend on the
 * return type: -1 for most int results, false for bools, empty strings, empty lists, and null for
 * object security.
 */
using Microsoft.Win32;
using System;
using System.Security;
using ConfigSuite;
using ConfigSuite.ProjectSettings;
using ConfigSuite.Security;
using Grpc.Net.Client;
using Kernel.Helpers;
using Logger = Kernel.Helpers.Logger;
using GrpcProto.Protos;
using System.Linq;
using Grpc.Core;
using System.Collections.Generic;

namespace Kernel.AppClient;

/// <summary>
/// Static facade over the security service; every call builds a fresh request, waits up to 60
/// seconds and on any exception drops the cached client so the
/// next call builds a new channel.
/// </summary>
public abstract class ServiceClientHelper
{
    /// <summary>
    /// The only cached client, shared by every caller in the process. Null means the next read of
    /// Client builds a new one; every catch block below and Close write null here.
    /// </summary>
    private static GrpcProto.Protos.Security.SecurityClient ServiceClientHelperInstance { get; set; }

    public static GrpcProto.Protos.Security.SecurityClient Client
    {
        get
        {
            // The channel is created only when nothing is cached. After a catch block has reset
            // the property, the next call reaches this branch and replaces the old channel with a
            // fresh one.
            if (ServiceClientHelperInstance == null)
            {
                var channel = GrpcCertificateHelper.CreateGrpcChannel(false);

                ServiceClientHelperInstance = new GrpcProto.Protos.Security.SecurityClient(channel);
            }
            return ServiceClientHelperInstance;
        }

    }


    public static int Login()
    {
        // HasLogged from the server is returned unchanged. Any exception, a deadline overrun
        // included, becomes -1, and unlike most methods below nothing is logged.
        int result = 0;
        try
        {
            // The request carries no fields; the whole answer comes from the server side.
            var reply = Client.Login(new LoginRequest(), deadline: DateTime.UtcNow.AddMilliseconds(60000));
            result = reply.HasLogged;
        }
        catch (Exception)
        {
            ServiceClientHelperInstance = null;
            result = -1;
        }
        return result;
    }

    public static int Login(string sUser)
    {
        int result = 0;
        try
        {

            // Login1 to Login4 differ only in which of user name, password and domain flag they
            // send, and all share the -1-on-failure result. A null sUser makes the generated
            // protobuf setter throw while the request is built; that is caught here too, returns
            // -1 and also discards the cached client.
            var reply = Client.Login1(new Login1Request { UserName = sUser }, deadline: DateTime.UtcNow.AddMilliseconds(60000));

            result = reply.HasLogged;
        }
        catch (Exception)
        {
            ServiceClientHelperInstance = null;
            result = -1;
        }
        return result;
    }

    public static int Login(string sUser, string sPassword)
    {
        int result = 0;
        try
        {
            var reply = Client.Login2(new Login2Request { UserName = sUser, SPassword = sPassword}, deadline: DateTime.UtcNow.AddMilliseconds(60000));

            result = reply.HasLogged;
        }
        catch (Exception)
        {
            ServiceClientHelperInstance = null;
            result = -1;
        }
        return result;
    }

    public static int Login(string sUser, bool bIsDomainUser)
    {
        int result = 0;
        try
        {
            var reply = Client.Login3(new Login3Request { UserName = sUser, BIsDomainUser = bIsDomainUser }, deadline: DateTime.UtcNow.AddMilliseconds(60000));

            result = reply.HasLogged;
        }
        catch (Exception)
        {
            ServiceClientHelperInstance = null;
            result = -1;
        }
        return result;
    }

    public static int Login(string sUser, string sPassword, bool bIsDomainUser)
    {
        int result = 0;

        try
        {
            var reply = Client.Login4(new Login4Request { UserName = sUser, SPassword = sPassword, BIsDomainUser = bIsDomainUser }, deadline: DateTime.UtcNow.AddMilliseconds(60000));

            result = reply.HasLogged;
        }
        catch (Exception)
        {
            ServiceClientHelperInstance = null;
            result = -1;
        }

        return result;
    }


    public static int LoginLocal(string sUser, string sPassword, bool bIsDomainUser = false)
    {
        int result = 0;
        try
        {
            // The reply is assigned but not read, so this method reports nothing from the server.
            var reply = Client.LoginLocal(new LoginLocalRequest { UserName = sUser, SPassword = sPassword, BIsDomainUser = bIsDomainUser }, deadline: DateTime.UtcNow.AddMilliseconds(60000));
        }
        catch (Exception e)
        {
            ServiceClientHelperInstance = null;
            // Failures here are only logged as a warning; no error code is set.
            Logger.Log(LogLevel.MessageSeverity.Warning, e, "ServiceClientHelper.LoginLocal");
        }
        return result;
    }



    public static void Logoff()
    {
        try
        {
            // The reply is not read and the method returns nothing, so the caller cannot tell
            // success from failure.
            var reply = Client.Logoff(new LogoffRequest(), deadline: DateTime.UtcNow.AddMilliseconds(60000)); // 1 minute
        }
        catch (Exception ex)
        {
            ServiceClientHelperInstance = null;
            Logger.Log(LogLevel.MessageSeverity.Warning, ex, "ServiceClientHelper.Logoff");
        }
    }

    public static string CurrentUser()
    {
        // Starts empty, so a failed call yields an empty name that callers cannot tell apart from
        // a server reply with an empty name.
        string result = "";
        try
        {
            var reply = Client.CurrentUser(new CurrentUserRequest(), deadline: DateTime.UtcNow.AddMilliseconds(60000));

            result = reply.CurrentUser;
        }
        catch (Exception e)
        {
            ServiceClientHelperInstance = null;
            Logger.Log(LogLevel.MessageSeverity.Warning, e, "ServiceClientHelper.CurrentUser");
        }
        return result;
    }

    public static bool AddUser(string sName, string sLogin, string sPassword, string sProfile)
    {
        bool result = false;
        try
        {
            // All four strings go into the request unchanged. A null in any of them throws during
            // request construction, lands in the catch block, returns false and forces a new
            // channel on the next call.
            var reply = Client.AddUser(new AddUserRequest { SName = sName, SLogin = sLogin, SPassword = sPassword, SProfile = sProfile}, deadline: DateTime.UtcNow.AddMilliseconds(60000));

            result = reply.HasAdded;

        }
        catch (Exception e)
        {
            ServiceClientHelperInstance = null;
            Logger.Log(LogLevel.MessageSeverity.Warning, e, "ServiceClientHelper.AddUser");
            result = false;
        }
        return result;
    }

    public static bool RemoveUser(string sName)
    {
        bool result = false;
        try
        {
            // HasRemoved is the only success signal; false covers both a refusal by the server and
            // any exception.
            var reply = Client.RemoveUser(new RemoveUserRequest { SName = sName }, deadline: DateTime.UtcNow.AddMilliseconds(60000));

            result = reply.HasRemoved;

        }
        catch (Exception e)
        {
            ServiceClientHelperInstance = null;
            Logger.Log(LogLevel.MessageSeverity.Warning, e, "ServiceClientHelper.RemoveUser");
            result = false;
        }
        return result;
    }


    public static List<string> AllProfiles()
    {
        try
        {
            var reply = Client.AllProfiles(new AllProfilesRequest(), deadline: DateTime.UtcNow.AddMilliseconds(60000));

            // ToList copies the repeated field into a new list, so callers may change it without
            // touching the reply.
            return reply.Profiles.ToList();
        }
        catch (Exception e)
        {
            ServiceClientHelperInstance = null;
            Logger.Log(LogLevel.MessageSeverity.Warning, e, "ServiceClientHelper.AllProfiles");
            // An empty list is returned on failure, so an empty result may mean either no profiles
            // or a failed call.
            return new List<string>();
        }
    }

    public static List<User> GetAllUsers()
    {
        try
        {
            var reply = Client.GetAllUsers(new GetAllUsersRequest(), deadline: DateTime.UtcNow.AddMilliseconds(60000));

            // The repeated users field is copied to a list and handed to ProtobufConverter, which
            // produces the application's User objects.
            return ProtobufConverter.ConvertToUsers(reply.Users.ToList());
        }
        catch (Exception e)
        {
            ServiceClientHelperInstance = null;
            Logger.Log(LogLevel.MessageSeverity.Warning, e, "ServiceClientHelper.GetAllUsers");
            return new List<User>();
        }
    }


    public static int ProfileCount()
    {
        int result = 0;
        try
        {
            var reply = Client.ProfileCount(new ProfileCountRequest(), deadline: DateTime.UtcNow.AddMilliseconds(60000));

            // Returning -1 on failure keeps a failed call apart from a real count of zero
            // profiles.
            result = reply.NumberOfProfiles;

        }
        catch (Exception e)
        {
            ServiceClientHelperInstance = null;
            Logger.Log(LogLevel.MessageSeverity.Warning, e, "ServiceClientHelper.ProfileCount");
            result = -1;
        }
        return result;
    }

    public static bool ChangeUserProfile(string userName, string profileName)
    {
        bool result = false;
        try
        {
            // Both names are sent as given; false covers a refusal as well as any exception.
            var reply = Client.ChangeUserProfile(new ChangeUserProfileRequest { UserName = userName, ProfileName = profileName}, deadline: DateTime.UtcNow.AddMilliseconds(60000));

            result = reply.HasChanged;

        }
        catch (Exception e)
        {
            ServiceClientHelperInstance = null;
            Logger.Log(LogLevel.MessageSeverity.Warning, e, "ServiceClientHelper.ChangeUserProfile");
            result = false;
        }
        return result;
    }

    public static bool ChangeUserPassword(string userName, string newPassword, string oldPassword, string domain, string domainPassword)
    {
        bool result = false;
        try
        {
            // Domain falls back to an empty string and domainPassword to a fixed marker string.
            // Without the ?? fallbacks, a null would make the protobuf setter throw and the method
            // return false.
            var reply = Client.ChangeUserPassword(new ChangeUserPasswordRequest { UserName = userName, NewPassword = newPassword, OldPassword = oldPassword, Domain = domain ?? "", DomainPassword = domainPassword ?? "#SV_NULL#" }, deadline: DateTime.UtcNow.AddMilliseconds(60000));

            result = reply.HasChanged;
        }
        catch (Exception e)
        {
            ServiceClientHelperInstance = null;
            Logger.Log(LogLevel.MessageSeverity.Warning, e, "ServiceClientHelper.ChangeUserPassword");
            result = false;
        }
        return result;
    }

    public static bool AuditLog(string user, string message)
    {
        // Delegates with an empty action; the extra overloads below add action and then comment.
        return AuditLog(user, message, "");
    }
    public static bool AuditLog(string user, string message, string action)
    {
        bool result = false;
        try
        {
            // Comment is not set here, so it keeps the request message's default value.
            var reply = Client.AuditLog(new AuditLogRequest { Message = message, Action = action, UserName = user }, deadline: DateTime.UtcNow.AddMilliseconds(60000));

            result = reply.HasLogged;
        }
        catch (Exception e)
        {
            ServiceClientHelperInstance = null;
            Logger.Log(LogLevel.MessageSeverity.Warning, e, "ServiceClientHelper.AuditLog");
            result = false;
        }
        return result;
    }
    /// <summary>
    /// This overload also sends a comment and, like the others, waits up to 60 seconds.
    /// </summary>
    public static bool AuditLog(string user, string message, string action, string comment)
    {
        bool result = false;
        try
        {
            var reply = Client.AuditLog(new AuditLogRequest { Message = message, Action = action, Comment = comment, UserName = user }, deadline: DateTime.UtcNow.AddMilliseconds(60000));

            result = reply.HasLogged;
        }
        catch (Exception e)
        {
            ServiceClientHelperInstance = null;
            Logger.Log(LogLevel.MessageSeverity.Warning, e, "ServiceClientHelper.AuditLog");
            result = false;
        }
        return result;
    }





    public static string GetInitialUser()
    {
        string result;
        try
        {
            // The reply's Username is returned as is; on failure string.Empty is used, the same
            // convention as CurrentUser.
            var reply = Client.GetInitialUser(new GetInitialUserRequest(), deadline: DateTime.UtcNow.AddMilliseconds(60000));

            result = reply.Username;

        }
        catch (Exception ex)
        {
            ServiceClientHelperInstance = null;
            Logger.Log(LogLevel.MessageSeverity.Warning, ex, "ServiceClientHelper.GetInitialUser");
            result = string.Empty;
        }
        return result;
    }

    public static int SetInitialUser(string userName)
    {
        int result;

        try
        {
            var reply = Client.SetInitialUser(new SetInitialUserRequest { UserName = userName }, deadline: DateTime.UtcNow.AddMilliseconds(60000));

            // Status is passed back unchanged from the server; -1 is produced locally on any
            // failure.
            result = reply.Status;
        }
        catch (Exception e)
        {
            ServiceClientHelperInstance = null;
            Logger.Log(LogLevel.MessageSeverity.Warning, e, "ServiceClientHelper.SetInitialUser");
            result = -1;
        }
        return result;
    }

    public static IObjectSecurity GetIObjectSecurity(string docName, string objName, string functioNameLog)
    {
        IObjectSecurity iObjSec;

        try
        {
            // The third argument is forwarded to the server as FunctioNameLog; this method does
            // not use it otherwise.
            var reply = Client.GetIObjectSecurity(new GetIObjectSecurityRequest { DocName = docName, ObjName = objName, FunctioNameLog = functioNameLog }, deadline: DateTime.UtcNow.AddMilliseconds(60000));

            // ProtobufConverter turns the reply's object security message into IObjectSecurity.
            // Null is returned on failure, so callers must check before use.
            iObjSec = ProtobufConverter.ConvertObjectSecurity(reply.ObjectSecurity);
        }
        catch (Exception ex)
        {
            ServiceClientHelperInstance = null;
            Logger.Log(LogLevel.MessageSeverity.Warning, ex, "ServiceClientHelper.GetIObjectSecurity");
            iObjSec = null;
        }
        return iObjSec;
    }

    public static void Close()
    {
        // Only forgets the cached client; the next access to Client builds a new channel through
        // GrpcCertificateHelper.
        ServiceClientHelperInstance = null;
    }
}
