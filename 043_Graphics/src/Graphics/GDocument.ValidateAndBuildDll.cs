/*
 * Validates a graphic screen document and compiles its script logic into a DLL. Validate combines
 * the base result with each graphic object's own check, the window title, size and location
 * checks, and any error text held by the screen tags. BuildDll sets up the logical compiler on
 * first use, then compiles. Units that fail to compile are temporarily swapped for a logging
 * statement so the rest can still build, and their source is put back afterwards.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Kernel.Logic;
using Graphics.Objects;
using ConfigSuite.Security;
using Editors;
using Graphics.Objects.ScriptObjects;
using Graphics.Objects.ChartObjects;
using System.IO;
using System.IO.Compression;
using System.Xml.Serialization;
using Kernel.Tag;
using ScreenTagItem = Graphics.Objects.Properties.ScreenTagItem;
using Graphics.Objects.Properties;
using Kernel.Security;
using ConfigSuite.Internationalization;
using Memento;
using System.Runtime.CompilerServices;
using System.CodeDom;
using Window = System.Windows.Window;
using System.Collections.Concurrent;
using System.Drawing;

namespace Graphics
{
    public partial class GDocument : AbstractDocument, IGDocumentWrapper, IGraphicSecurity, IEventHandler
    {
        #region Methods

        public override bool Validate(ref List<Kernel.Messages.MessageData> errors, bool detailedValition)
        {
            bool Res = base.Validate(ref errors, detailedValition);

            foreach (var go in graphicObjects)
            {
                // Each object's container is cleared and reloaded, and change notification set,
                // before its own validation runs.
                go.CleanContainer();
                go.LoadContainer();
                go.SetNotificationChange();

                if (go is GTrend)
                {
                    (go as GTrend).TrendDefinitions.ScreenTagDic = ScreenTags; //il faut prendre la dictionary de tags de l'ecran courant
                }

                // The non-short-circuit & still validates every object, collecting its errors,
                // after an earlier one has failed.
                Res = Res & go.Validate(ref errors, FullNameDocument, Path);
            }

            //Validate XPObject
            Res = Res & Title.Validate("", ref errors, "Window Title", "Document", FullNameDocument, "");
            Res = Res & WindowSize.Validate("", ref errors, "Window Size", "Document", FullNameDocument, "");
            Res = Res & WindowLocation.Validate("", ref errors, "Window Location", "Document", FullNameDocument, "");

            //Validation des tags

            foreach (ScreenTagItem TAG in ScreenTags.Items)
            {
                // Tags whose Error is null or empty are skipped. Any other tag makes the result
                // false and adds one message naming the document and "ScreenTags".
                if (string.IsNullOrEmpty(TAG.Error))
                    continue;
                Res = false;
                errors.Add(new Kernel.Messages.MessageData(string.Format(StringTable.GeneralValidation_Error, TAG.Error, FullNameDocument, "ScreenTags"), Path));
            }

            return Res;
        }

        public override bool BuildDll(bool isRuntime = false)
        {
            // Only the first call builds the compiler and fills its objects and property lists;
            // later calls reuse it and go straight to compiling.
            if (logicalCompiler == null)
            {
                BuildLogic();

                logicalCompiler.Objects = ObjectsName();
                List<string> AttributePropTypeToAdd = new List<string>();

                if (m_dTypeMembers != null )
                {
                    #region Ajout des attributs du DataContext

                    // AttributePropTypeToAdd is one list shared across all types, so names pile up
                    // without duplicates. Each newly added type gets that same list: type A with
                    // {x} and type B with {y} both end up mapped to {x, y}.
                    foreach (KeyValuePair<Type, List<string>> AttributeOU in m_dTypeMembers)
                    {
                        foreach (string attributeName in AttributeOU.Value)
                        {
                            if (!AttributePropTypeToAdd.Contains(attributeName))
                                AttributePropTypeToAdd.Add(attributeName);
                        }

                        if (!logicalCompiler.PropAndMethods.ContainsKey(AttributeOU.Key))
                            logicalCompiler.PropAndMethods.Add(AttributeOU.Key, AttributePropTypeToAdd);
                    }

                    #endregion Ajout des attributs du DataContext
                }
            }

            logicalCompiler.GenerateDll = true;

            ILogicalUnit FindItem;

            if (!logicalCompiler.Compile(true))
            {
                #region Capture des erreurs de la compilation
                Dictionary<ILogicalUnit, string> SourceCodeToRegister = new Dictionary<ILogicalUnit, string>();
                foreach (ICompilationError error in logicalCompiler.Errors)
                {
                    if (error.Unit == null)
                        continue;

                     // Errors are matched back to units by function name and parent object; an error with
                     // no unit or no matching unit is skipped and its unit keeps its source.
                     FindItem = logicalCompiler.Units.FirstOrDefault(x => x.FunctionName == error.Unit.FunctionName && (x as GLogicalUnit)?.ParentObjectName == (error.Unit as GLogicalUnit)?.ParentObjectName);

                    if (FindItem == null)
                        continue;

                    // Only the first saved source is kept, so a unit with several errors is
                    // restored to its real code, not a replacement.
                    if (!SourceCodeToRegister.ContainsKey(FindItem))
                        SourceCodeToRegister.Add(FindItem, FindItem.SourceCode);

                    // The failing unit's body becomes a warning log call; backslashes and quotes
                    // are escaped so the message stays a valid string literal.
                    FindItem.SourceCode = "Kernel.Helpers.RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Warning, Kernel.Messages.RuntimeSource.Graphics, \""
                         + string.Format(StringTable.Log_CompilationError_Graphics, error.Unit.FunctionName, Name).Replace("\\", "\\\\").Replace("\"", "\\\"")
                         + "\");";
                }

                // The retry's result is not checked; the original sources are restored either way.
                logicalCompiler.Compile(true);

                foreach (KeyValuePair<ILogicalUnit, string> errorCode in SourceCodeToRegister)
                    errorCode.Key.SourceCode = errorCode.Value;
                #endregion Capture des erreurs de la compilation
            }

            // True is returned whether or not compilation succeeded.
            return true;
        }

        #endregion Methods
    }
}
