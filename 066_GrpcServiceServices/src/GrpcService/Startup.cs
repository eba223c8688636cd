using GrpcService.Services;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;

namespace GrpcService;

/// <summary>
/// The services and endpoints of the host that Program builds: every gRPC service of the contract.
/// </summary>
public class Startup
{
    public void ConfigureServices(IServiceCollection services)
    {
        services.AddGrpc(options =>
        {
            // No size limit either way, as Kernel's clients set on their channels
            // (GrpcCertificateHelper): the default 4 MB would cut project and history transfers.
            options.MaxReceiveMessageSize = null;
            options.MaxSendMessageSize = null;
        });
    }

    public void Configure(IApplicationBuilder app)
    {
        app.UseRouting();

        app.UseEndpoints(endpoints =>
        {
            endpoints.MapGrpcService<AlarmsService>();
            endpoints.MapGrpcService<AuditService>();
            endpoints.MapGrpcService<ClientsService>();
            endpoints.MapGrpcService<DbConnectionService>();
            endpoints.MapGrpcService<DriversService>();
            endpoints.MapGrpcService<EngineService>();
            endpoints.MapGrpcService<EventsService>();
            endpoints.MapGrpcService<FileService>();
            endpoints.MapGrpcService<GraphicsService>();
            endpoints.MapGrpcService<HelpersService>();
            endpoints.MapGrpcService<HistoryService>();
            endpoints.MapGrpcService<LoggerService>();
            endpoints.MapGrpcService<MasterListenerService>();
            endpoints.MapGrpcService<RecipeService>();
            endpoints.MapGrpcService<ReportsService>();
            endpoints.MapGrpcService<RuleBasedSystemService>();
            endpoints.MapGrpcService<SecurityService>();
            endpoints.MapGrpcService<ServicesService>();
            endpoints.MapGrpcService<TagsService>();
            endpoints.MapGrpcService<VideoPlayerService>();
        });
    }
}
