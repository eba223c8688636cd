/*
 * Creates logic expression and unit objects for a service name or a parent object name, and
 * creates compilers whose reference list is rebuilt before they are returned. CreateCompiler and
 * CreateCompilerScript build a compiler, set GenerateDll, then hand it to CreateCompilerHelper,
 * which fills ImportList from the runtime folder, the install folder, the platform, project
 * settings and the function library folder. The parameter-string methods parse a comma-separated
 * signature into ParametersTypes and then call SetParams. A static defaultInstance is created when
 * the type initializes and is visible inside the assembly.
 */
using ConfigSuite;
using ConfigSuite.ProjectSettings;
using Kernel.Helpers;
using System;
using System.IO;
using System.Reflection;

namespace Kernel.Logic
{
    public class LogicalFactory: IDisposable
    {
		private bool _disposed = false;
		internal static LogicalFactory defaultInstance = new();
		public ILogicalExpr CreateExpr()
		{
			return new LogicalExpr();
		}
		public ILogicalExpr CreateGExpr(string parentObjectName)
		{
			return new GLogicalExpr(parentObjectName);
		}
		/// <summary>
		/// The isGuid flag is passed to the LogicalExpr constructor as its second argument.
		/// </summary>
		public ILogicalExpr CreateExpr(string serviceName, bool isGuid = true)
		{
			if (isGuid)
				return new LogicalExpr(serviceName, true);
			return new LogicalExpr(serviceName, false);
		}
		public virtual ILogicalUnit CreateUnit()
		{
			return new LogicalUnit();
		}
		public virtual ILogicalUnit CreateGUnit(string parentObjectName)
		{
			return new GLogicalUnit(parentObjectName);
		}
		public ILogicalUnit CreateRbsUnit(string logicName,bool isGuid)
		{
			return new RbsLogicalUnit(logicName, isGuid);
		}
		public virtual ILogicalUnit CreateUnit(string serviceName, bool isGuid = true)
		{
			if (isGuid)
				return new LogicalUnit(serviceName, true);
			return new LogicalUnit(serviceName, isGuid);
		}
		public virtual ILogicalUnit CreateGUnit(string parentObjectName, string serviceName, bool isGuid = true)
		{
			if (isGuid)
				return new GLogicalUnit(parentObjectName, serviceName ,true);
			return new GLogicalUnit(parentObjectName, serviceName,isGuid);
		}
		public ILogicalUnit CreateUnitWithoutFunctionHeader()
		{
			return new LogicalUnitWithoutFunctionHeader();
		}
		public ILogicalUnit CreateUnitWithoutFunctionHeader(string serviceName)
		{
			return new LogicalUnitWithoutFunctionHeader(serviceName);
		}

