/*
 * Builds the document's logical compiler by gathering logical units from the document itself,
 * screen-tag change scripts, the title expression, the screen tags and every graphic object, then
 * wiring those units for parsing and class loading. BuildLogic creates the compiler and fills its
 * unit list, while InitLogicObject adds one object's units and reports whether net-control source
 * was added. The unit list is cleared first, so each build starts empty.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Editors;
using Graphics.Dialogs.Controls;
using Graphics.Objects.ScriptObjects;
using ConfigSuite.Security;
using ConfigSuite.ProjectSettings;
using Kernel.Helpers;
using Graphics.Objects;
using Graphics.Objects.ChartObjects;
using Graphics.Objects.Properties;
using Kernel.Logic;
using Kernel.Messages;
using Kernel.Tag;
using ScreenTagItem = Graphics.Objects.Properties.ScreenTagItem;

#nullable enable

namespace Graphics;

/// <summary>
/// The implementation class of the graphical object <see cref="GDocument" />.
/// </summary>
public partial class GDocument : AbstractDocument, IGDocumentWrapper, IGraphicSecurity, IEventHandler
{
    #region [ methods ]

    /// <summary>
    /// Initialize the logical compiler.
    /// </summary>
    private void BuildLogic()
    {
        this.logicalCompiler = CreateDocumentCompiler();
        this.logicalCompiler.ScreenTagsDic = this.ScreenTags.Dic;
        var netControlsFound = false;
        this.logicalCompiler.Units.Clear();

        try
        {
            this.logicalCompiler.Units.Add(this.getDocumentUnit());

            if (this.screenTags != null)
            {
                foreach (ScreenTagItem screenTagItem in this.screenTags.Items)
                {
                    if (screenTagItem.OnChangeScript != null)
                    {
                        if (screenTagItem.OnChangeScript.LogicalUnit != null)
                        {
                            this.logicalCompiler.Units.Add(screenTagItem.OnChangeScript.LogicalUnit);
                        }
                    }
                }
            }

            if (this.Title.LogicalExpr != null)
            {
                this.logicalCompiler.Units.Add(this.Title.LogicalExpr);
            }
        }
        catch (System.ApplicationException e)
        {
            Logger.Log(
                ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error,
                new MessageData(e, FullNameDocument, GetEditorReference()));
        }

        // Any GUserObject in the document triggers CleanSourceNetControl before objects are
        // initialized; the cast expects the compiler from CreateDocumentCompiler to be a
        // LogicalCompilerScript.
        if (this.graphicObjects.FindIndex(x => x is GUserObject) > -1)
        {
            this.CleanSourceNetControl((LogicalCompilerScript)this.logicalCompiler);
        }

        this.screenTags?.GetLogics(this.logicalCompiler.Units);

        // The flag turns true if any object reports net-control source, so the assembly is loaded
        // once after the loop rather than per object.
        foreach (IGraphicObject obj in this.graphicObjects)
        {
            if (this.InitLogicObject(obj))
            {
                netControlsFound = true;
            }
        }

        if (netControlsFound)
        {
            this.loadAssemblyNetControl(this.logicalCompiler);
        }

        // Service names are fetched before ReplaceServiceCalls is registered as each unit's
        // per-line parse handler.
        this.serviceNames = Paths.GetServiceNames();

        foreach (ILogicalUnit unit in this.logicalCompiler.Units)
        {
            unit.RegisterOnParseLineEvent(this.ReplaceServiceCalls);

            // When the base document is not subscribed, each unit's parsed code is reset.
            if (!base.IsSubscribed)
            {
                unit.resetParsedCode();
            }
        }

        this.logicalCompiler.Name = this.Name;
        this.logicalCompiler.Path = this.Folder;
        this.logicalCompiler.RegisterOnClassLoadEvent(this.AttachDocLogic);
    }

    /// <summary>
    /// Initialize the logical object.
    /// </summary>
    /// <param name="obj">The graphical object.</param>
    /// <returns>
    /// <see langword="true"/> if logical object was initialized, otherwise <see langword="false"/>.
    /// </returns>
    public bool InitLogicObject(IGraphicObject obj)
    {
        var isInitialized = false;
        // Function names are reset before the object's units are appended to the compiler's list.
        obj.ResetFunctionNames();
        obj.GetLogics(this.logicalCompiler.Units);

        if (this.addSourceNetControl(obj, (LogicalCompilerScript)this.logicalCompiler))
        {
            isInitialized = true;
        }

        // The result is true if the object or any GNetControl child adds source; a user object
        // with no source of its own but one such child still returns true.
        if (obj is GUserObject userObject)
        {
            foreach (var item in userObject.Children)
            {
                if (item is GNetControl)
                {
                    item.getScriptWrapper();

                    if (this.addSourceNetControl(item, (LogicalCompilerScript)this.logicalCompiler))
                    {
                        isInitialized = true;
                    }
                }
            }
        }

        return isInitialized;
    }

    #endregion
}
