/*
 * Decides whether a new expression value may be accepted for a graphic object's property,
 * returning false with an error text in the ref string when it may not. The value is first
 * syntax-checked as a tag script. If the expression is bound to a selection property of a combo
 * box, item combo box, alarm or multi-tag viewer, constants are then limited by the expression's
 * constant flags, and two selection fields of one combo may not hold the same text. Screen tags
 * are validated last. Errors are logged only outside application-wide validation, and any
 * exception is turned into a false result.
 */
using System;
using System.Linq;

using Editors;
using Editors.Controls.Validation;
using ConfigSuite.Internationalization;
using Kernel.Helpers;
using Kernel.Messages;
using Kernel.Logic;
using Graphics.Objects.ItemObjects;
using MessageSeverity = ConfigSuite.ProjectSettings.LogLevel.MessageSeverity;

namespace Graphics.Objects
{
    public abstract partial class AbstractGObject : AbstractPropertyContainer, IGraphicObject, ISelectable, ICloneable
    {
        /// <summary>
        /// Returns true only after every check passes, and then leaves m_sError empty; each failing
        /// branch sets m_sError before returning false.
        /// </summary>
        public bool AcceptExpression(GExpr expression, string propertyName, string newValue, ref string m_sError, bool showMessageBox = true)
        {

            // During application-wide validation the expression already stored is checked;
            // otherwise the value being entered is checked.
            string sExpression = "";
            if (LogicalCompiler.ValidatingApplication)
                sExpression = expression.Expression;
            else
                sExpression = newValue;

            // The container's name gives the log location, and stays empty when the container is
            // neither an AbstractGObject nor an IGraphicObject.
            string sGraphicName = "";
            if (expression.Container is AbstractGObject)
                sGraphicName = ((AbstractGObject)expression.Container).Name.Text;
            else if (expression.Container is IGraphicObject)
                sGraphicName = ((IGraphicObject)expression.Container).Name.Text;

            // One location is built here and reused by every log entry below.
            GraphicEditorReference location = new GraphicEditorReference(sGraphicName, 1, null);

            try
            {
                // A failed script syntax check stops here with the generic script error, before
                // any selection or screen-tag checks run.
                if (!TagsValidationRules.ValScript(sExpression, true, showMessageBox, expression.AddressesITag))
                {
                    m_sError = StringTable.TagScriptError;
                    if (!LogicalCompiler.ValidatingApplication)
                        Logger.Log(MessageSeverity.Error, new MessageData(string.Format(StringTable.TagException_Exception, newValue),
                            ParentDocument != null ? ParentDocument.Name : "", null, ParentDocument != null ? ParentDocument.Path : null, location));
                    return false;
                }

                // True when the expression is one of its container's selection properties: a combo
                // box's SelectedIndex or SelectedText, an alarm's SelectedGridIndex, an item combo
                // box's SelectedIndex or SelectedItem, or a viewer's SelectedIndex. Later tests
                // are skipped once one matches.
                bool bSelectionExpression = false;
                if (expression.Container is GComboBox)
                    bSelectionExpression = expression == ((GComboBox)expression.Container).SelectedIndex || expression == ((GComboBox)expression.Container).SelectedText;
                if (!bSelectionExpression && expression.Container is GAlarm)
                    bSelectionExpression = expression == ((GAlarm)expression.Container).SelectedGridIndex;
                if (!bSelectionExpression && expression.Container is Graphics.Objects.ItemObjects.GItemComboBox)
                    bSelectionExpression = expression == ((Graphics.Objects.ItemObjects.GItemComboBox)expression.Container).SelectedIndex
                        || expression == ((Graphics.Objects.ItemObjects.GItemComboBox)expression.Container).SelectedItem;
                if (!bSelectionExpression && expression.Container is MultiTagViewer)
                    bSelectionExpression = expression == ((MultiTagViewer)expression.Container).SelectedIndex;

                if (bSelectionExpression)
                {
                    bool bCheckConcurrency = true;
                    // Text with no '@' or '#' and a non-empty new value is treated as a constant;
                    // note that the marker test uses sExpression while the emptiness and parse
                    // tests use newValue.
                    if (!sExpression.Contains('@') && !sExpression.Contains('#') && !string.IsNullOrEmpty(newValue))
                    {
                        // On an item combo box, a value accepted by checkParameters keeps the
                        // concurrency check; every other constant skips it and must meet the
                        // constant rules instead.
                        if (!(expression.Container is Graphics.Objects.ItemObjects.GItemComboBox) || !expression.checkParameters(newValue))
                        {
                            bCheckConcurrency = false;
                            // String constants pass as they are; otherwise numeric constants must
                            // be allowed and the value must parse as an int.
                            if (!expression.AcceptStringConstants)
                            {
                                if (!expression.AcceptNumericConstants)
                                    return false;
                                int iValue;
                                if (!int.TryParse(newValue, out iValue))
                                {
                                    // Picks the message by character content: "12a" holds a
                                    // non-numeric character and gets the integer error, while
                                    // "99999999999" is all digits but overflows int, so it gets
                                    // the size error.
                                    if (newValue.Where(IsNumericCharacter).Count() != newValue.Count())
                                        m_sError = StringTable.TagScriptIntegerError;
                                    else
                                        m_sError = StringTable.ExpressionIntegerSizeInvalid;
                                    if (!LogicalCompiler.ValidatingApplication)
                                        Logger.Log(MessageSeverity.Error, new MessageData(m_sError, ParentDocument != null ? ParentDocument.Name : "", location));
                                    return false;
                                }
                            }
                        }
                    }

                    // Rejects a value that exactly matches the expression already stored in the
                    // sibling selection field of the same combo.
                    if (bCheckConcurrency)
                    {
                        // For a plain combo box the check runs only when the text contains '@' or
                        // '#'.
                        if (expression.Container is GComboBox && (sExpression.Contains('@') || sExpression.Contains('#')))
                        {
                            GComboBox comboBox = (GComboBox)expression.Container;
                            if (expression == comboBox.SelectedIndex)
                            {
                                // Exact string comparison with the sibling SelectedText; an empty
                                // value on either side skips it. Setting SelectedIndex to "@T1"
                                // while SelectedText holds "@T1" fails.
                                if (!string.IsNullOrEmpty(newValue) && !string.IsNullOrEmpty(comboBox.SelectedText.Expression)
                                    && newValue == comboBox.SelectedText.Expression)
                                {
                                    m_sError = StringTable.AbstractGObject_ConcurrencyFields;
                                    if (!LogicalCompiler.ValidatingApplication)
                                        Logger.Log(MessageSeverity.Error, new MessageData(m_sError, ParentDocument != null ? ParentDocument.Name : "", location));
                                    return false;
                                }
                            }
                            else if (expression == comboBox.SelectedText)
                            {
                                if (!string.IsNullOrEmpty(newValue) && !string.IsNullOrEmpty(comboBox.SelectedIndex.Expression)
                                    && newValue == comboBox.SelectedIndex.Expression)
                                {
                                    m_sError = StringTable.AbstractGObject_ConcurrencyFields;
                                    if (!LogicalCompiler.ValidatingApplication)
                                        Logger.Log(MessageSeverity.Error, new MessageData(m_sError, ParentDocument != null ? ParentDocument.Name : "", location));
                                    return false;
                                }
                            }
                        }
                        else if (expression.Container is Graphics.Objects.ItemObjects.GItemComboBox)
                        {
                            Graphics.Objects.ItemObjects.GItemComboBox itemComboBox = (Graphics.Objects.ItemObjects.GItemComboBox)expression.Container;
                            // For an item combo box the check also runs when checkParameters
                            // accepts the expression, not only when it holds '@' or '#'.
                            if ((expression == itemComboBox.SelectedIndex || expression == itemComboBox.SelectedItem)
                                && (sExpression.Contains('@') || sExpression.Contains('#') || expression.checkParameters(sExpression)))
                            {
                                if (expression == itemComboBox.SelectedIndex)
                                {
                                    // Same rule as the plain combo box, with SelectedItem as the
                                    // sibling of SelectedIndex.
                                    if (!string.IsNullOrEmpty(newValue) && !string.IsNullOrEmpty(itemComboBox.SelectedItem.Expression)
                                        && newValue == itemComboBox.SelectedItem.Expression)
                                    {
                                        m_sError = StringTable.AbstractGObject_ConcurrencyFields;
                                        if (!LogicalCompiler.ValidatingApplication)
                                            Logger.Log(MessageSeverity.Error, new MessageData(m_sError, ParentDocument != null ? ParentDocument.Name : "", location));
                                        return false;
                                    }
                                }
                                else if (expression == itemComboBox.SelectedItem)
                                {
                                    // Mirror case: a new SelectedItem value may not equal the
                                    // stored SelectedIndex expression.
                                    if (!string.IsNullOrEmpty(newValue) && !string.IsNullOrEmpty(itemComboBox.SelectedIndex.Expression)
                                        && newValue == itemComboBox.SelectedIndex.Expression)
                                    {
                                        m_sError = StringTable.AbstractGObject_ConcurrencyFields;
                                        if (!LogicalCompiler.ValidatingApplication)
                                            Logger.Log(MessageSeverity.Error, new MessageData(m_sError, ParentDocument != null ? ParentDocument.Name : "", location));
                                        return false;
                                    }
                                }
                            }
                        }
                    }
                }

                // ValidateScreenTags returns error text, and an empty result means the check
                // passed.
                m_sError = ValidateScreenTags(sExpression);
                if (!string.IsNullOrEmpty(m_sError))
                {
                    if (!LogicalCompiler.ValidatingApplication)
                        Logger.Log(MessageSeverity.Error, new MessageData(m_sError, ParentDocument != null ? ParentDocument.Name : "", location));
                    return false;
                }
                // Clears any text left in the caller's error string so that a true result always
                // comes with an empty error.
                m_sError = "";
                return true;
            }
            catch (Exception ex)
            {
                // Any exception becomes the error message and leads to the false return after the
                // catch.
                m_sError = ex.Message;
                if (!LogicalCompiler.ValidatingApplication)
                    Logger.Log(MessageSeverity.Error, new MessageData(m_sError, ParentDocument != null ? ParentDocument.Name : "", ex, location));
            }
            return false;
        }

        /// <summary>
        /// A character an integer constant may hold: a digit or its sign.
        /// </summary>
        private static bool IsNumericCharacter(char c)
        {
            // The signs are accepted at any position, so "1-2" counts as all numeric and is
            // reported as a size error rather than an integer error.
            return char.IsDigit(c) || c == '-' || c == '+';
        }
    }
}
