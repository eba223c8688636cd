/*
 * Holds a boolean graphics property whose value is either the literal TRUE or FALSE or a script
 * expression, and shows it to an editor both as a three-way combo index and as free text. Text
 * input goes through Validate, which accepts the literals directly and otherwise compiles the text
 * as a logical expression. Compile messages are kept in sbError and exposed through the
 * IDataErrorInfo indexer. Both the Text and IndexComboBox setters write Expression and raise
 * change notifications for both properties, so an editor bound to either one stays in step.
 */
using Editors.Controls.Validation;
using Kernel;
using Kernel.Helpers;
using Kernel.Logic;
using Kernel.Messages;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Text;

namespace Graphics.Objects.Properties
{
    /// <summary>
    ///  GBool property.
    /// </summary>
    [DataContract(Name = "GBool", Namespace = "Graphics.Objects.Properties")]
    public class GBool : GExpr, IDataErrorInfo
    {
        /// <summary>
        /// Last text typed into Text, stored even when it fails validation; the Text getter shows
        /// it while Expression holds a literal.
        /// </summary>
        private String initValue;
        /// <summary>
        /// True while the last typed text failed validation; it is cleared when a literal is picked
        /// or valid text is accepted.
        /// </summary>
        private bool modifiedText;
        /// <summary>
        /// Literal state captured after deserialization: true, false, or null when Expression held
        /// a script.
        /// </summary>
        private bool? initialValue;
        /// <summary>
        /// Compile and tag errors from the last non-literal, non-empty Validate call, with messages
        /// joined by "\n\r".
        /// </summary>
        private StringBuilder sbError;
        private bool disposed;

        #region Public Methods

        [Browsable(false)]
        [Editors.HideProperty]
        public int IndexComboBox
        {
            get
            {
                // The comparison is case-insensitive, so "True" maps to 0, "false" to 1, and any
                // other text such as "x > 1" maps to 2.
                if (Expression.ToUpper() == "TRUE")
                    return 0;
                else if (Expression.ToUpper() == "FALSE")
                    return 1;
                else
                    return 2;
            }
            set
            {
                if (IndexComboBox == value)
                    return;

                // -1 is ignored, so a combo with no selection cannot overwrite the expression.
                if (value == -1)
                    return;

                // Picking a literal discards a pending invalid text, so both bound fields are
                // refreshed to drop their error display.
                if (value < 2)
                {
                    modifiedText = false;
                    if (m_bHasError)
                    {
                        m_bHasError = false;
                        SetChanged("Text");
                        SetChanged("IndexComboBox");
                    }
                }

                // Index 2 leaves Expression unchanged and only raises the notification.
                if (value == 0)
                    Expression = "TRUE";
                else if (value == 1)
                    Expression = "FALSE";
                SetChanged("IndexComboBox");
            }
        }

        [Editors.HideProperty]
        public String Text
        {
            get
            {
                if (Expression.ToUpper() == "TRUE" || Expression.ToUpper() == "FALSE")
                    return initValue;
                return Expression;
            }
            set
            {
                // initValue is stored before validation, so repeating the same invalid text does
                // nothing here and keeps the error state.
                if (initValue == value)
                    return;

                initValue = value;
                // The flag is reset first because Validate returns the current flag for empty
                // text, which makes an empty string pass.
                m_bHasError = false;

                List<MessageData> errors = new List<MessageData>();
                if (!Validate(value, ref errors))
                {
                    modifiedText = true;
                    m_bHasError = true;
                    // Index 2 never changes Expression, so the last valid value is kept while the
                    // field shows the error.
                    IndexComboBox = 2;
                    SetChanged("Text");
                    SetChanged("IndexComboBox");
                    return;
                }

                if (Expression == value)
                    return;

                bool changed = false;
                modifiedText = false;

                // Clearing the text while a script is active switches back to TRUE; clearing it
                // while a literal is active changes nothing.
                if (string.IsNullOrEmpty(value))
                {
                    if (IndexComboBox == 2)
                    {
                        IndexComboBox = 0;
                        changed = true;
                    }
                }
                else
                {
                    Expression = value;
                    changed = true;
                }

                if (changed)
                {
                    SetChanged("Text");
                    SetChanged("IndexComboBox");
                }
            }
        }

