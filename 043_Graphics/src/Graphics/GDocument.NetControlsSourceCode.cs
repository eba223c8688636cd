/*
 * Fills a script compiler's import list with the assemblies that code using Windows Forms and WPF
 * controls needs, and removes earlier control source code from a script compiler.
 * loadAssemblyNetControl adds framework assemblies found beside the Windows Forms or runtime
 * assemblies, several assemblies from the install path, an optional user function library, and the
 * control assemblies listed in the project settings. It skips any path that is already listed.
 * CleanSourceNetControl takes each value registered in NetControlsSourceCode out of
 * AdditionalSourceCode, then empties NetControlsSourceCode. Both methods act only on the compiler
 * passed in and keep no state of their own.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;
using Kernel;
using Kernel.Logic;
using Kernel.Tag;
using Editors;
using Graphics.Dialogs.Controls;
using ConfigSuite.Security;
using Graphics.Objects.ScriptObjects;
using ConfigSuite;
using ConfigSuite.ProjectSettings;
using System.IO;
using Newtonsoft.Json;
using Kernel.Helpers;



namespace Graphics
{
    public partial class GDocument : AbstractDocument, IGDocumentWrapper, IGraphicSecurity, IEventHandler
    {
        #region ILogicalCompilerImportList

        /// <summary>
        /// Every entry is added only after a Contains check, so calling this again on the same
        /// compiler adds nothing new for paths already present.
        /// </summary>
        public void loadAssemblyNetControl(ILogicalCompiler _compiler)
        {
            // Holds the function library folder first, then the full path of the library DLL
            // inside that folder.
            string templateFile;
            // All the check-then-add pairs run under a lock on the list itself, so another caller
            // that locks the same list cannot slip in between a Contains and its Add.
            lock (_compiler.ImportList)
            {
                //standard .NetFramework
                if (!_compiler.ImportList.Contains(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(
                    typeof(System.Windows.Forms.Control).GetTypeInfo().Assembly.Location),
                    "System.Windows.Forms.dll")))
                    _compiler.ImportList.Add(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(
                    typeof(System.Windows.Forms.Control).GetTypeInfo().Assembly.Location),
                    "System.Windows.Forms.dll"));
                // This path is built from the folder of the assembly that defines GCSettings, not
                // the Windows Forms folder. For example, if that assembly sits in folder R, the
                // entry is R combined with System.RunTime.dll.
                if (!_compiler.ImportList.Contains(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(
                    typeof(System.Runtime.GCSettings).GetTypeInfo().Assembly.Location),
                    "System.RunTime.dll")))
                    _compiler.ImportList.Add(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(
                    typeof(System.Runtime.GCSettings).GetTypeInfo().Assembly.Location),
                    "System.RunTime.dll"));
                // Install-path assemblies are added without checking that the file exists, unlike
                // the function library and project entries further down.
                if (!_compiler.ImportList.Contains(Kernel.Helpers.Paths.AppendInstallPath("Editors.dll")))
                    _compiler.ImportList.Add(Kernel.Helpers.Paths.AppendInstallPath("Editors.dll"));
                if (!_compiler.ImportList.Contains(Kernel.Helpers.Paths.AppendInstallPath("ConfigSuite.dll")))
                    _compiler.ImportList.Add(Kernel.Helpers.Paths.AppendInstallPath("ConfigSuite.dll"));
                if (!_compiler.ImportList.Contains(Kernel.Helpers.Paths.AppendInstallPath("WPFHelpers.dll")))
                    _compiler.ImportList.Add(Kernel.Helpers.Paths.AppendInstallPath("WPFHelpers.dll"));
                // The WPF and interop assemblies (WindowsBase, PresentationCore,
                // PresentationFramework, WindowsFormsIntegration) are expected in the same folder
                // as System.Windows.Forms.
                if (!_compiler.ImportList.Contains(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(
                    typeof(System.Windows.Forms.Control).GetTypeInfo().Assembly.Location),
                    "WindowsBase.dll")))
                    _compiler.ImportList.Add(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(
                        typeof(System.Windows.Forms.Control).GetTypeInfo().Assembly.Location),
                        "WindowsBase.dll"));
                if (!_compiler.ImportList.Contains(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(
                    typeof(System.Windows.Forms.Control).GetTypeInfo().Assembly.Location),
                    "PresentationCore.dll")))
                    _compiler.ImportList.Add(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(
                    typeof(System.Windows.Forms.Control).GetTypeInfo().Assembly.Location),
                    "PresentationCore.dll"));
                if (!_compiler.ImportList.Contains(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(
                    typeof(System.Windows.Forms.Control).GetTypeInfo().Assembly.Location),
                    "PresentationFramework.dll")))
                    _compiler.ImportList.Add(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(
                    typeof(System.Windows.Forms.Control).GetTypeInfo().Assembly.Location),
                    "PresentationFramework.dll"));
                if (!_compiler.ImportList.Contains(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(
                    typeof(System.Windows.Forms.Control).GetTypeInfo().Assembly.Location),
                    "WindowsFormsIntegration.dll")))
                    _compiler.ImportList.Add(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(
                    typeof(System.Windows.Forms.Control).GetTypeInfo().Assembly.Location),
                    "WindowsFormsIntegration.dll"));
                // The primitives and object model assemblies are resolved in the runtime folder,
                // the same way as System.RunTime.dll above.
                if (!_compiler.ImportList.Contains(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(
                    typeof(System.Runtime.GCSettings).GetTypeInfo().Assembly.Location),
                    "System.ComponentModel.Primitives.dll")))
                    _compiler.ImportList.Add(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(
                        typeof(System.Runtime.GCSettings).GetTypeInfo().Assembly.Location),
                        "System.ComponentModel.Primitives.dll"));
                if (!_compiler.ImportList.Contains(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(
                    typeof(System.Runtime.GCSettings).GetTypeInfo().Assembly.Location),
                    "System.Net.Primitives.dll")))
                    _compiler.ImportList.Add(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(
                        typeof(System.Runtime.GCSettings).GetTypeInfo().Assembly.Location),
                        "System.Net.Primitives.dll"));
                if (!_compiler.ImportList.Contains(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(
                    typeof(System.Runtime.GCSettings).GetTypeInfo().Assembly.Location),
                    "System.ObjectModel.dll")))
                    _compiler.ImportList.Add(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(
                    typeof(System.Runtime.GCSettings).GetTypeInfo().Assembly.Location),
                    "System.ObjectModel.dll"));

                if (!_compiler.ImportList.Contains(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(
                    typeof(System.Windows.Forms.Control).GetTypeInfo().Assembly.Location),
                    "System.Xaml.dll")))
                    _compiler.ImportList.Add(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(
                    typeof(System.Windows.Forms.Control).GetTypeInfo().Assembly.Location),
                    "System.Xaml.dll"));
                // In remote viewer mode the library is taken from the remote function library
                // folder; otherwise it comes from the local one.
                templateFile = ConfigSuite.RuntimeConfiguration.Program.IsRemoteViewer ? Kernel.Helpers.Paths.RemoteFunctionLibraryPath : Kernel.Helpers.Paths.FunctionLibraryPath;
                templateFile = System.IO.Path.Combine(templateFile, "ValroVo.CustomLogic.UserFunction.dll");
                // The user function library is optional; if the file is absent, the import list is
                // left without it.
                if (Kernel.Helpers.Paths.Exists(templateFile))
                {
                    if (!_compiler.ImportList.Contains(templateFile))
                        _compiler.ImportList.Add(templateFile);
                }

                // Project-configured control assemblies come last. Each one is resolved to an
                // absolute path, then dropped if the file is missing, so a stale setting does not
                // end up in the import list.
                foreach (string assembly in ProjectSettingsHandler.ImportedNetControls)
                {
                    string a = assembly;
                    // A relative entry such as Controls\My.dll is turned into an absolute path
                    // through GetPathAbsolutFromProjectPath with an empty second argument; rooted
                    // paths are used as they are.
                    if (!System.IO.Path.IsPathRooted(a))
                        a = Kernel.Helpers.Paths.GetPathAbsolutFromProjectPath(a, "");
                    if (!Kernel.Helpers.Paths.Exists(a))
                        continue;
                    // The check compares the resolved path, so a relative and an absolute setting
                    // that resolve to the same file produce one entry.
                    if (!_compiler.ImportList.Contains(a))
                        _compiler.ImportList.Add(a);
                }
            }
        }
        #endregion ILogicalCompilerImportList
        #region ILogicalCompilerNetControlsSourceCode
        /// <summary>
        /// Undoes the earlier registration of control source code. Each value in
        /// NetControlsSourceCode is treated as a source text that may also have been placed in
        /// AdditionalSourceCode.
        /// </summary>
        public void CleanSourceNetControl(LogicalCompilerScript _compiler)
        {
            foreach (KeyValuePair<string, string> pair in _compiler.NetControlsSourceCode)
            {
                // Matching is by source text, not by key, so only texts actually present are
                // removed; values that are not found are ignored.
                if (_compiler.AdditionalSourceCode.Contains(pair.Value))
                    _compiler.AdditionalSourceCode.Remove(pair.Value);
            }
            // The clear happens after the loop, because emptying the collection while it is being
            // enumerated would break the foreach.
            _compiler.NetControlsSourceCode.Clear();
        }
        #endregion ILogicalCompilerNetControlsSourceCode
    }
}
