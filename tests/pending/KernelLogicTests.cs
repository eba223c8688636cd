using ConfigSuite.ProjectSettings;
using ConfigSuite.RuntimeConfiguration;
using Kernel.Engine;
using Kernel.Helpers;
using Kernel.Logic;
using Kernel.Tag;
using Xunit;

namespace Tests
{
	// Waits for SVFunctionLibrary.dll and LanguageEditorLnx.dll, which the logic compiler references.
	public partial class KernelTests
	{
		[Fact]
		public void LogicalExpressionIsCompiledLoadedAndEvaluatedOnTheTagValue()
		{
			try
			{
				StartRuntimeWithLevelTag();
				ILogicalCompiler compiler = new LogicalFactory().CreateCompiler(true);
				ILogicalExpr expr = new LogicalFactory().CreateExpr();
				expr.SourceCode = "@Level > 5";
				compiler.Units.Add(expr);
				compiler.Name = "Enable";
				compiler.Path = Paths.ProjectPath;
				Assert.True(compiler.Compile(false), string.Join("\n", compiler.Errors.Select(e => e.Error)));
				Assert.True(compiler.Load());
				expr.Subscribe(new ProbeEngine(), null, 1, true);

				TagManager.GetRuntimeTagPropertyFromTagName("Level").Value = 7;
				expr.Execute(null);
				Assert.True(expr.LastResultBool);
				TagManager.GetRuntimeTagPropertyFromTagName("Level").Value = 3;
				expr.Execute(null);
				Assert.False(expr.LastResultBool);
			}
			finally
			{
				Program.IsRuntime = false;
				TagManager.Reset();
				ProjectSettingsHandler.CloseProjectSettings(false);
			}
		}

	}
}
