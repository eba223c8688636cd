/*
 * Decides whether a text is an expression and builds the logical expression object behind this
 * GExpr. IsExpression caches its verdict in m_bIsExpression. At runtime or while loading it
 * returns that cached value unless migrating, cloning or generating HTML. Otherwise it tries a
 * vector tag parse first and falls back to a screen tag parse. createExpr names the new expression
 * after its container, wires the runtime and screen tag callbacks, and keeps one Id shared between
 * this object and the expression.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using WPFHelpers;
using Editors;
using Kernel;
using Kernel.Helpers;
using Kernel.Logic;
using Kernel.Tag;
using ConfigSuite;
using Graphics.Objects;
using Graphics.Objects.Properties;
using Graphics.Objects.ItemObjects;

namespace Graphics
{
    public partial class GExpr : ICommonProperty, IDataErrorInfo, IGraphicProperty, System.IDisposable
    {
        public virtual Boolean IsExpression(string text)
        {
            if (string.IsNullOrEmpty(text))
                return false;
            // With language support active and not disabled, any non-empty text counts as an
            // expression without parsing.
            if (!DisabledLanguageAlwaysExpression && HasLanguage && LanguageHelper.IsLanguageEnabled)
            {
                m_bIsExpression = true;
                return m_bIsExpression;
            }
            if (ConfigSuite.RuntimeConfiguration.Program.IsRuntime || _isLoading)
            {
                // Skips re-parsing at runtime or during load and returns the verdict stored by an
                // earlier call.
                if (!GEditor.IsMigrating && !m_bIsClonning && !GEditor.IsGeneratingHTML)
                    return m_bIsExpression;
            }
            // Text matching the numeric pattern is treated as a constant rather than an
            // expression.
            if (AcceptNumericConstants && Kernel.Helpers.RegularExpressions.NumericSintax.IsMatch(text))
            {
                m_bIsExpression = false;
                return m_bIsExpression;
            }

            Dictionary<string, string> dicTags = null;
            VectorTagEnumerator Tags;

            // dicTags stays null when the container is neither object type or has no parent
            // document.
            if (_container is AbstractGObject && ((AbstractGObject)_container).ParentDocument != null)
                dicTags = ((AbstractGObject)Container).ParentDocument.ScreenTags.Dic;
            else if (_container is AbstractItemGraphicObject && ((AbstractItemGraphicObject)_container).ParentDocument != null)
                dicTags = ((AbstractItemGraphicObject)Container).ParentDocument.ScreenTags.Dic;

            Tags = new VectorTagEnumerator(text, dicTags);
            Tags.AllowTagInIndex = true;

            string sTagDef = "";
            GDocument doc = null;
            if (_container is AbstractGObject)
                doc = ((AbstractGObject)_container).ParentDocument;
            else if (_container is AbstractItemGraphicObject)
                doc = ((AbstractItemGraphicObject)_container).ParentDocument;
            else if (_container is GViewElement)
                doc = ((GViewElement)_container).ParentDocument;

            //Some processing to check if the text is only an "item tag"
            if (doc != null)
            {
                // Reduces the text to its leading object name, e.g. "#Obj.Prop" becomes "Obj". If
                // the screen tags know that name, its definition is passed to the screen tag
                // parse.
                var sObj = text;
                if (sObj.StartsWith("#"))
                    sObj = sObj.Remove(0, 1);
                if (sObj.Contains('.'))
                    sObj = sObj.Substring(0, sObj.IndexOf('.'));
                if (doc.ScreenTags.Dic.ContainsKey(sObj))
                    sTagDef = doc.ScreenTags.Dic[sObj];
            }

            var sTemp = text;
            // Trailing semicolons are stripped only for the screen tag parse, e.g. "A;;" becomes
            // "A". The vector tag enumerator still gets the raw text.
            while (sTemp.EndsWith(";"))
                sTemp = sTemp.Remove(sTemp.Length - 1, 1);

            // A vector tag found without error keeps the result true. A tag with an error, or no
            // tag at all, falls back to whether a screen tag is found.
            m_bIsExpression = Tags.MoveNext();
            ScreenTagEnumerator screenTags = new ScreenTagEnumerator(sTemp, sTagDef, false);
            if (m_bIsExpression)
            {
                var Error = Tags.Current.ErrorCode;
                if (Error.Key != EnumTagStringErrors.NoError)
                    m_bIsExpression = screenTags.MoveNext();
            }
            else
            {
                m_bIsExpression = screenTags.MoveNext();
            }
            // The screen tag enumerator is created and disposed even when the vector tag parse
            // alone decides the result.
            screenTags.Dispose();
            return m_bIsExpression;
        }
        
        [Browsable(false)]
        public bool HasError { get { return m_bHasError; } }
        [Browsable(false)]
        public bool Validated { get { return m_bValidated; } }
        /// <summary>
        /// The base version returns false for every expression; subclasses may override it.
        /// </summary>
        public virtual bool checkParameters(string expression)
        {
            return false;
        }

        /// <summary>
        /// The logical expression behind this expression, named after its object (an item
        /// expression makes an item one).
        /// </summary>
        protected virtual ILogicalExpr CreateLogicalExpr(string objectName)
        {
            return _fact.CreateGExpr(objectName);
        }

        protected virtual ILogicalExpr createExpr()
        {
            String sExpr;

            // The expression name is empty when there is no container or the container is neither
            // object type.
            if (_container != null)
            {
                if (_container is AbstractGObject)
                {
                    sExpr = ((AbstractGObject)_container).Name.Text;
                }
                else if (_container is IGraphicObject)
                {
                    sExpr = ((IGraphicObject)_container).Name.Text;
                }
                else
                {
                    sExpr = "";
                }
            }
            else
                sExpr = "";

            ILogicalExpr expr = CreateLogicalExpr(sExpr);

            expr.HasLanguage = this.HasLanguage;

            if (ConfigSuite.RuntimeConfiguration.Program.IsRuntime)
            {
                expr.RegisterOnPropertyChanged(new PropertyChangedEventHandler(ProcessPropertyChanged));
            }

            // An Id this object already holds is pushed into the new expression; otherwise the
            // expression's own Id is adopted, so later rebuilds reuse it.
            if (_id != null)
            {
                expr.Id = this._id;
            }
            else
            {
                _id = expr.Id;
            }

            // Only GLogicalUnit expressions receive the MatchesScreenTag and
            // GetScreenTagEnumerators callbacks.
            GLogicalUnit glut = expr as GLogicalUnit;

            if (glut != null)
            {
                glut.RegisterIsScreenTagExprCall(new LogicalUnit.IsScreenTagExprCallHandler(MatchesScreenTag));
                glut.RegisterScreenTagExprCall(new LogicalUnit.ScreenTagExprCallHandler(GetScreenTagEnumerators));
            }

            if (expr != null)
            {
                m_sFunctionName = (expr as ILogicalUnit).FunctionName;
            }

            return expr;
        }

        public bool AssignValueToFirstTag
        {
            get { return _assignValueToFirstTag; }
            set
            {
                _assignValueToFirstTag = value;
                // Before a logical expression exists, only the field is set.
                if (_lexpr != null)
                    _lexpr.AssignValueToFirstTag = value;
            }
        }
    }
}