        [Browsable(false)]
        public bool? InitialValue
        {
            get
            {
                return initialValue;
            }
        }

        /// <summary>
        /// Sets Expression directly without running the Text validation, and refreshes only the
        /// combo binding.
        /// </summary>
        public void ForceExpression(string expr)
        {
            Expression = expr;
            SetChanged("IndexComboBox");
        }

        /// <summary>
        /// Returns true only for non-empty text that passes the base check and is not a TRUE or
        /// FALSE literal, in any letter case.
        /// </summary>
        public override bool checkParameters(string code)
        {
            if (string.IsNullOrEmpty(code))
                return false;
            else if (!base.checkParameters(code))
                return false;
            else if(code.ToUpper().Equals("TRUE"))
                return false;
            else if (code.ToUpper().Equals("FALSE"))
                return false;
            else
                return true;

        }

        #endregion

        #region ICloneable members

        public override Object Clone()
        {
            // CanValidate is off while Expression is copied and is then set to true, whatever its
            // value was before.
            var item = base.Clone() as GBool;
            item.CanValidate = false;
            item.Expression = this.Expression;
            item.CanValidate = true;
            return item;
        }

        #endregion

        #region IComparable members

        /// <summary>
        /// Returns only 0 for equal or 1 for different, so it tests equality rather than giving an
        /// order. A script is compared by exact, case-sensitive text, while literals are compared
        /// by index, so "TRUE" and "true" compare equal.
        /// </summary>
        public override int CompareTo(Object obj)
        {
            GBool ge = obj as GBool;
            if (ge == null)
                return 1;

            if (IndexComboBox == 2)
            {
                if (Expression != ge.Expression)
                    return 1;
            }
            else if (IndexComboBox != ge.IndexComboBox)
                return 1;

            return 0;
        }

        #endregion

        #region IEditProperty members

        public override void SetValue(object newValue, string propertyName)
        {
            // A value that is not a GBool is ignored.
            GBool gNew = newValue as GBool;
            if (gNew == null)
                return;

            base.SetValue(gNew, propertyName);

            SetChanged("Text");
            SetChanged("IndexComboBox");
        }

        [Browsable(false)]
        public override bool IsCommonPropertyEqual
        {
            get
            {
                return base.IsCommonPropertyEqual;
            }
            set
            {
                base.IsCommonPropertyEqual = value;
            }
        }

        #endregion

        #region IDataErrorInfo Members

