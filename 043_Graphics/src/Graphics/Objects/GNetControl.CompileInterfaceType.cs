/*
 * Builds and loads a runtime type for the control's script interface, collects the logical units
 * of its event scripts, and applies constant property values to the hosted control.
 * CompileInterfaceType renders two CodeDOM units to C# text and keeps both texts on the object. It
 * then compiles them in memory through LogicalCompiler and returns the generated interface type,
 * or null after logging the error diagnostics. GetLogics and SetObjectInitValues each run the base
 * implementation first and then work from Config.
 */
using System;
using System.CodeDom;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime;
using Microsoft.CSharp;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.Emit;
using Kernel.Helpers;
using System.Reflection;
using System.Diagnostics;
using Microsoft.CodeAnalysis.CSharp;
using ConfigSuite.ProjectSettings;
using ConfigSuite.AttributeHelper;
using Graphics.Dialogs.Controls;
using System.Collections.Immutable;
using System.Reflection.PortableExecutable;
using System.Windows.Forms;
using System.Reflection.Emit;
using Graphics.Dialogs;
using Graphics.Objects.Properties;
using Kernel;
using Kernel.Messages;
using Kernel.Logic;
using Kernel.Tag;
using System.Collections;

namespace Graphics.Objects
{
	public partial class GNetControl : AbstractGObjectNetControls, ICloneable, IEventHandler
	{
		private Type CompileInterfaceType()
		{
			CodeCompileUnit interfaceUnit = CreateInterfaceCompileUnit();
			CodeCompileUnit scriptUnit = GenerateScriptCompileUnit();
			CodeGeneratorOptions options = null;
			string runtimeDirectory=typeof(System.Runtime.GCSettings).GetTypeInfo().Assembly.Location;
			runtimeDirectory=Path.GetDirectoryName(runtimeDirectory);
			string formsDirectory = Path.GetDirectoryName(typeof(System.Windows.Forms.Control).GetTypeInfo().Assembly.Location);
			CompilerParameters parameters = new CompilerParameters();
			parameters.TempFiles = new TempFileCollection(Path.GetTempPath(),false);
			parameters.GenerateInMemory = true;
			parameters.CompilerOptions = string.Format("/lib:@\"{0}\"",Path.GetFullPath(Process.GetCurrentProcess().MainModule.FileName));
			parameters.ReferencedAssemblies.Add("System.dll");
			parameters.ReferencedAssemblies.Add(Path.Combine(formsDirectory,"WindowsBase.dll"));
			parameters.ReferencedAssemblies.Add(Path.Combine(formsDirectory,"PresentationCore.dll"));
			parameters.ReferencedAssemblies.Add(Path.Combine(formsDirectory,"PresentationFramework.dll"));
			parameters.ReferencedAssemblies.Add(Path.Combine(formsDirectory,"WindowsFormsIntegration.dll"));
			parameters.ReferencedAssemblies.Add(Path.Combine(runtimeDirectory, "System.RunTime.Serialization.dll"));
			parameters.ReferencedAssemblies.Add(Path.Combine(formsDirectory,"System.Xaml.dll"));
			parameters.ReferencedAssemblies.Add(Path.Combine(formsDirectory,"System.Windows.Forms.dll"));
			parameters.ReferencedAssemblies.Add(Paths.AppendInstallPath("Graphics.dll"));
			parameters.ReferencedAssemblies.Add(Paths.AppendInstallPath("Editors.dll"));
			parameters.ReferencedAssemblies.Add(Paths.AppendInstallPath("Kernel.dll"));
			parameters.ReferencedAssemblies.Add(Paths.AppendInstallPath("ConfigSuite.dll"));
			parameters.ReferencedAssemblies.Add(Paths.AppendInstallPath("WPFHelpers.dll"));
			// Relative entries in the imported controls list are resolved against the project
			// path, and entries whose file does not exist are skipped.
			foreach (string importedControl in ProjectSettingsHandler.ImportedNetControls)
			{
				string importPath = importedControl;
				if (!Path.IsPathRooted(importPath))
				{
					importPath = Paths.GetPathAbsolutFromProjectPath(importPath, "");
				}
				if (File.Exists(importPath))
				{
					parameters.ReferencedAssemblies.Add(importPath);
				}
			}
			TextWriter writer = new StringWriter();
			options = new CodeGeneratorOptions();
			options.BlankLinesBetweenMembers = true;
			options.IndentString = "\t";
			CSharpCodeProvider provider = new CSharpCodeProvider();
			// One provider and one options object render both units with tab indentation; a fresh
			// StringWriter is needed for the second unit so that ClassSourceCode does not also
			// contain the interface text.
			provider.GenerateCodeFromCompileUnit(interfaceUnit,writer,options);
			InterfaceSourceCode = writer.ToString();
			writer = new StringWriter();
			provider.GenerateCodeFromCompileUnit(scriptUnit,writer,options);
			ClassSourceCode = writer.ToString();
			List<string> sources = new List<string>();
			sources.Add(InterfaceSourceCode);
			sources.Add(ClassSourceCode);
			LogicalCompiler compiler = new LogicalCompiler();
			// The document registers its .NET control assemblies with the compiler before
			// Graphics.dll is added to the import list.
			ParentDocument.loadAssemblyNetControl(compiler);
			compiler.ImportList.Add(Paths.AppendInstallPath("Graphics.dll"));
			Assembly assembly = null;
			EmitResult result;
			using (var ms = new MemoryStream())
			{
				result = compiler.GenerateCode(sources).Emit(ms);
				// The stream is rewound and Assembly.Load takes the whole buffer; if the emit
				// fails, assembly stays null and the diagnostics are reported below.
				if (result.Success)
				{
					ms.Position = 0;
					assembly = Assembly.Load(ms.ToArray());
				}
			}
			if (assembly == null){
				string errors;
				errors = "Compiler errors:\n";
				ImmutableArray<Microsoft.CodeAnalysis.Diagnostic> diagnostics = result.Diagnostics;
				foreach (Microsoft.CodeAnalysis.Diagnostic diagnostic in diagnostics)
				{
					// Only error-severity diagnostics are collected, each on its own line after
					// the header; warnings are dropped.
					if (diagnostic.Severity == DiagnosticSeverity.Error)
					{
						errors = errors + diagnostic.GetMessage() + "\n";
					}
				}
				Logger.Log(LogLevel.MessageSeverity.Error,new MessageData(errors, ParentDocument.FullNameDocument, GetEditorReference()));
				return null;
			}

			return assembly.GetType(string.Format("Graphics.Objects.ScriptObjects.I{0}", Name.Text));
		}

