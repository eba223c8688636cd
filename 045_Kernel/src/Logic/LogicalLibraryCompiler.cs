/*
 * Generates C# source for a public static class in the WPFSCADA.FunctionLibrary namespace from the
 * compiler's units and compiles it with CSharpCodeProvider. BuildCode appends each unit's source,
 * records where it starts and reports failing units through AddErrorUnit. Compile checks the code
 * in memory first and writes CompilerFile when a name is set. If there is a CS0103 error, it
 * retries once with stub methods. Otherwise it rebuilds the code, using default code for the units
 * that have errors.
 */
using System;
using System.Text;
using Kernel.Tag;
using Kernel.Exceptions;
using ConfigSuite.Internationalization;
using System.Collections.Generic;
using Kernel.Messages;
using Kernel.Helpers;
using System.CodeDom.Compiler;
using Microsoft.CSharp;
using System.Linq;
using ConfigSuite.ProjectSettings;

namespace Kernel.Logic
{
	public class LogicalLibraryCompiler: LogicalCompiler
	{
		#region Constructor

		public LogicalLibraryCompiler()
			: base()
		{ }

		#endregion

		#region Event

		public delegate void MsgHandler(LogicalCompiler oLogicalCompiler);

		/// <summary>
		/// The accessors are empty, so handlers added here are not stored and the event is never
		/// raised.
		/// </summary>
		public static event MsgHandler Compiling
		{
			add { }
			remove { }
		}

		public static event MsgHandler Compiled;

		#endregion

		#region Header

		protected override string Header
		{
			get
			{
				StringBuilder oSb = new StringBuilder();
				oSb.AppendLine("using System;"); 
				oSb.AppendLine("using System.Text;"); 
				oSb.AppendLine("using Kernel;"); 
				oSb.AppendLine("using Kernel.Tag;");
				oSb.AppendLine("using System.Linq;");
				// Opens the namespace brace that Footer closes; ThisNamespace must be set before
				// this getter runs.
				oSb.AppendLine(String.Format("namespace {0}{{", ThisNamespace));
				return oSb.ToString();
			}
		}

		#endregion

		#region Footer

		protected override string Footer
		{
			get { return "}"; }
		}

		#endregion

		#region BuildCode

		protected override string BuildCode(string name, List<ILogicalUnit> errorUnits)
		{
			// Set before Header is read below, because Header embeds the namespace.
			ThisNamespace = "WPFSCADA.FunctionLibrary";
			_baseFilename = "WPFSCADA.FunctionLibrary." + _name;
			_startLines.Clear();

			StringBuilder oBuilder = new StringBuilder();

			oBuilder.Append(Header);
			oBuilder.AppendLine(String.Format("public static class {0}{{", name));				

			int iStartLineCount = GetLineCount(oBuilder.ToString());

			for (int i = 0; i < _units.Count; i++)
			{
				try
				{
					if (errorUnits != null)
						if (errorUnits.Contains(_units[i]))
						{
							oBuilder.AppendLine(_units[i].DefaultCode);
							continue;
						}

					// Adds one entry per unit whose source is appended; units written as
					// DefaultCode get none. If iStartLineCount is 7 and a unit has 3 lines, it
					// starts at 8 and the count becomes 7+3+1=11.
					_startLines.Add(iStartLineCount + 1);

					try
					{
						//Sequenza di codice di un editor di condizione
						string sourceCode = _units[i].SourceCode;
						//Conteggio il numero di righe
						iStartLineCount += GetLineCount(sourceCode) + 1;
						oBuilder.AppendLine(sourceCode);
					}
					catch (Exception)
					{						
						// The count is still below the new entry if reading the source failed, so
						// the entry is dropped to keep _startLines matched to the appended code
						// before rethrowing.
						if (iStartLineCount < _startLines[_startLines.Count - 1])
							_startLines.RemoveAt(_startLines.Count - 1);

						throw;
					}
				}
				catch (ExprException exEx)
				{
					AddErrorUnit(_units[i], exEx.Line, exEx.Message, this);
					Logger.Log(LogLevel.MessageSeverity.Warning, new MessageData(exEx, name, new ScriptEditorReference(exEx.Line)));
				}
				catch (EvalhangeException eventHangedEx)
				{
					AddErrorUnit(_units[i], eventHangedEx.ErrorLine, eventHangedEx.Message, this);
					Logger.Log(LogLevel.MessageSeverity.Warning, new MessageData(eventHangedEx, name, new ScriptEditorReference(eventHangedEx.ErrorLine)));
				}
				catch (Exception excEx)
				{
					// There is no line information here, so -1 is used. Only this case adds to
					// errorUnits, which stays null in Compile's first build.
					AddErrorUnit(_units[i], -1, excEx.Message, this);
					Logger.Log(LogLevel.MessageSeverity.Warning, new MessageData(StringTable.BuildCode_Exception, excEx, name));

					if (errorUnits != null)
						errorUnits.Add(_units[i]);
				}
			}

			oBuilder.AppendLine("}");
			oBuilder.AppendLine(Footer);

			if (Compiled != null)
				Compiled(this);

			return oBuilder.ToString();
		}

