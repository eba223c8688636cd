/*
 * Before serialization the document starts an asynchronous compile and polls every 100 ms until a
 * script compiler reports its code built. The compile step hands object names and member lists to
 * the logical compiler. On failure it swaps each failing non-expression unit's source for a
 * warning-log call, recompiles with error logging off, then restores the original sources.
 */
using ConfigSuite.Security;
using Editors;
using Graphics.Objects.ScriptObjects;
using Kernel.Logic;
using Kernel.Tag;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading;

namespace Graphics
{
    public partial class GDocument : AbstractDocument, IGDocumentWrapper, IGraphicSecurity, IEventHandler
    {
        [OnSerializing]
        private void PrepareCompilation(StreamingContext c)
        {
            // When a compile is already requested, serialization proceeds without waiting.
            if (compileRequested) return;

            CompileAsync();

            var compiler = logicalCompiler as LogicalCompilerScript;

            while (compiler == null || !compiler.CodeBuilded)
            {
                // The wait ends early only when no script compiler exists and the document is
                // disposed.
                if (compiler == null && isDisposed) return;

                Thread.Sleep(100);

                compiler = logicalCompiler as LogicalCompilerScript;
            }
        }

        #region Compiler Hooks
        private void BuildCompilationUnits()
        {
            try
            {
                logicalCompiler.Objects = ObjectsName();

                Dictionary<ILogicalUnit, string> uns = new Dictionary<ILogicalUnit, string>();

                // One list is shared by every type key, so a member is stored once even when
                // several types declare it.
                List<string> l = new List<string>();

                if (m_dTypeMembers != null)
                {
                    foreach (var prop in m_dTypeMembers)
                    {
                        foreach (var member in prop.Value)
                        {
                            if (!l.Contains(member))
                                l.Add(member);
                        }

                        if (!logicalCompiler.PropAndMethods.ContainsKey(prop.Key))
                            logicalCompiler.PropAndMethods.Add(prop.Key, l);
                    }
                }

                if (!logicalCompiler.Compile(true))
                {
                    using (var errors = logicalCompiler.Errors.GetEnumerator())
                    {
                        while (errors.MoveNext())
                        {
                            if (errors.Current.Unit is null) continue;

                            var unit = logicalCompiler.Units.FirstOrDefault(u => u.FunctionName == errors.Current.Unit.FunctionName);

                            if (unit is GLogicalExpr) continue;

                            // Only the first, unmodified source is kept per unit, so restoring
                            // later puts back the real code.
                            if (!uns.ContainsKey(unit))
                                uns.Add(unit, unit.SourceCode);

                            // Backslashes and quotes are escaped so the message fits inside the
                            // generated string literal.
                            string message = string.Format(ConfigSuite.Internationalization.StringTable.Log_CompilationError_Graphics, errors.Current.Unit.FunctionName, this.Name).Replace(@"\", @"\\").Replace(@"""", @"\""");

                            unit.SourceCode = @"Kernel.Helpers.RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Warning, Kernel.Messages.RuntimeSource.Graphics, """ + message + @""");";
                        }
                    }

                    // The second compile runs with error logging off, so the replaced units'
                    // errors aren't logged again.
                    logicalCompiler.CanLogErrors = false;

                    logicalCompiler.Compile(true);

                    logicalCompiler.CanLogErrors = true;

                    foreach (var un in uns)
                        un.Key.SourceCode = un.Value;
                }
            }
            catch
            {
            }
            finally
            {
                // Runs even after an exception; a document disposed during compilation gets its
                // security check here.
                isCompiling = false;

                if (isDisposed)
                    CheckSecurity();
            }
        }
        #endregion
    }
}
