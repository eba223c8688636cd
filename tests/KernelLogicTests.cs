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

		/// <summary>An expression whose result changes type (text, then a number) reports the change.</summary>
		[Fact]
		public void LogicalExpressionResultChangingTypeIsReported()
		{
			try
			{
				StartRuntime("Level");
				ILogicalExpr expr = CompileExpression("ResultType", "@Level > 5 ? (object)\"high\" : 3");
				TagManager.GetRuntimeTagPropertyFromTagName("Level").Value = 7;
				expr.Execute(null);
				Assert.Equal("high", expr.LastResult);
				TagManager.GetRuntimeTagPropertyFromTagName("Level").Value = 1;
				expr.Execute(null);
				Assert.Equal(3, expr.LastResult);
			}
			finally
			{
				CloseRuntime();
			}
		}

		/// <summary>A failed compile keeps the library of the last good one, for both compilers.</summary>
		[Fact]
		public void FailedCompileKeepsTheLastLibrary()
		{
			try
			{
				StartRuntime("Level");
				foreach (bool script in new[] { false, true })
				{
					ILogicalCompiler Compiler(string source)
					{
						ILogicalCompiler compiler = script ? new LogicalFactory().CreateCompilerScript(true) : new LogicalFactory().CreateCompiler(true);
						ILogicalExpr expr = new LogicalFactory().CreateExpr();
						expr.SourceCode = source;
						compiler.Units.Add(expr);
						compiler.Name = "Kept" + script;
						compiler.Path = Paths.ProjectPath;
						return compiler;
					}
					ILogicalCompiler good = Compiler("@Level > 5");
					Assert.True(good.Compile(false));
					byte[] library = File.ReadAllBytes(good.CompilerFile);
					Assert.NotEmpty(library);
					Assert.False(Compiler("@Level > ").Compile(false));
					Assert.Equal(library, File.ReadAllBytes(good.CompilerFile));
				}
			}
			finally
			{
				CloseRuntime();
			}
		}

		/// <summary>A call of a service script after other code on its line keeps that code.</summary>
		[Fact]
		public void ServiceCallKeepsTheCodeBeforeItOnItsLine()
		{
			try
			{
				StartRuntime("Level");
				File.WriteAllText(Path.Combine(Paths.ServicePath, "Pump.script"), "");
				ILogicalCompiler compiler = new LogicalFactory().CreateCompiler(true);
				ILogicalUnit unit = new LogicalFactory().CreateUnit();
				unit.SourceCode = "@Level = 4; Pump();";
				compiler.Units.Add(unit);
				compiler.Name = "ServiceCall";
				compiler.Path = Paths.ProjectPath;
				Assert.True(compiler.Compile(), string.Join("\n", compiler.Errors.Select(e => e.Error)));
				Assert.True(compiler.Load());
				unit.Subscribe(new ProbeEngine(), null, 1, true);
				unit.Execute(null);
				Assert.Equal(4, Convert.ToInt32(TagManager.GetRuntimeTagPropertyFromTagName("Level").Value));
			}
			finally
			{
				CloseRuntime();
			}
		}

		/// <summary>A unit with parameters made for a service is named after it and has no parent object.</summary>
		[Fact]
		public void AUnitWithParametersForAServiceIsNamedAfterIt()
		{
			var unit = (GLogicalUnit)new LogicalFactory().CreateUnitWithParameters("Pump", "(ref object val, int index)");
			Assert.Equal("Pump", unit.FunctionName);
			Assert.Equal("", unit.ParentObjectName);
		}
	}
}