		#endregion

		#region Compile

		public override bool Compile(bool addServiceSignature = true)
		{
			List<string> oLibImports = new List<string>();

			CSharpCodeProvider oCodeProvider = new CSharpCodeProvider();

			string strServiceCode = "";

			CompilerParameters oParameters = new CompilerParameters();

			// The first pass only checks for errors; the output settings changed afterwards apply
			// to the later passes.
			oParameters.GenerateInMemory = true;

			foreach (string import in _imps)
				oParameters.ReferencedAssemblies.Add(import);

			string id = BuildCode(_name ?? "Tmp", null);

			CompilerResults oResults = oCodeProvider.CompileAssemblyFromSource(oParameters, id);

			oParameters.GenerateInMemory = false;
			oParameters.OutputAssembly = CompilerFile;

			if (!oResults.Errors.HasErrors)
			{
				// BuildCode used "Tmp" when _name was null, and such a build is not written to a
				// file.
				if (_name != null)
					oCodeProvider.CompileAssemblyFromSource(oParameters, id);

				return true;
			}

			if (oResults.Errors.HasErrors)
			{
				foreach (CompilerError error in oResults.Errors)
				{
					// Only a CS0103 error triggers the retry, and the break limits it to one
					// attempt.
					if (error.ErrorNumber.CompareTo("CS0103") != 0)
						continue;

					string source = id;

					// pos2 is the namespace's closing brace and pos1 the class's; cutting at pos1
					// places the stubs inside the class before both braces are added back.
					int pos2 = source.LastIndexOf("}");
					int pos1 = source.Substring(0, pos2).LastIndexOf("}");

					string strServicePath = Paths.ServicePath;
					GetDocuments(strServicePath, oLibImports);

					strServiceCode = "";

					for (int ind = 0; ind < oLibImports.Count(); ind++)
					{
						// Skips the name matching the first unit's function, compared
						// case-insensitively, so it is not defined twice.
						if (((LogicalUnit)Units[0]).FunctionName.ToUpper().CompareTo(oLibImports[ind].ToUpper()) == 0)
							continue;

						strServiceCode += "public static void " + oLibImports[ind] + "() {return;}\n\n";
					}

					id = source.Substring(0, pos1) + strServiceCode + "}\r\n}\n";
					oResults = oCodeProvider.CompileAssemblyFromSource(oParameters, id);

					if (!oResults.Errors.HasErrors)
						return true;

					break;
				}
			}

			// Each erroneous unit is collected once, so the rebuild emits its DefaultCode.
			List<ILogicalUnit> oFixed = new List<ILogicalUnit>();
			ILogicalUnit oUnit;

			foreach (CompilerError error in oResults.Errors)
			{
				AddError(error.Line, error.ErrorText, this);

				oUnit = FindUnitByLine(error.Line);
				if (!oFixed.Contains(oUnit))
					oFixed.Add(oUnit);
			}

			id = BuildCode(_name, oFixed);
			// Returns false regardless of this compile's result.
			oResults = oCodeProvider.CompileAssemblyFromSource(oParameters, id);

			return false;
		}

		#endregion
	}
}