		/// <summary>
		/// GenerateDll is set before the helper runs, and the helper returns the same compiler
		/// instance it was given.
		/// </summary>
		public ILogicalCompiler CreateCompiler(bool generateDll = true)
		{
			ILogicalCompiler lc;
			lc = new LogicalCompiler();
			lc.GenerateDll = generateDll;
			return CreateCompilerHelper(lc);
		}
		public ILogicalCompiler CreateCompilerScript(bool generateDll = true)
        {
			ILogicalCompiler lc;
			lc = new LogicalCompilerScript();
			lc.GenerateDll = generateDll;
			return CreateCompilerHelper(lc);
		}
		/// <summary>
		/// Clears and refills ImportList while locking the list itself, so two calls on the same
		/// compiler cannot interleave their additions. Framework and install-folder entries are
		/// appended without a duplicate check. The numerics, user-function and script-reference
		/// entries are checked with Contains first.
		/// </summary>
		public virtual ILogicalCompiler CreateCompilerHelper(ILogicalCompiler lc)
		{
			lock (lc.ImportList)
			{
				lc.ImportList.Clear();
				// The runtime library folder is taken from the location of the assembly that
				// defines GCSettings, and every framework reference below is resolved against it
				// through TryGetDll.
				string dotNetLibsFolder = Path.GetDirectoryName(typeof(System.Runtime.GCSettings).GetTypeInfo().Assembly.Location);
				lc.ImportList.Add(lc.TryGetDll(dotNetLibsFolder, "System.dll"));
				lc.ImportList.Add(lc.TryGetDll(dotNetLibsFolder, "System.Net.NameResolution.dll"));
				lc.ImportList.Add(lc.TryGetDll(dotNetLibsFolder,"System.Runtime.dll"));
				lc.ImportList.Add(lc.TryGetDll(dotNetLibsFolder, "mscorlib.dll"));
				lc.ImportList.Add(lc.TryGetDll(dotNetLibsFolder, "System.Core.dll"));
				lc.ImportList.Add(Paths.AppendInstallPath("Npgsql.dll"));
				lc.ImportList.Add(lc.TryGetDll(dotNetLibsFolder, "System.Data.dll"));
				lc.ImportList.Add(lc.TryGetDll(dotNetLibsFolder, "System.Data.Common.dll"));
				lc.ImportList.Add(Paths.AppendInstallPath("ServiceCommonTypes.dll"));
				lc.ImportList.Add(lc.TryGetDll(dotNetLibsFolder, "System.Diagnostics.Process.dll"));
				lc.ImportList.Add(lc.TryGetDll(dotNetLibsFolder, "System.ComponentModel.Primitives.dll"));
				lc.ImportList.Add(lc.TryGetDll(dotNetLibsFolder, "System.Collections.dll"));
				lc.ImportList.Add(lc.TryGetDll(dotNetLibsFolder, "System.Linq.dll"));
				lc.ImportList.Add(lc.TryGetDll(dotNetLibsFolder, "System.IO.FileSystem.dll"));
				lc.ImportList.Add(lc.TryGetDll(dotNetLibsFolder, "System.Net.Primitives.dll"));
				lc.ImportList.Add(lc.TryGetDll(dotNetLibsFolder, "System.Net.NameResolution.dll"));
				lc.ImportList.Add(lc.TryGetDll(dotNetLibsFolder, "System.Net.Sockets.dll"));
				lc.ImportList.Add(Paths.AppendInstallPath("Kernel.dll"));
				lc.ImportList.Add(Paths.AppendInstallPath("SVFunctionLibrary.dll"));
				lc.ImportList.Add(Paths.AppendInstallPath("ConfigSuite.dll"));
				lc.ImportList.Add(Paths.AppendInstallPath("WPFHelpers.dll"));
				// On Windows, the Windows Forms folder and LanguageEditor.dll are added. On Linux,
				// LanguageEditorLnx.dll is added. Any other platform gets neither editor.
				if (System.Runtime.InteropServices.RuntimeInformation.IsOSPlatform(System.Runtime.InteropServices.OSPlatform.Windows))
				{
					string windowsFolder = GetRequiredWindowsDll();
					lc.ImportList.Add(lc.TryGetDll(windowsFolder, "System.Windows.Forms.dll"));
					lc.ImportList.Add(Paths.AppendInstallPath("LanguageEditor.dll"));
				}
                else
                {
					if (System.Runtime.InteropServices.RuntimeInformation.IsOSPlatform(System.Runtime.InteropServices.OSPlatform.Linux))
						lc.ImportList.Add(Paths.AppendInstallPath("LanguageEditorLnx.dll"));
				}
				lc.ImportList.Add(Paths.AppendInstallPath("System.Data.SqlClient.dll"));

				// Paths.DotNumericsPath is added only when the project setting enables it, and
				// only if the list does not already hold it.
				if (ProjectSettingsHandler.UseNumericDll)
				{
					if (!lc.ImportList.Contains(Paths.DotNumericsPath))
						lc.ImportList.Add(Paths.DotNumericsPath);
				}

				string scriptRefsFolderVar;
				// A remote viewer looks for the user-function DLL in a separate function library
				// folder.
				if (RuntimeConfiguration.Program.IsRemoteViewer)
					scriptRefsFolderVar = Paths.RemoteFunctionLibraryPath;
				else
					scriptRefsFolderVar = Paths.FunctionLibraryPath;
				var projDll =Path.Combine(scriptRefsFolderVar , "ValroVo.CustomLogic.UserFunction.dll");
				// The user-function DLL is referenced only if the file exists at the combined
				// path.
				if (Paths.Exists(projDll))
				{
					if (!lc.ImportList.Contains(projDll))
						lc.ImportList.Add(projDll);
				}

				// Each key of ScriptReferences is added as a path string, with duplicates skipped.
				foreach (var s in ProjectSettingsHandler.ScriptReferences.Keys)
				{
					if (!lc.ImportList.Contains(s))
						lc.ImportList.Add(s);
				}
			}
			return lc;
		}

