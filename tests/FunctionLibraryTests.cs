using ConfigSuite.ProjectSettings;
using ConfigSuite.RuntimeConfiguration;
using FunctionLibrary;
using Kernel.Engine;
using Kernel.Helpers;
using Kernel.Logic;
using Kernel.Tag;
using Xunit;
using static Tests.TestProject;

namespace Tests
{
	public class FunctionLibraryTests
	{
		/// <summary>User function library (.flb) made and saved as the editor does (HasFile as after its Save As dialog).</summary>
		private static FunctionLibraryDocument SaveLibrary(string name, string source)
		{
			var document = new FunctionLibraryDocument { Editor = new FunctionLibraryEditor(), Path = Path.Combine(Paths.FunctionLibraryPath, name + ".flb") };
			document.SourceCode = source;
			document.HasFile = true;
			document.Save();
			return document;
		}

		[Fact]
		public void UserLibraryCompiledByCheckAndCompileIsCalledFromALogicExpressionAndABrokenOneIsNot()
		{
			try
			{
				NewProject();
				CreateTags("Level");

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

				LoadRuntime();
				AppDomain.CurrentDomain.AssemblyResolve += WPFHelpers.Utils.Events.currentDomain_AssemblyResolve;

				// The runtime's logic compiler references ValroVo.CustomLogic.UserFunction.dll.
				ILogicalExpr expr = KernelTests.CompileExpression("Doubled", "MathLib.Twice(@Level) == 14");
				TagManager.GetRuntimeTagPropertyFromTagName("Level").Value = 7;
				expr.Execute(null);
				Assert.True(expr.LastResultBool);
				TagManager.GetRuntimeTagPropertyFromTagName("Level").Value = 3;
				expr.Execute(null);
				Assert.False(expr.LastResultBool);

				// The broken library's function is not in the library: an expression calling it does not compile.
				ILogicalCompiler badCompiler = KernelTests.ExpressionCompiler("BrokenCall", "BadLib.Broken(@Level) == 2", out _);
				Assert.False(badCompiler.Compile(false));
				Assert.NotEmpty(badCompiler.Errors);
			}
			finally
			{
				AppDomain.CurrentDomain.AssemblyResolve -= WPFHelpers.Utils.Events.currentDomain_AssemblyResolve;
				FunctionLibraryManager.LogMessages.Clear();
				CloseRuntime();
			}
		}

		[Fact]
		public void ScriptFileOpenedToOverwriteKeepsEveryLineWrittenAfterIt()
		{
			try
			{
				string folder = NewProject();
				File.WriteAllText(Path.Combine(folder, "Log.txt"), "old\r\n");
				Assert.True(ZentaDex.Libs.SVFile.Open("Log.txt", true));
				ZentaDex.Libs.SVFile.WriteLine("a");
				ZentaDex.Libs.SVFile.WriteLine("b");
				Assert.Equal(new[] { "a", "b" }, File.ReadAllLines(Path.Combine(folder, "Log.txt")));
			}
			finally
			{
				ProjectSettingsHandler.CloseProjectSettings(false);
			}
		}

		[Fact]
		public void JsonReadDictionaryGivesDateStringsAsWritten()
		{
			string path = Path.Combine(Directory.CreateTempSubdirectory().FullName, "Batch.json");
			File.WriteAllText(path, "{\"start\":\"2024-05-01T08:30:00\",\"lot\":\"A1\"}");
			var values = ZentaDex.Libs.SVIntegration.JsonReadDictionary(path);
			Assert.Equal("2024-05-01T08:30:00", values["start"]);
			Assert.Equal("A1", values["lot"]);
		}

		[Fact]
		public void AssemblyResolveGivesAnAlreadyLoadedAssemblyItselfWhileTheUserLibraryExists()
		{
			try
			{
				NewProject();
				SaveLibrary("MathLib", "int Twice(int x)\r\n{\r\n\treturn x * 2;\r\n}\r\n");
				FunctionLibraryManager.CheckAndCompile();
				Assert.True(File.Exists(Path.Combine(Paths.FunctionLibraryPath, "ValroVo.CustomLogic.UserFunction.dll")));

				// System.Linq is loaded and holds extension methods: it is the answer, not the user library.
				var linq = typeof(Enumerable).Assembly;
				Assert.Same(linq, WPFHelpers.Utils.Events.currentDomain_AssemblyResolve(null, new ResolveEventArgs(linq.FullName)));
			}
			finally
			{
				FunctionLibraryManager.LogMessages.Clear();
				ProjectSettingsHandler.CloseProjectSettings(false);
			}
		}
	}
}
