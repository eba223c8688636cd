using Kernel.Helpers;
using Kernel.Logic;
using Kernel.Tag;
using Xunit;
using static Tests.TestProject;

namespace Tests
{
	public partial class KernelTests
	{
		/// <summary>
		/// The generated logic of the *_ValroVoCustomLogic folders, compiled by Kernel's logic compiler
		/// (the file as additional source, as the runtime adds net control sources) and called as the
		/// runtime calls a unit: Func____&lt;guid&gt; on the tag properties of the matching GetTags.
		/// </summary>
		public class CustomLogicTests
		{
			private static ILogicalCompiler AddSource(ILogicalCompiler compiler, string file, string className)
			{
				string root = AppContext.BaseDirectory;
				while (!Directory.Exists(Path.Combine(root, "CustomLogic")))
					root = Path.GetDirectoryName(root);
				compiler.AdditionalSourceCode.Add(File.ReadAllText(Path.Combine(root, file)));
				// The compiler's own class (no units) gets another name than the file's class.
				compiler.Name = className + "Units";
				compiler.Path = Paths.ProjectPath;
				return compiler;
			}

			private static object Compile(ILogicalCompiler compiler, string file, string className)
			{
				AddSource(compiler, file, className);
				object units = null;
				compiler.RegisterOnClassLoadEvent(o => units = o);
				Assert.True(compiler.Compile(false), string.Join("\n", compiler.Errors.Select(e => e.Error)));
				Assert.True(compiler.Load());
				return Activator.CreateInstance(units.GetType().Assembly.GetType("ValroVo.CustomLogic." + className));
			}

			/// <summary>As GDocument.CreateDocumentCompiler: the script compiler plus Graphics.dll.</summary>
			private static ILogicalCompiler ScreenCompiler()
			{
				ILogicalCompiler compiler = new LogicalFactory().CreateCompilerScript(true);
				compiler.ImportList.Add(Paths.AppendInstallPath("Graphics.dll"));
				return compiler;
			}

			private static object Call(object logic, string method, params ITagProperty[] tags)
				=> logic.GetType().GetMethod(method).Invoke(logic, new object[] { tags });

			[Fact]
			public void RuleSetEnableIsCompiledAndCalledOnTheTags()
			{
				try
				{
					StartRuntime("Level");
					object rules = Compile(new LogicalFactory().CreateCompiler(true),
						"005_ValroVoCustomLogic/src/RuleBasedSystem.cs.cs", "RuleBasedSystem");
					Assert.Equal(true, Call(rules, "Func____39b20c0a_9b17_41cf_b27f_819c9f177cb0",
						TagManager.GetRuntimeTagPropertyFromTagName("Level")));
				}
				finally
				{
					CloseRuntime();
				}
			}

			[Fact]
			public void ScreenLogicIsCompiledAndFormatsTheTagValue()
			{
				try
				{
					StartRuntime("Level");
					object screen = Compile(ScreenCompiler(), "161_ValroVoCustomLogic/src/ValroVo.CustomLogic.ScrDash03.cs", "ScrDash03");
					ITagProperty level = TagManager.GetRuntimeTagPropertyFromTagName("Level");
					level.Value = 42;
					Assert.Equal("42%", Call(screen, "Func____1acb9a2e_e307_4cc3_a55b_1a7e65cbe130", level).ToString());
				}
				finally
				{
					CloseRuntime();
				}
			}

			[Fact]
			public void ScreenLogicCallingAMissingUserFunctionLibraryIsNotCompiled()
			{
				try
				{
					StartRuntime("Level");
					ILogicalCompiler compiler = AddSource(ScreenCompiler(), "004_ValroVoCustomLogic/src/AI2_Float.cs", "AI2_Float");
					Assert.False(compiler.Compile(false));
					Assert.Contains(compiler.Errors, e => e.Error.Contains("SVTagsUF"));
				}
				finally
				{
					CloseRuntime();
				}
			}

			[Fact]
			public void ScreenScriptsAreRewrittenForTheWeb()
			{
				// GDocument.ParseUserFunctionLibraryScript, as the web export calls it; it touches no WPF.
				Type document = System.Reflection.Assembly.LoadFrom(Paths.AppendInstallPath("Graphics.dll")).GetType("Graphics.GDocument");
				object screen = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(document);
				string Parse(string script) => (string)document.GetMethod("ParseUserFunctionLibraryScript").Invoke(screen, new object[] { script });
				Assert.Equal("x = ExecuteUserFunction(\"Lib\", \"Sum\", [1, Max(2,3).toString()]);", Parse("x = ValroVo.Lib.Sum(1, Max(2, 3));"));
				Assert.Equal("y = ValroVo.Sum(1);", Parse("y = ValroVo.Sum(1);"));
				// GDocument.InjectBracesCode, as the web export calls it on the screen's scripts.
				string Braces(string js) => (string)document.GetMethod("InjectBracesCode").Invoke(screen, new object[] { js });
				Assert.DoesNotContain("// c}", Braces("if (a)\n  x = 1; // c\n}"));
				string braced = Braces("if (a)\nx;\nif (b)\nx;") + Braces("if (a)\n");
				Assert.Equal(braced.Count(c => c == '{'), braced.Count(c => c == '}'));
				// AbstractPropertyContainer.FixObjectCalls: a second OpenGraphic call after a rewritten one.
				string js = new Editors.AbstractPropertyContainer().FixObjectCalls("var d = new JSDictionary();\nWindow.OpenGraphic(\"A\", d);\nWindow.OpenGraphic(\"B\", d);\n", new Dictionary<string, string>());
				Assert.StartsWith("Window.OpenGraphic(\"B\",  d.dicKeys,", js.Split('\n')[2]);
			}
		}
	}
}
