using Kernel.Engine;
using Kernel.Helpers;
using Kernel.Tag;
using ReportEditor;
using ReportEditor.Utils;
using Xunit;
using static Tests.TestProject;

namespace Tests
{
	public class ReportsTests
	{
		/// <summary>
		/// The report engine starts and stops in a project as the runtime runs it, also on Linux
		/// where WPF is missing (a report's content is a WPF FlowDocument, so reports themselves are
		/// written on Windows only); a report name that does not exist gives no report and writes
		/// no file.
		/// </summary>
		[Fact]
		public void ReportEngineRunsInTheRuntimeAndAnUnknownReportWritesNothing()
		{
			var engine = new ReportEngine.RepEngine();
			try
			{
				string folder = StartRuntime("Trg");

				Assert.True(engine.Run(EngType.Passive));
				Assert.Equal("Report", engine.EngineName);
				Assert.True(Directory.Exists(Paths.AppendProjectPath("Reports")));
				((ITag)TagManager.GetRuntimeTagFromTagName("Trg")).Value.Value = 1;
				engine.ProcessTasks();

				string output = Path.Combine(folder, "none.txt");
				Assert.Null(ReportUtil.GetReportInfo("NoSuchReport", output, eReportOutput.File));
				Assert.Null(ReportUtil.GetReportDocument(""));
				Assert.False(File.Exists(output));
			}
			finally
			{
				engine.Stop();
				CloseRuntime();
			}
		}
	}
}
