/*
 * Serves e-mail and WhatsApp notification settings over gRPC. Each method builds its reply
 * message, delegates the work to LocalHelper and returns the reply as an already completed Task,
 * because nothing is awaited. The calls list the configured aliases, fetch one setting by alias as
 * a proto message, create a setting from a property map, or delete one by alias. Create and delete
 * report LocalHelper's integer result in the reply's Error field. These methods keep no state
 * between calls, so the rpcs can be called in any order.
 */
using Google.Protobuf;
using Grpc.Core;
using GrpcProto.Protos;
using static GrpcProto.Protos.Helpers;
using ConfigSuite.Notifications;
using Kernel;
using Kernel.Messages;
using Kernel.Helpers;
using Kernel.Tag;
using GrpcService.HelpersGrpc;
using ConfigSuite.ProjectSettings;
using static ZentaDex.Libs.SVApplications;


namespace GrpcService.Services
{
    public partial class HelpersService : Helpers.HelpersBase // codegen by gRPC implements ->(this is also like .net web api controller) 
    {
        // The e-mail and WhatsApp settings rpcs; the rest of the service is in 066's HelpersService.cs.
        public override Task<GetEmailListReply> GetEmailList(GetEmailListRequest request, ServerCallContext context)
        {
            GetEmailListReply GetEmailListReply = new GetEmailListReply();
            // The helper's list is copied into the repeated Emails field by AddRange, so an empty
            // list gives a reply with no entries rather than an error.
            var emails = LocalHelper.GetEmailList();

            GetEmailListReply.Emails.AddRange(emails);

            return Task.FromResult(GetEmailListReply);
        }

        public override Task<GetEmailSettingsReply> GetEmailSettings(GetEmailSettingsRequest request, ServerCallContext context)
        {
            GetEmailSettingsReply GetEmailSettingsReply = new GetEmailSettingsReply();
            EmailSetting? emailSettings = LocalHelper.GetEmailSettings(request.Alias);

            // When no setting exists for the alias, a default EmailSettingProto is sent instead of
            // leaving Email unset, so a missing alias reaches the client as an empty message with
            // no error flag.
            EmailSettingProto emailSettingProto = (emailSettings != null)? ProtobufConverter.ConvertToEmailSettingProto(emailSettings) : new EmailSettingProto();

            GetEmailSettingsReply.Email = emailSettingProto;

            return Task.FromResult(GetEmailSettingsReply);
        }

        public override Task<CreateEmailReply> CreateEmail(CreateEmailRequest request, ServerCallContext context)
        {
            CreateEmailReply CreateEmailReply = new CreateEmailReply();
            // The proto property map is turned into a dictionary before the call, and
            // LocalHelper's integer result goes into Error unchanged rather than being raised as
            // an RpcException.
            int ret = LocalHelper.CreateEmail(request.Alias, ConvertProtobuf.ConvertToDictionary(request.Properties));

            CreateEmailReply.Error = ret;

            return Task.FromResult(CreateEmailReply);
        }

        public override Task<DeleteEmailReply> DeleteEmail(DeleteEmailRequest request, ServerCallContext context)
        {
            DeleteEmailReply DeleteEmailReply = new DeleteEmailReply();
            // Delete follows the same pattern as create, with the helper's code passed straight
            // into Error.
            int ret = LocalHelper.DeleteEmail(request.Alias);

            DeleteEmailReply.Error = ret;

            return Task.FromResult(DeleteEmailReply);
        }

        public override Task<GetWhatsAppListReply> GetWhatsAppList(GetWhatsAppListRequest request, ServerCallContext context)
        {
            GetWhatsAppListReply GetWhatsAppListReply = new GetWhatsAppListReply();
            // Despite its name, this variable holds the WhatsApp entries, which are copied into
            // WhatsApps.
            var emails = LocalHelper.GetWhatsAppList();

            GetWhatsAppListReply.WhatsApps.AddRange(emails);

            return Task.FromResult(GetWhatsAppListReply);
        }

        public override Task<GetWhatsAppSettingsReply> GetWhatsAppSettings(GetWhatsAppSettingsRequest request, ServerCallContext context)
        {
            GetWhatsAppSettingsReply GetWhatsAppSettingsReply = new GetWhatsAppSettingsReply();
            WhatsAppSetting? emailSettings = LocalHelper.GetWhatsAppSettings(request.Alias);

            // The same fallback as for e-mail applies: an unknown alias yields a default
            // WhatsAppSettingProto.
            WhatsAppSettingProto whatsAppSettingProto = (emailSettings != null) ? ProtobufConverter.ConvertToWhatsAppSettingProto(emailSettings) : new WhatsAppSettingProto();

            GetWhatsAppSettingsReply.WhatsApp = whatsAppSettingProto;

            return Task.FromResult(GetWhatsAppSettingsReply);
        }

        public override Task<CreateWhatsAppReply> CreateWhatsApp(CreateWhatsAppRequest request, ServerCallContext context)
        {
            CreateWhatsAppReply CreateWhatsAppReply = new CreateWhatsAppReply();
            // The properties are converted the same way as in CreateEmail, and the result code is
            // passed through to Error.
            int ret = LocalHelper.CreateWhatsApp(request.Alias, ConvertProtobuf.ConvertToDictionary(request.Properties));

            CreateWhatsAppReply.Error = ret;

            return Task.FromResult(CreateWhatsAppReply);
        }

        public override Task<DeleteWhatsAppReply> DeleteWhatsApp(DeleteWhatsAppRequest request, ServerCallContext context)
        {
            DeleteWhatsAppReply DeleteWhatsAppReply = new DeleteWhatsAppReply();
            // The helper's result code for the deletion is returned to the caller in Error.
            int ret = LocalHelper.DeleteWhatsApp(request.Alias);

            DeleteWhatsAppReply.Error = ret;

            return Task.FromResult(DeleteWhatsAppReply);
        }

    }
}
