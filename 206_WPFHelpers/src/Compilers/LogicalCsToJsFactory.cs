/*
 * Builds a logical compiler named "CsToJs" and fills its import list with assembly paths that
 * compiled scripts can reference. CreateLogicalLibraryCompiler makes the compiler and passes it to
 * CreateCompilerHelper. The helper clears the list and rebuilds it while holding a lock on that
 * list. Entries come from the framework folders, the install folder, a SharpKit subfolder,
 * optional service and user-function DLLs, and the project's script references. The helper can
 * also be called on an existing compiler to reset its imports.
 */
namespace WPFHelpers.Compilers
{
    /// <summary>
    /// Creates the logical compilers required for the current project.
    /// </summary>
    public class LogicalCsToJsFactory : Kernel.Logic.LogicalFactory
    {
        private static LogicalCsToJsFactory instance;

        /// <summary>
        /// The name is set before the import list is filled. The helper's return value is not
        /// needed because it hands back the same object it was given.
        /// </summary>
        public Kernel.Logic.ILogicalCompiler CreateLogicalLibraryCompiler()
        {
            Kernel.Logic.ILogicalCompiler lc = new Kernel.Logic.LogicalCompiler();
            lc.Name = "CsToJs";
            CreateCompilerHelper(lc);

            return lc;
        }

