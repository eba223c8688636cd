/*
 * Checks a database document and builds its logic assembly. In detailed mode it runs the base
 * checks, then scans the tag expressions in the enable, status, status-read and status-write
 * fields with a TagEnumerator, adding one error for each tag that fails. Without detailed mode it
 * instead compiles the enable logic and each query's enable unit in memory and reports any
 * compiler errors. BuildDll compiles the same units into a DLL, which it may skip at runtime when
 * the file already exists, and then loads it. UpdateStatusTag registers the driver status before
 * passing on a new value.
 */
using Kernel;
using System.IO;
using Memento;
using Kernel.Tag;
using System.Data.OleDb;
using System.Data.Common;
using System.Collections.Generic;
using Kernel.Helpers.Drivers;
using Kernel.Messages;
using Kernel.Logic;

namespace DatabaseEditor
{
    public partial class DBDocument : Editors.AbstractDocument, Kernel.Tag.IReferencedObject, Kernel.Helpers.IDriverAsDeviceDocument
    {
        /// <summary>
        /// Returns true when no check fails and appends every problem found to errors, so the list
        /// must not be null.
        /// </summary>
        public override bool Validate(ref List<MessageData> errors, bool detailedValition)
        {
            bool toReturn = true;

            // The two modes exclude each other: the detailed branch returns early and never
            // compiles, and the compile branch never calls base.Validate.
            if (detailedValition)
            {
                // The base result seeds toReturn, so a base failure keeps the result false even
                // when every tag below passes.
                toReturn = base.Validate(ref errors, detailedValition);

                #region Validar query
                // Literal TRUE or FALSE in any letter case, for example "true" or "False", is
                // treated as a constant and is not parsed as tags.
                if (!string.IsNullOrEmpty(enableText) && !enableText.ToUpper().Equals("TRUE") && !enableText.ToUpper().Equals("FALSE"))
                {
                    TagEnumerator tagEnumerator = new TagEnumerator(enableText, null);
                    while (tagEnumerator != null && tagEnumerator.MoveNext())
                    {
                        // For each tag whose error code is not SUCCESS, a message is added with
                        // the code's key and value, the field name "Enable" and a link to its
                        // editor. Enumeration then continues, so every bad tag is reported, not
                        // just the first.
                        if (tagEnumerator.Current != null && tagEnumerator.Current.ErrorCode.Key != EnumTagStringErrors.SUCCESS)
                        {
                            errors.Add(new MessageData(string.Format(ConfigSuite.Internationalization.StringTable.GeneralValidation_Error, string.Format("{0} - {1}", tagEnumerator.Current.ErrorCode.Key, tagEnumerator.Current.ErrorCode.Value), this.Name, "Enable"), this.FullNameDocument, this.GetEditorReference("Enable")));
                            toReturn = false;
                        }
                    }
                    tagEnumerator.Dispose();
                }
                #endregion

                #region Validar status
                // Unlike Enable, the status fields have no TRUE/FALSE exception, so any non-empty
                // text is parsed as tags.
                if (!string.IsNullOrEmpty(status))
                {
                    TagEnumerator tagEnumerator = null;
                    tagEnumerator = new TagEnumerator(status, null);
                    while (tagEnumerator != null && tagEnumerator.MoveNext())
                    {
                        if (tagEnumerator.Current != null && tagEnumerator.Current.ErrorCode.Key != EnumTagStringErrors.SUCCESS)
                        {
                            errors.Add(new MessageData(string.Format(ConfigSuite.Internationalization.StringTable.GeneralValidation_Error, string.Format("{0} - {1}", tagEnumerator.Current.ErrorCode.Key, tagEnumerator.Current.ErrorCode.Value), this.Name, "Status"), this.FullNameDocument, this.GetEditorReference("Status")));
                            toReturn = false;
                        }

                    }
                    tagEnumerator.Dispose();
                }
                #endregion

                #region Validar statusRead
                if (!string.IsNullOrEmpty(statusRead))
                {
                    TagEnumerator tagEnumerator = new TagEnumerator(statusRead, null);
                    while (tagEnumerator != null && tagEnumerator.MoveNext())
                    {
                        if (tagEnumerator.Current != null && tagEnumerator.Current.ErrorCode.Key != EnumTagStringErrors.SUCCESS)
                        {
                            errors.Add(new MessageData(string.Format(ConfigSuite.Internationalization.StringTable.GeneralValidation_Error, string.Format("{0} - {1}", tagEnumerator.Current.ErrorCode.Key, tagEnumerator.Current.ErrorCode.Value), this.Name, "StatusRead"), this.FullNameDocument, this.GetEditorReference("StatusRead")));
                            toReturn = false;
                        }

                    }
                    tagEnumerator.Dispose();
                }
                #endregion

                #region Validar statusWrite
                if (!string.IsNullOrEmpty(statusWrite))
                {
                    TagEnumerator tagEnumerator = new TagEnumerator(statusWrite, null);
                    while (tagEnumerator != null && tagEnumerator.MoveNext())
                    {
                        if (tagEnumerator.Current != null && tagEnumerator.Current.ErrorCode.Key != EnumTagStringErrors.SUCCESS)
                        {
                            errors.Add(new MessageData(string.Format(ConfigSuite.Internationalization.StringTable.GeneralValidation_Error, string.Format("{0} - {1}", tagEnumerator.Current.ErrorCode.Key, tagEnumerator.Current.ErrorCode.Value), this.Name, "StatusWrite"), this.FullNameDocument, this.GetEditorReference("StatusWrite")));
                            toReturn = false;
                        }

                    }
                    tagEnumerator.Dispose();
                }
                #endregion

                return toReturn;
            }

            #region Validación de compilacion
            ILogicalCompiler compiler = null;
            try
            {
                // GenerateDll is set to false below, so this pass only checks that the units
                // compile and does not write an assembly.
                compiler = new Kernel.Logic.LogicalFactory().CreateCompiler(true);
                compiler.Path = this.Folder;
                compiler.Name = this.Name;
                compiler.GenerateDll = false;
                // The enable logic is refreshed before it is added, in the same order that
                // BuildDll uses.
                this.UpdateEnableLogic();
                compiler.Units.Add(this.enableLogic);
                foreach (DBQuery q in queries.Values)
                {
                    // Passes false for the runtime flag, as BuildDll does when it is not running
                    // at runtime.
                    compiler.Units.Add(q.CompileEnableQuery(false));
                }
                if (!compiler.Compile(true))
                {
                    // Each compiler error is reported with its line number as the reference
                    // instead of an editor reference.
                    foreach (ICompilationError err in compiler.Errors)
                        errors.Add(new MessageData(string.Format(ConfigSuite.Internationalization.StringTable.GeneralValidation_Error, err.Error, this.Name, "Compiler"), this.FullNameDocument, err.Line.ToString()));
                    return false;
                }
            }
            finally
            {
                // The compiler is cleared and disposed here, whether the method returns false
                // early or an exception is thrown.
                if (compiler != null)
                {
                    compiler.Clear();
                    compiler.Dispose();
                }
            }

            #endregion
            // Reached only in the non-detailed mode after a successful compile, so toReturn is
            // still true here.
            return toReturn;
        }