		/// <summary>
		/// Returns the folder of the assembly that defines Windows Forms Control, used to resolve
		/// System.Windows.Forms.dll.
		/// </summary>
		private static string GetRequiredWindowsDll()
		{
			return Path.GetDirectoryName(typeof(System.Windows.Forms.Control).GetTypeInfo().Assembly.Location);
		}
		/// <summary>
		/// Reports LogicalCompiler even when a compiler came from CreateCompilerScript.
		/// </summary>
		public static Type CompilerType
		{
			get { return typeof(LogicalCompiler); }
		}
		/// <summary>
		/// Each comma-separated entry is trimmed of spaces and parentheses, then split on spaces,
		/// and its first and second tokens are both appended. Example: "(int a, string b)" becomes
		/// "int a" and "string b", so ParametersTypes holds int, a, string, b in that order. An
		/// entry without a space, including an empty parameters string, has no second token, so
		/// indexing [1] throws IndexOutOfRangeException.
		/// </summary>
		public ILogicalUnit CreateUnitWithParameters(string serviceName, string parameters)
		{
			var u = new GLogicalUnitItem("", serviceName);
			string[] temp = parameters.Split(',');
			for (int j = 0; j < temp.Length; j++)
			{
				string parameterString = temp[j];
				u.ParametersTypes.Add(parameterString.Trim(new char[] { ' ', '(', ')' }).Split(' ')[0]);
				u.ParametersTypes.Add(parameterString.Trim(new char[] { ' ', '(', ')' }).Split(' ')[1]);
			}
			// SetParams runs only after every type and name pair has been appended.
			u.SetParams();
			return u;
		}
		/// <summary>
		/// Parses the parameter string the same way as CreateUnitWithParameters, but the item is
		/// built from the parent object name alone.
		/// </summary>
		public ILogicalUnit CreateGUnitWithParameters(string parentObjectName,string parameters)
		{
			var u = new GLogicalUnitItem(parentObjectName);
			string[] temp = parameters.Split(',');
			int i=0;
			while (i <temp.Length)
			{
				string parameterString = temp[i];
				u.ParametersTypes.Add(parameterString.Trim(new char[] { ' ', '(', ')' }).Split(' ')[0]);
				u.ParametersTypes.Add(parameterString.Trim(new char[] { ' ', '(', ')' }).Split(' ')[1]);
				i++;
			}
			u.SetParams();
			return u;
		}
		/// <summary>
		/// Parses the parameter string the same way, with the item built from both the parent
		/// object name and the service name.
		/// </summary>
		public ILogicalUnit CreateGUnitWithParameters(string parentObjectName, string serviceName, string parameters)
		{
			var u = new GLogicalUnitItem(parentObjectName,serviceName);
			string[] temp = parameters.Split(',');
			int i = 0;
			while (i < temp.Length)
			{
				string parameterString = temp[i];
				u.ParametersTypes.Add(parameterString.Trim(new char[] { ' ', '(', ')' }).Split(' ')[0]);
				u.ParametersTypes.Add(parameterString.Trim(new char[] { ' ', '(', ')' }).Split(' ')[1]);
				i++;
			}
			u.SetParams();
			return u;
		}
		public ILogicalExpr CreateGExprItem(string parentObjectName)
		{
			return new GLogicalExprItem(parentObjectName);
		}
		public ILogicalExpr CreateGExprItem(string parentObjectName, string serviceName)
		{
			return new GLogicalExprItem(parentObjectName,serviceName);
		}
		/// <summary>
		/// GC.SuppressFinalize is called after the disposing overload runs.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Only sets the flag, so repeated calls have no further effect.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (!_disposed)
			{
				_disposed = true;
			}
		}
	}
}