		public override void GetLogics(IList<ILogicalUnit> units)
		{
			base.GetLogics(units);
			LogicalUnit unit = new LogicalUnit();
			LogicalFactory factory = new LogicalFactory();
			for (int c = 0; c < Config.ControlEvents.Count() ; c++)
			{
				// Events with no logical unit are skipped; a unit with an empty Id is not added to
				// Config, but Config.GetLogics still runs for that event.
				if (Config.ControlEvents[c].EventsScript.LogicalUnit != null)
				{
					if(Config.ControlEvents[c].EventsScript.LogicalUnit.Id.Length > 0){
						Config.AddUnit(Config.ControlEvents[c].EventsScript.LogicalUnit);
					}
					Config.GetLogics(units);
				}
			}
		}
		
		public override void SetObjectInitValues()
		{
			base.SetObjectInitValues();
			Object ctrl = null;
			// WPF controls and unwrapped components use targetObject, while a NetControlWrapper
			// supplies its inner Windows Forms control as the object that receives the properties.
			if (Config.IsWPF)
			{ 
				ctrl = targetObject;
			}
			else if (_component is NetControlWrapper)
			{
				ctrl = ((NetControlWrapper)_component).FormsControl;
			}
			else
			{
				ctrl = targetObject;
			}

			for (int g=0; g < Config.ControlProperties.Count; g++)
			{
				PropertiesConfiguration property = Config.ControlProperties[g];
				// Only properties marked constant get their value at initialization; all others
				// are left untouched here.
				if (property.IsConstant)
				{
					ApplyPropertyValue(property, ctrl);
				}
			}
		}
	}
}
