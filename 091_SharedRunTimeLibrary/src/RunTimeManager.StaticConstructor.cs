/*
 * Static setup for RunTimeManager that runs once before the type is first used. It registers
 * protobuf types, reads the env file and creates the AppsManager singleton. It then builds the
 * shared Client aimed at the other server's address, in that order.
 */
using Kernel;
using Kernel.Tag;
using ProtoBuf.Meta;
using Kernel.Helpers;
using Kernel.AppClient;
using ConfigSuite.ProjectSettings;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SharedRunTimeLibrary
{
	//*************************************************************************************************************************************
	//
	/// <summary>
	/// This handle all engines and global operations of the runtime, like start, shutdown and connect/disconnect tag
	/// </summary>
	//
	//*************************************************************************************************************************************
	public partial class RunTimeManager
	{
		public void OpenConnectedViewersDlg()
		{
		}

		static RunTimeManager()
		{
			AddTypesToProtoBufRuntimeTypeModel();

			ReadEnvFile();

			AppsManager.Singleton();

			// Client is static, so every RunTimeManager instance shares this one connection
			// helper.
			Client = new MasterListenerClientHelper(MasterListenerClientHelper.GetOtherServerIP());
		}

		private void CheckAllEnginesStarted2()
		{
				CheckAllEnginesStarted();
		}
	}

}
