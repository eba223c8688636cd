using ConfigSuite.ProjectSettings;
using ConfigSuite.RuntimeConfiguration;
using FunctionLibrary;
using Kernel.Engine;
using Kernel.Helpers;
using Kernel.Logic;
using Kernel.Security;
using Kernel.Tag;
using Xunit;

namespace Tests
{
	public class FunctionLibraryTests
	{
		private sealed class ProbeEngine : AbstractEngine
		{
			public override string EngineName => "Probe";
		}

		/// <summary>User function library (.flb) made and saved as the editor does (HasFile as after its Save As dialog).</summary>
		private static FunctionLibraryDocument SaveLibrary(string name, string source)
		{
			var document = new FunctionLibraryDocument { Editor = new FunctionLibraryEditor(), Path = Path.Combine(Paths.FunctionLibraryPath, name + ".flb") };
			document.SourceCode = source;
			document.HasFile = true;
			document.Save();
			return document;
		}

		/// <summary>Compiles an expression with the runtime's logic compiler (it references ValroVo.CustomLogic.UserFunction.dll).</summary>
		private static ILogicalCompiler CompileExpression(string name, string source, out ILogicalExpr expr)
		{
			ILogicalCompiler compiler = new LogicalFactory().CreateCompiler(true);
			expr = new LogicalFactory().CreateExpr();
			expr.SourceCode = source;
			compiler.Units.Add(expr);
			compiler.Name = name;
			compiler.Path = Paths.ProjectPath;
			return compiler;
		}

		[Fact]
		public void UserLibraryCompiledByCheckAndCompileIsCalledFromALogicExpressionAndABrokenOneIsNot()
		{
			try
			{
				string folder = Directory.CreateTempSubdirectory().FullName;
				Paths.Project = Path.Combine(folder, "Test.prj");
				ProjectSettingsHandler.newProjectSettings(Paths.Project);
				SecurityHandler.init();
				Assert.True(ProjectSettingsHandler.initProjectSettings(Paths.Project));
				TagManager.Reset();
				Assert.True(TagManager.CreateTag("Plant", "Level", "Integer"));

				SaveLibrary("MathLib", "int Twice(int x)\r\n{\r\n\treturn x * 2;\r\n}\r\n");
				FunctionLibraryDocument broken = SaveLibrary("BadLib", "int Broken(int x)\r\n{\r\n\treturn x +;\r\n}\r\n");
				// The editor's check reports the error at its line (3) and marks the document; the
				// failing function is left out of the library.
				var errors = new List<Kernel.Messages.MessageData>();
				broken.Validate(ref errors, false);
				Assert.True(broken.HasError);
				Assert.Contains(errors, e => e.m_Reference is Kernel.Messages.FunctionLibraryEditorReference r && r.m_sSignature.Contains("Broken") && r.m_iLine == 3);

				// As the runtime does at start (it also resolves the library's assembly by its handler).
				FunctionLibraryManager.CheckAndCompile();
				Assert.True(File.Exists(Path.Combine(Paths.FunctionLibraryPath, "ValroVo.CustomLogic.UserFunction.dll")));

				TagManager.Reset();
				Program.IsRuntime = true;
				TagManager.Init(false, true);
				AppDomain.CurrentDomain.AssemblyResolve += WPFHelpers.Utils.Events.currentDomain_AssemblyResolve;

				ILogicalCompiler compiler = CompileExpression("Doubled", "MathLib.Twice(@Level) == 14", out ILogicalExpr expr);
				Assert.True(compiler.Compile(false), string.Join("\n", compiler.Errors.Select(e => e.Error)));
				Assert.True(compiler.Load());
				expr.Subscribe(new ProbeEngine(), null, 1, true);
				TagManager.GetRuntimeTagPropertyFromTagName("Level").Value = 7;
				expr.Execute(null);
				Assert.True(expr.LastResultBool);
				TagManager.GetRuntimeTagPropertyFromTagName("Level").Value = 3;
				expr.Execute(null);
				Assert.False(expr.LastResultBool);

				// The broken library's function is not in the library: an expression calling it does not compile.
				ILogicalCompiler badCompiler = CompileExpression("BrokenCall", "BadLib.Broken(@Level) == 2", out _);
				Assert.False(badCompiler.Compile(false));
				Assert.NotEmpty(badCompiler.Errors);
			}
			finally
			{
				AppDomain.CurrentDomain.AssemblyResolve -= WPFHelpers.Utils.Events.currentDomain_AssemblyResolve;
				Program.IsRuntime = false;
				TagManager.Reset();
				FunctionLibraryManager.LogMessages.Clear();
				ProjectSettingsHandler.CloseProjectSettings(false);
			}
		}
	}
}
