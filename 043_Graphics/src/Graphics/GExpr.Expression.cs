/*
 * Exposes a graphic property's text and handles edits to it. The getter has three paths. With no
 * logical expression it returns the stored text, collapsing "@@" at runtime and formatting plain
 * numbers. With an unsubscribed expression it returns the raw text or the source code. With a
 * subscribed expression it returns the last evaluated result, or a placeholder. The setter sends
 * edits to tags when subscribed. Otherwise it validates, raises changing and changed
 * notifications, and then either compiles through UpdateExpression or detaches the current logical
 * expression from the container.
 */
using ConfigSuite.ProjectSettings;
using ConfigSuite.Security;
using Editors;
using Graphics.Objects;
using Graphics.Objects.Properties;
using Kernel.Helpers;
using Kernel.Logic;
using Kernel.Messages;
using Kernel.Security;
using Kernel.Tag;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using WPFHelpers.Converters;

namespace Graphics
{
    public partial class GExpr : INotifyPropertyChanged, INotifyPropertyChanging, ICloneable, IComparable, IGraphicProperty, ICommonProperty, IDataErrorInfo, IDisposable, IEventHandler
    {
        public string Expression
        {
            get
            {
                int iDecimals;
                List<TextToEscape> arrStringsToReplace;

                // No logical expression is attached, so the result comes from _expr alone.
                if (this._lexpr is null)
                {
                    // CleanQuotes fills arrStringsToReplace, and NormalizeQuotes uses that list to
                    // rebuild the quoted parts after the replacement. The getter assigns the
                    // rewritten text back to _expr, so later reads see it too.
                    if (ConfigSuite.RuntimeConfiguration.Program.IsRuntime && _expr != null && _expr.Contains("@@"))
                    {
                        arrStringsToReplace = new List<TextToEscape>();
                        _expr = _expr.Contains('"') ? LogicalHelper.CleanQuotes(_expr, ref arrStringsToReplace) : _expr;

                        if (new Regex("@@").Match(_expr).Success)
                            _expr = _expr.Replace("@@", '@'.ToString());

                        _expr = LogicalHelper.NormalizeQuotes(_expr, arrStringsToReplace);
                    }

                    // The decimal count starts at the project default and is overridden by the
                    // container's NumberOfDecimals. Width, Height, Top and Left then drop to zero
                    // unless their text has a fractional part.
                    if (IsDecimal && _expr != null && double.TryParse(_expr, out double dValue))
                    {
                        iDecimals = ProjectSettingsHandler.Decimals;

                        if (_container is INumberOfDecimals)
                            iDecimals = ((INumberOfDecimals)_container).NumberOfDecimals.Value;

                        if (PropertyName != null)
                        {
                            //WIDTH, HEIGTH, TOP, LEFT properties are number values with 0 decimals
                            if (PropertyName == "Width" || PropertyName == "Height" || PropertyName == "Top" || PropertyName == "Left")
                            {
                                iDecimals = 0;

                                // The part after the last ',' and then the last '.' counts as the
                                // fraction. "12.50" gives "50", so 2 decimals. "12.0" gives "0",
                                // so it stays at 0. "12.00" gives "00", so 2.
                                if (_expr.ToString().Contains(',') || _expr.ToString().Contains('.'))
                                    //If number have some decimal value, change decimal value
                                    if (_expr.ToString().Split(',').Last().Split('.').Last() != "0")
                                        iDecimals = _expr.ToString().Split(',').Last().Split('.').Last().Length;
                            }
                        }

                        // Formatting uses the current thread's culture.
                        return new ExponentialToDoubleConverter().Convert(_expr, typeof(double), iDecimals
                            , Thread.CurrentThread.CurrentCulture).ToString();
                    }

                    return _expr ?? "";
                }

                // An unsubscribed expression is shown as stored text at runtime and as its source
                // code in the editor.
                if (!_lexpr.IsSubscribed)
                    return ConfigSuite.RuntimeConfiguration.Program.IsRuntime ? _expr : _lexpr.SourceCode;

                // If any tag in tagIndexes has a ValueInt other than 192, the result is withheld
                // and "----" is shown.
                if (tagIndexes != null)
                    foreach (ITagProperty OTag in tagIndexes.Keys)
                        if (OTag.ValueInt != 192)
                            return "----";

                // The expression is subscribed but has produced no result yet.
                if (_lexpr.LastResult == null)
                    return "?????";

                string sLastResult = _lexpr.LastResult.ToString();

                // Non-decimal properties and expressions mentioning MaxValue or MinValue return
                // the result unformatted.
                if (!IsDecimal || _expr == null || _expr.Contains("MaxValue") || _expr.Contains("MinValue"))
                    return sLastResult;

                //By default, number have a default value in project settings
                iDecimals = ProjectSettingsHandler.Decimals;

                if (_container is INumberOfDecimals)
                    iDecimals = ((INumberOfDecimals)_container).NumberOfDecimals.Value;

                // This applies the same zero-decimal rule as above, now to the evaluated result
                // instead of the stored text.
                if (PropertyName != null)
                {
                    //WIDTH, HEIGTH, TOP, LEFT properties are number values with 0 decimals
                    if (PropertyName == "Width" || PropertyName == "Height" || PropertyName == "Top" || PropertyName == "Left")
                    {
                        iDecimals = 0;

                        if (sLastResult.Contains(',') || sLastResult.Contains('.'))
                            //If number have some decimal value, change decimal value
                            if (sLastResult.Split(',').Last().Split('.').Last() != "0")
                                iDecimals = sLastResult.Split(',').Last().Split('.').Last().Length;
                    }
                }

                return new ExponentialToDoubleConverter().Convert(sLastResult, typeof(double), iDecimals
                    , Thread.CurrentThread.CurrentCulture).ToString();
            }
            set
            {
                try
                {
                    // While subscribed, an edit becomes a tag write rather than a text change. It
                    // is skipped without edit permission, and also when the value matches what the
                    // getter currently shows.
                    if (_lexpr != null && _lexpr.IsSubscribed)
                    {
                        if (!PermissionHandler.CanEditDoAction(Container as IObjectSecurity))
                            return;

                        if (!Expression.Equals(value))
                            SetTagValue(value);
                        return;
                    }

                    // The expression is not subscribed here, but the container is. The text is
                    // replaced with no validation and no recompiling.
                    if (_container != null && _container.IsSubscribed)
                    {
                        if (_expr != value)
                        {
                            _expr = value;
                            SetChanged("Expression");
                        }
                        return;
                    }

                    if (_expr == value)
                        return;

                    List<MessageData> arrMessage = new List<MessageData>();
                    string sExpr = "", sDocumentName = "";

                    // sExpr and sDocumentName identify the object in validation messages. For
                    // example, an IGraphicObject named "Button1" with cachedText "Width" gives
                    // "Button1_Width".
                    if (_container != null)
                    {
                        if (_container is AbstractGObject OGObject)
                        {
                            sExpr = OGObject.Name.Text;

                            if (OGObject.ParentDocument != null)
                                sDocumentName = OGObject.ParentDocument.FullNameDocument;
                        }
                        else if (_container is IGraphicObject OGraphicObject)
                        {
                            sExpr = string.Format("{0}_{1}", OGraphicObject.Name.Text, cachedText);

                            if (OGraphicObject.ParentSecurity is IDocument ODocument)
                                sDocumentName = ODocument.FullNameDocument;
                        }
                    }

                    bool bIsSizeOrPosition = cachedText == "Height" || cachedText == "Width" || cachedText == "Left" || cachedText == "Top";

                    // During undo or redo, validation and the Changing notification are both
                    // skipped. When canValidate is false, acceptance depends only on whether
                    // errorMessage is empty.
                    if (!InUndoRedo)
                    {
                        if (!_isLoading && _expr != value)
                            m_bValidated = false;

                        if (canValidate)
                            AcceptValue = Validate(value, ref arrMessage, cachedText, sExpr, sDocumentName, "");
                        else
                            AcceptValue = string.IsNullOrEmpty(errorMessage);

                        if (_expr != value)
                        {
                            // A size or position property does not raise Changing for an empty
                            // value when the current text is non-null and contains no '@'.
                            if (!bIsSizeOrPosition || value != "" || _expr == null || _expr.Contains('@'))
                                SetChanging("Expression");
                        }
                    }

                    // Trailing semicolons are removed repeatedly, so "a+b;;" becomes "a+b".
                    string sValue = value.Trim();

                    while (sValue != null && sValue.EndsWith(";"))
                        sValue = sValue.Remove(sValue.Length - 1, 1);

                    // UpdateExpression receives the untrimmed value, while _expr stores the
                    // trimmed sValue. The size/position condition is checked again before storing.
                    if (IsExpression(sValue))
                    {
                        UpdateExpression(value);

                        if (_expr != value)
                        {
                            if (!bIsSizeOrPosition || value != "" || _expr == null || _expr.Contains('@'))
                            {
                                _expr = sValue;
                                SetChanged("Expression");
                            }
                        }
                    }
                    else
                    {
                        // The text is no longer an expression. The old logical unit stops
                        // answering screen-tag callbacks and is removed from the container before
                        // the reference is dropped.
                        if (_lexpr != null && _container != null)
                        {
                            GLogicalUnit LogicalGUnit = _lexpr as GLogicalUnit;

                            if (LogicalGUnit != null)
                            {
                                LogicalGUnit.UnregisterScreenTagExprCall(GetScreenTagEnumerators);
                                LogicalGUnit.UnregisterIsScreenTagExprCall(MatchesScreenTag);
                            }

                            _container.RemoveExpr(_lexpr);
                        }
                        else if (_lexpr == null)
                            AssignToGTextBox = true;

                        _lexpr = null;

                        _expr = sValue;

                        SetChanged("Expression");
                    }

                    // A value that failed validation raises an extra "Error" change so that bound
                    // views refresh their error state.
                    ValidationPending = false;

                    if (!AcceptValue)
                        SetChanged("Error");
                }
                catch (Exception)
                {
                    // On any exception, the raw value is kept as plain text and any logical
                    // expression is detached, so later reads take the path that uses _expr alone.
                    if (_expr != value)
                    {
                        _expr = value;

                        SetChanged("Expression");
                    }

                    if (!(_lexpr is null) && _container != null)
                    {
                        _container.RemoveExpr(_lexpr);
                    }

                    _lexpr = null;
                }
            }
        }
    }
}