        public override bool BuildDll(bool isRuntime = false)
        {
            // buildCompiler is a field, so the compiler stays alive after this method returns;
            // unlike the compiler in Validate, it is not disposed here.
            buildCompiler = logicalFactory.CreateCompiler(true);
            buildCompiler.GenerateDll = true;

            this.UpdateEnableLogic();
            buildCompiler.Units.Add(this.enableLogic);
            foreach (DBQuery q in queries.Values)
            {
                buildCompiler.Units.Add(q.CompileEnableQuery(isRuntime));
            }

            buildCompiler.Name = this.Name;
            buildCompiler.Path = this.Folder;

            // At runtime, compiling is skipped if Folder already holds the assembly. For Name
            // "Orders" that file is "ValroVo.CustomLogic.Orders.dll", and Load then uses it.
            // Outside runtime, the units are always compiled.
            if (!isRuntime || !System.IO.File.Exists(System.IO.Path.Combine(Folder, "ValroVo.CustomLogic." + Name) + ".dll"))
                buildCompiler.Compile(false);

            // The method returns the result of Load; the result of Compile is not checked.
            return buildCompiler.Load();
        }

        /// <summary>
        /// Update the status tag
        /// </summary>
        /// <param name="newStatus">New status value of the driver</param>
        /// <param name="type">Type of driver update</param>
        public void UpdateStatusTag(int newStatus, int type)
        {
            // The status is registered first so that driverStatus can be set. If driverStatus is
            // still null after that, the update is dropped without any error.
            this.RegisterDriverStatus();
            if (driverStatus != null)
                driverStatus.UpdateStatusTag(newStatus, type, this);
        }
    }
}
