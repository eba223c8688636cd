using ConfigSuite.Configuration;
using ConfigSuite.RuntimeConfiguration;
using Kernel.Clients;
using Kernel.Helpers;
using Kernel.Tag;
using Xunit;
using static Tests.TestProject;
using static Tests.Poll;

namespace Tests
{
	public class ViewerTests
	{
		[Fact]
		public void TheViewersTagManagerConnectsToTheRuntimeAndReadsATag()
		{
			int oldPort = ValroVoPorts.GrpcServerPort, runtimePort = 0;
			try
			{
				// The runtime: a project with one tag, its tag manager running.
				StartRuntime("Level");
				TagManager.GetRuntimeTagPropertyFromTagName("Level").Value = 42;

				GrpcServiceTests.WithServer(port =>
				{
					// As the Viewer's Connect: the connection check, the Program flags, then the tag
					// manager over gRPC.
					runtimePort = port;
					Assert.Null(TagsClientEngine.CanConnectError());
					Program.IsRemote = true;
					try
					{
						Assert.True(ViewerTagManager.Init(TagEventType.Asynchronous));
						Assert.True(WaitFor(() => ViewerTagManager.IsConnected));
						Assert.Equal(new[] { "42" }, ViewerTagManager.GetTagValues("Level"));
						Assert.Equal(42, Convert.ToInt32(ViewerTagManager.GetTagProperty("Level").Value));
					}
					finally
					{
						ViewerTagManager.StopRemote();
						Program.IsRemote = false;
					}
				});
				// Error path: the runtime gone, the Viewer is not connected and Connect's check fails.
				Assert.False(ViewerTagManager.IsConnected);
				ValroVoPorts.GrpcServerPort = runtimePort;
				Assert.NotNull(TagsClientEngine.CanConnectError());
			}
			finally
			{
				GrpcCertificateHelper.CloseGrpcChannel();
				ValroVoPorts.GrpcServerPort = oldPort;
				CloseRuntime();
			}
		}
	}
}
