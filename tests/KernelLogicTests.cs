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
		private static ILogicalExpr CompileExpression(string name, string source)
		{
			ILogicalCompiler compiler = new LogicalFactory().CreateCompiler(true);
			ILogicalExpr expr = new LogicalFactory().CreateExpr();
			expr.SourceCode = source;
			compiler.Units.Add(expr);
			compiler.Name = name;
			compiler.Path = Paths.ProjectPath;
			Assert.True(compiler.Compile(false), string.Join("\n", compiler.Errors.Select(e => e.Error)));
			Assert.True(compiler.Load());
			expr.Subscribe(new ProbeEngine(), null, 1, true);
			return expr;
		}

		[Fact]
		public void LogicalExpressionIsCompiledLoadedAndEvaluatedOnTheTagValue()
		{
			try
			{
				StartRuntimeWithLevelTag();
				ILogicalExpr expr = CompileExpression("Enable", "@Level > 5");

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

		/// <summary>System functions (SVFunctionLibrary.dll) called from a compiled expression as scripts call them.</summary>
		[Fact]
		public void LogicalExpressionCallsSystemFunctions()
		{
			try
			{
				StartRuntimeWithLevelTag();
				ILogicalExpr expr = CompileExpression("SystemFunctions",
					"Convert.ToInt32(SVTags.GetValue(\"Level\")) == @Level && SVString.Compare(\"on\", \"ON\", true) == 0 && @Level > 5");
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
