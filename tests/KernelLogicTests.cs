using Kernel.Engine;
using Kernel.Helpers;
using Kernel.Logic;
using Kernel.Tag;
using Xunit;
using static Tests.TestProject;

namespace Tests
{
	// The logic compiler references SVFunctionLibrary.dll and LanguageEditorLnx.dll beside the tests.
	public partial class KernelTests
	{
		/// <summary>An expression in a compiler of the runtime's logic (not yet compiled).</summary>
		internal static ILogicalCompiler ExpressionCompiler(string name, string source, out ILogicalExpr expr)
		{
			ILogicalCompiler compiler = new LogicalFactory().CreateCompiler(true);
			expr = new LogicalFactory().CreateExpr();
			expr.SourceCode = source;
			compiler.Units.Add(expr);
			compiler.Name = name;
			compiler.Path = Paths.ProjectPath;
			return compiler;
		}

		internal static ILogicalExpr CompileExpression(string name, string source)
		{
			ILogicalCompiler compiler = ExpressionCompiler(name, source, out ILogicalExpr expr);
			Assert.True(compiler.Compile(false), string.Join("\n", compiler.Errors.Select(e => e.Error)));
			Assert.True(compiler.Load());
			expr.Subscribe(new ProbeEngine(), null, 1, true);
			return expr;
		}

		/// <summary>
		/// An expression compiled, loaded and evaluated on the tag's value, calling system functions
		/// (SVFunctionLibrary.dll) as scripts call them.
		/// </summary>
		[Fact]
		public void LogicalExpressionCallsSystemFunctions()
		{
			try
			{
				StartRuntime("Level");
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
				CloseRuntime();
			}
		}
	}
}