        public override Kernel.Logic.ILogicalCompiler CreateCompilerHelper(Kernel.Logic.ILogicalCompiler lc)
        {
            // Locking on the list means two rebuilds of the same compiler's imports run one after
            // the other. Other code is held back only if it locks the same list.
            lock (lc.ImportList)
            {
                // Framework assemblies are found next to the assembly that defines System.Object.
                // WPF and WinForms assemblies are found next to the one that defines Window, which
                // may be a different folder.
                var runtimePath = System.IO.Path.GetDirectoryName(System.Reflection.IntrospectionExtensions.GetTypeInfo(typeof(System.Object)).Assembly.Location);

                var desktopPath = System.IO.Path.GetDirectoryName(System.Reflection.IntrospectionExtensions.GetTypeInfo(typeof(System.Windows.Window)).Assembly.Location);

                var sharpKitPath = System.IO.Path.Combine(Kernel.Helpers.Paths.InstallPath, "SharpKit\\Assemblies\\v4.0\\");

                // Clearing first makes each call rebuild the list rather than grow it. That is why
                // the fixed entries below are added without a Contains check.
                lc.ImportList.Clear();

                lc.ImportList.Add(System.IO.Path.Combine(runtimePath, "System.dll"));

                lc.ImportList.Add(System.IO.Path.Combine(desktopPath, "System.Windows.Forms.dll"));

                lc.ImportList.Add(System.IO.Path.Combine(desktopPath, "PresentationFramework.dll"));

                lc.ImportList.Add(System.IO.Path.Combine(runtimePath, "System.Net.NameResolution.dll"));

                lc.ImportList.Add(System.IO.Path.Combine(runtimePath, "System.Runtime.dll"));

                lc.ImportList.Add(System.IO.Path.Combine(runtimePath, "mscorlib.dll"));

                lc.ImportList.Add(System.IO.Path.Combine(runtimePath, "System.Core.dll"));

                lc.ImportList.Add(System.IO.Path.Combine(runtimePath, "System.Data.dll"));

                lc.ImportList.Add(System.IO.Path.Combine(runtimePath, "System.Diagnostics.Process.dll"));

                lc.ImportList.Add(System.IO.Path.Combine(runtimePath, "System.ComponentModel.Primitives.dll"));

                lc.ImportList.Add(System.IO.Path.Combine(runtimePath, "System.Collections.dll"));

                lc.ImportList.Add(System.IO.Path.Combine(runtimePath, "System.Linq.dll"));

                lc.ImportList.Add(System.IO.Path.Combine(runtimePath, "System.IO.FileSystem.dll"));

                lc.ImportList.Add(System.IO.Path.Combine(runtimePath, "System.Linq.Expressions.dll"));

                lc.ImportList.Add(System.IO.Path.Combine(runtimePath, "Microsoft.CSharp.dll"));

                lc.ImportList.Add(System.IO.Path.Combine(runtimePath, "System.Net.Primitives.dll"));

                lc.ImportList.Add(System.IO.Path.Combine(runtimePath, "System.Net.Sockets.dll"));

                lc.ImportList.Add(System.IO.Path.Combine(runtimePath, "System.ObjectModel.dll"));

                lc.ImportList.Add(System.IO.Path.Combine(runtimePath, "System.Net.NameResolution.dll"));

                // Install-folder assemblies are added by path without checking that the files
                // exist.
                lc.ImportList.Add(Kernel.Helpers.Paths.AppendInstallPath("Npgsql.dll"));
                
                lc.ImportList.Add(Kernel.Helpers.Paths.AppendInstallPath("ServiceCommonTypes.dll"));

                lc.ImportList.Add(Kernel.Helpers.Paths.AppendInstallPath("Kernel.dll"));
                
                lc.ImportList.Add(Kernel.Helpers.Paths.AppendInstallPath("Graphics.dll"));

                lc.ImportList.Add(Kernel.Helpers.Paths.AppendInstallPath("Editors.dll"));

                lc.ImportList.Add(Kernel.Helpers.Paths.AppendInstallPath("SVFunctionLibrary.dll"));

                lc.ImportList.Add(Kernel.Helpers.Paths.AppendInstallPath("ConfigSuite.dll"));

                lc.ImportList.Add(Kernel.Helpers.Paths.AppendInstallPath("WPFHelpers.dll"));
                
                lc.ImportList.Add(Kernel.Helpers.Paths.AppendInstallPath("LanguageEditor.dll"));

                lc.ImportList.Add(Kernel.Helpers.Paths.AppendInstallPath("System.Data.SqlClient.dll"));

                // The numerics DLL is added only when the project setting enables it and the path
                // is not already listed.
                if (ConfigSuite.ProjectSettings.ProjectSettingsHandler.UseNumericDll && !lc.ImportList.Contains(Kernel.Helpers.Paths.DotNumericsPath))
                {
                    lc.ImportList.Add(Kernel.Helpers.Paths.DotNumericsPath);
                }

                // These three paths resolve inside the fixed SharpKit folder under the install
                // path.
                lc.ImportList.Add(System.IO.Path.Combine(sharpKitPath, "SharpKit.JavaScript.dll"));
                lc.ImportList.Add(System.IO.Path.Combine(sharpKitPath, "SharpKit.Html.dll"));
                lc.ImportList.Add(System.IO.Path.Combine(sharpKitPath, "SharpKit.jQuery.dll"));

                var differentServicePath = System.IO.Path.Combine(Kernel.Helpers.Paths.ServicePath, "ValroVo.CustomLogic.Service.dll");

                // The service DLL is optional. It is added only if the file exists in the service
                // folder and is not already listed.
                if (System.IO.File.Exists(differentServicePath) && !lc.ImportList.Contains(differentServicePath))
                {
                    lc.ImportList.Add(differentServicePath);
                }

                // A remote viewer takes its user functions from the remote function library
                // folder. Every other run uses the local folder.
                var functionLibraryPath = ConfigSuite.RuntimeConfiguration.Program.IsRemoteViewer
                    ? Kernel.Helpers.Paths.RemoteFunctionLibraryPath
                    : Kernel.Helpers.Paths.FunctionLibraryPath;

                var userFunctionPath = System.IO.Path.Combine(functionLibraryPath, "ValroVo.CustomLogic.UserFunction.dll");

                // The user-function DLL is added only when it is found and not already listed, the
                // same as the service DLL.
                if (Kernel.Helpers.Paths.Exists(userFunctionPath) && !lc.ImportList.Contains(userFunctionPath))
                {
                    lc.ImportList.Add(userFunctionPath);
                }
                
                // Each key of the project's script references is appended once. Any key that
                // matches an entry already in the list, whether fixed or added earlier, is
                // skipped.
                foreach (var item in ConfigSuite.ProjectSettings.ProjectSettingsHandler.ScriptReferences.Keys)
                {
                    if (lc.ImportList.Contains(item))
                        continue;

                    lc.ImportList.Add(item);
                }
            }
            // The same compiler object that came in is returned, now holding the rebuilt list.
            return lc;
        }
    }
}