        public override bool Validate(string text, ref List<MessageData> errors, string propertyName = "", string objectName = "", string fileName = "", string filePath = "")
        {
            // Empty text keeps whatever error state is already set.
            if (string.IsNullOrEmpty(text))
                return !m_bHasError;

            // At runtime no compile is attempted and every non-empty text is accepted.
            if (ConfigSuite.RuntimeConfiguration.Program.IsRuntime)
                return true;

            if (text.ToUpper().CompareTo("FALSE") == 0 || text.ToUpper().CompareTo("TRUE") == 0)
            {
                m_bHasError = false;
                return !m_bHasError;
            }

            sbError = new StringBuilder();

            // The result of the base check is not used; only compile and tag errors decide the
            // outcome.
            base.Validate(text, ref errors);

            TagsValidationRules validationRules = new TagsValidationRules();
            // Text that fails the tag script rules is not compiled and reports the generic tag
            // error instead.
            if (validationRules.ValidateScript(text, false, false, true))
            {
                LogicalFactory fact = new LogicalFactory();
                ILogicalCompiler compiler = fact.CreateCompilerScript(false);
                ILogicalExpr logExpr = fact.CreateExpr();

                logExpr.SourceCode = text;
                logExpr.IsStringConstant = false;

                // Expressions using screen tag syntax need the container's document unit and the
                // Graphics assembly to compile.
                if (RegularExpressions.ValidScreenTagSintax.IsMatch(text))
                {
                    // Without a real owning object there is no document unit to compile against,
                    // so the text is accepted unchecked.
                    if (Container == null || Container is GViewSelectedItems)
                    {
                        m_bHasError = false;
                        return !m_bHasError;
                    }

                    // The import list is checked before it is locked, and the add happens inside
                    // the lock.
                    if (!compiler.ImportList.Contains(Paths.AppendInstallPath("Graphics.dll")))
                    {
                        lock (compiler.ImportList)
                        {
                            compiler.ImportList.Add(Paths.AppendInstallPath("Graphics.dll"));
                        }
                    }

                    string[] strheaders = new string[1];
                    strheaders[0] = "Graphics";

                    string[] interf = new string[1];
                    interf[0] = "IDocumentLogic";

                    compiler.AdditionalHeaders = strheaders;
                    compiler.Interfaces = interf;

                    compiler.Units.Add(((AbstractGObject)Container).DocumentUnit);
                }

                compiler.Units.Add(logExpr);

                // The compile only checks the expression for errors; no assembly is generated.
                compiler.GenerateDll = false;

                compiler.Compile(true);

                foreach (ICompilationError error in compiler.Errors)
                {
                    if (sbError.Length > 0)
                    {
                        sbError.Append("\n\r");
                    }

                    sbError.Append(error.Error);
                }

                logExpr.Dispose();
                logExpr = null;
                compiler.Dispose();
                compiler = null;
                fact.Dispose();
                fact = null;
            }
            else
                sbError.Append(ConfigSuite.Internationalization.StringTable.ErrorTag);

            if (sbError.Length != 0)
            {
                // Joins all collected messages into one entry, formatted with the object and
                // property names the caller passed.
                errors.Add(new MessageData(string.Format(ConfigSuite.Internationalization.StringTable.GeneralValidation_Error, sbError, objectName, propertyName), fileName));
                m_bHasError = true;
                return !m_bHasError;
            }

            m_bHasError = false;
            return !m_bHasError;
        }

        [Editors.HideProperty]
        [Browsable(false)]
        public string Error
        {
            get
            {
                return sbError.ToString();
            }
        }

        /// <summary>
        /// IndexComboBox reports an error while the flag is set, or when the expression still
        /// equals the typed text that was marked as modified. Text reports one while either flag is
        /// set. Any other column returns null.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                String error = null;
                switch (columnName)
                {
                    case "IndexComboBox":
                        if (m_bHasError)
                        {
                            error = sbError?.ToString();
                        }
                        else if (Expression == initValue)
                        {
                            if (modifiedText)
                            {
                                error = sbError?.ToString();
                            }
                        }

                        break;
                    case "Text":
                        if (m_bHasError || modifiedText)
                        {
                            error = sbError?.ToString();
                        }

                        break;
                }

                return error;
            }
        }

        #endregion

        #region Serialization

        [OnDeserialized]
        protected void Deserialized(StreamingContext context)
        {
            // A value of 2 means Expression held a script, so initialValue becomes null.
            int i = IndexComboBox;

            if (i == 0)
                this.initialValue = true;
            else if(i == 1)
                this.initialValue = false;
            else
                this.initialValue = null; //expression
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            // The disposed flag makes repeated calls do nothing, so base.Dispose runs only once.
            if (!disposed)
            {
                if (disposing)
                {
                    initValue = null;
                    sbError = null;
                }

                base.Dispose(disposing);
                disposed = true;
            }
        }

        public GBool()
        {
            // Starting with empty text and an empty builder lets the Text getter, Error and the
            // indexer return values before any validation has run.
            this.initValue = "";
            this.sbError = new StringBuilder();
        }
    }
}
