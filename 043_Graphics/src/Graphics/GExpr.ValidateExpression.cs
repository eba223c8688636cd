/*
 * Validates an expression's source text at design time. It strips "@@" markers, checks tag syntax
 * through a rules object and, when the expression has a container and is not a string constant,
 * compiles it against the parent document's unit and any net-control sources. Failures are written
 * to Error. The Compiler property lazily creates a document compiler, which ValidateExpression
 * clears and discards after compiling. configureCompiler reuses the cached compiler but loads it
 * with only the container's document unit.
 */
using ConfigSuite;
using ConfigSuite.Internationalization;
using Editors;
using Editors.Controls.Validation;
using Graphics;
using Graphics.Objects;
using Graphics.Objects.ItemObjects;
using Graphics.Objects.Properties;
using Kernel.Helpers;
using Kernel.Logic;
using Kernel.Tag;
using System;
using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;

namespace Graphics
{
  public partial class GExpr : INotifyPropertyChanged, INotifyPropertyChanging, ICloneable, IComparable, IGraphicProperty, ICommonProperty, IDataErrorInfo, IDisposable, IEventHandler
  {
    public bool ValidateExpression(string expression)
    {
      // At runtime no check runs, and the result only reflects whatever Error already holds.
      if (!ConfigSuite.RuntimeConfiguration.Program.IsRuntime)
      {
        MatchCollection matches = TagManager.ValidSintaxWithATAT.Matches(expression);
        ILogicalExpr logicalExpr = null;
        try
        {
          // The markers are removed before validation, but matches keeps their original positions
          // in the unmodified text.
          if (matches.Count > 0)
            expression = expression.Replace("@@", "");
          this.ValidationPending = false;
          if (this.tagsValidationRules == null)
            this.tagsValidationRules = new TagsValidationRules();
          logicalExpr = this.createExpr();
          logicalExpr.SourceCode = expression;
          // A syntax failure sets Error only when _lexpr exists; otherwise Error is left as it
          // was.
          if (!this.tagsValidationRules.ValidateScript(expression, false, false, this.addressesITag))
          {
            if (this._lexpr != null)
              this.Error = StringTable.ExpressionSyntaxError;
          }
          else if (this.Container != null && !logicalExpr.IsStringConstant)
          {
            this.Compiler.GenerateDll = false;
            this.Compiler.CanLogErrors = false;
            GDocument parentDocument = null;
            // The parent document is looked up in this order: view element, graphic object, item
            // object with a non-null document, then selected items. If none match, the expression
            // compiles without document or net-control units.
            if (this.Container is GViewElement)
              parentDocument = ((GViewElement) this.Container).ParentDocument;
            else if (this.Container is AbstractGObject)
              parentDocument = ((AbstractGObject) this.Container).ParentDocument;
            else if (this._container is AbstractItemGraphicObject && ((AbstractItemGraphicObject) this._container).ParentDocument != null)
              parentDocument = ((AbstractItemGraphicObject) this._container).ParentDocument;
            else if (this._container is GViewSelectedItems)
              parentDocument = ((GViewSelectedItems) this._container).GetObjectsParentDocument();
            if (parentDocument != null)
            {
              this.Compiler.Units.Add(parentDocument.getDocumentUnit());
              logicalExpr.resetParsedCode();
              bool hasNetControls = false;
              // Net-control sources are cleared and then re-added item by item. The assembly is
              // loaded only if at least one item added a source.
              parentDocument.CleanSourceNetControl((LogicalCompilerScript) this.Compiler);
              foreach (IGraphicObject target in parentDocument.Items)
              {
                if (parentDocument.addSourceNetControl(target, (LogicalCompilerScript) this.Compiler))
                  hasNetControls = true;
              }
              if (hasNetControls)
                parentDocument.loadAssemblyNetControl(this.Compiler);
              if (this._container is IGraphicObject)
                this.Compiler.ScreenTagsDic = parentDocument.ScreenTags.Dic;
            }
            try
            {
              logicalExpr.AddressesITag = this.AddressesITag;
              this.Compiler.Units.Add(logicalExpr);
              if (this.Compiler.Compile(true))
              {
                foreach (Match match in matches)
                  expression = expression.Insert(match.Index, "@@");
              }
              else
                this.Error = StringTable.ExpressionSyntaxError;
            }
            catch (Exception ex)
            {
              this.Error = ex.Message;
            }
            // Discarding the compiler means the next Compiler access builds a fresh one, so the
            // units added during this validation do not carry over.
            if (this.s_oLogicalCompiler != null)
            {
              this.s_oLogicalCompiler.Clear();
              this.s_oLogicalCompiler = null;
            }
          }
        }
        catch (Exception ex)
        {
          this.Error = ex.Message;
        }
        finally
        {
          // The temporary expression is disposed whether validation succeeded, failed or threw.
          if (logicalExpr != null)
          {
            logicalExpr.Dispose();
            logicalExpr = null;
          }
          matches = null;
        }
      }
      // Returns true only when Error is null or empty, which includes any value Error held before
      // the call.
      return string.IsNullOrEmpty(this.Error);
    }

    protected ILogicalCompiler Compiler
    {
      get
      {
        // After disposal no new compiler is created, so callers may receive null.
        if (this.s_oLogicalCompiler == null && !this.isDisposed)
          this.s_oLogicalCompiler = GDocument.CreateDocumentCompiler();
        return this.s_oLogicalCompiler;
      }
      private set => this.s_oLogicalCompiler = value;
    }

    protected ILogicalCompiler configureCompiler()
    {
      ILogicalCompiler compiler = this.Compiler;
      AbstractGObject abstractGobject = this.Container as AbstractGObject;
      GViewElement viewElement = this.Container as GViewElement;
      // Units are cleared first, so a null return leaves the shared compiler empty. An
      // AbstractGObject container takes precedence over a GViewElement.
      compiler.Units.Clear();
      if (abstractGobject != null)
      {
        ILogicalUnit documentUnit = abstractGobject.DocumentUnit;
        if (documentUnit == null)
          return null;
        compiler.Units.Add(documentUnit);
        return compiler;
      }
      if (viewElement == null)
        return null;
      ILogicalUnit lunit = viewElement.GetDocumentUnit();
      if (lunit == null)
        return null;
      compiler.Units.Add(lunit);
      return compiler;
    }

    public bool DisabledLanguageAlwaysExpression
    {
      get => this.disabledExpressionFlag;
      set => this.disabledExpressionFlag = value;
    }
  }
}
