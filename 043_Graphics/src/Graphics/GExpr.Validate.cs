/*
 * Checks an expression string typed for a graphic property in the editor, returning false and
 * appending a MessageData to errors when it is rejected. It applies a length limit, then lets the
 * acceptance handler fill errorMessage, with "@@" marks removed for the call when the text
 * changed. Numeric constants are settled early, and plain string constants are rejected when the
 * property disallows them. Text with '@' or '#' is run through tag enumerators against the screen
 * tags of the container's document, and _container may be bound here by opening the screen file.
 * Outcomes build up in Error, and an empty Error still has to pass a final boolean, "val" or
 * ValidateExpression check.
 */
using ConfigSuite.Internationalization;
using ConfigSuite.RuntimeConfiguration;
using DynamicExpresso;
using DynamicExpresso.Exceptions;
using Graphics.Objects;
using Graphics.Objects.ItemObjects;
using Graphics.Objects.Properties;
using Kernel.Helpers;
using static Kernel.Helpers.RegularExpressions;
using Kernel.Messages;
using Kernel.Tag;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;

namespace Graphics
{
    /// <summary>
    /// Classe para validar escalares de informação de arvore de tags
    /// </summary>
    public partial class GExpr : INotifyPropertyChanged, INotifyPropertyChanging, ICloneable, IComparable, IGraphicProperty, ICommonProperty, IDataErrorInfo, IDisposable, IEventHandler
    {
        /// <summary>
        ///  Valida o valor da expressão
        /// </summary>
        /// <returns></returns>
        public virtual bool Validate(string text, ref List<MessageData> errors, string propertyName = "", string objectName = "", string fileName = "", string filePath = "")
        {

            Dictionary<string, string> vars = null;
            string file;
            string oldValue;
            string screenTagValue;
            string expression;
            string tagId;
            KeyValuePair<EnumTagStringErrors, string> errorCode;

            GDocument containerDocument = null;

            // Both enumerators are created only in the tag-reference path and are disposed once
            // every branch has set Error.
            ScreenTagEnumerator fe = null;
            TagEnumerator tagChecker = null;

            // At runtime no editor validation is done, so every text is accepted without touching
            // errors or the error state.
            if (Program.IsRuntime)
            {
                return true;
            }

            // The previous message is kept so that a change of errorMessage by the handler can be
            // detected and raised as an "Error" change just once.
            oldValue = errorMessage;

            // A MaxLength of 0 means no limit. With MaxLength 10, a 12-character text is refused
            // here before any handler runs, and nothing is added to errors.
            if (text != null && MaxLength != 0 && text.Length > MaxLength)
            {
                AcceptValue = false;
                errorMessage = string.Format(StringTable.ExpressionSizeInvalid, MaxLength);
                return AcceptValue;
            }

            // When the text differs from the stored _expr, the handler gets true as its last
            // argument. For the unchanged text in the else branch it gets false or _isLoading.
            if (_expr != text)
            {
                if (acceptExpressionValueHandler != null && CanValidate)
                {
                    if (text != null && text.Contains("@@"))
                    {
                        // Matches are taken from the original text, so their indices still count
                        // the earlier marks and can be used to put them back.
                        MatchCollection marks = new Regex("@@").Matches(text);
                        try
                        {
                            if (marks.Count > 0)
                            {
                                text = text.Replace("@@", "");
                            }

                            // errorMessage is passed by ref, so the handler reports its verdict by
                            // rewriting it.
                            acceptExpressionValueHandler.Invoke(this, cachedText, text, ref errorMessage, true);

                            // Marks are reinserted in ascending order of their original index,
                            // which rebuilds the text exactly. "a@@b@@c" becomes "abc", inserting
                            // at 1 gives "a@@bc", and inserting at 4 gives "a@@b@@c".
                            foreach (Match mark in marks)
                            {
                                text = text.Insert(mark.Index, "@@");
                            }

                            // Null and "" count as equal, so going from a null message to an empty
                            // one neither flips AcceptValue nor raises a change.
                            if ((oldValue == null ? "" : oldValue) != (errorMessage == null ? "" : errorMessage))
                            {
                                AcceptValue = string.IsNullOrEmpty(errorMessage);
                                SetChanged("Error");
                            }
                        }
                        catch (ThreadAbortException)
                        {
                            // ThreadAbortException is passed on. Any other exception from the
                            // handler leaves AcceptValue as it was and lets validation continue.
                            throw;
                        }
                        catch (Exception)
                        {
                        }
                    }
                    else
                    {
                        try
                        {
                            acceptExpressionValueHandler.Invoke(this, cachedText, text, ref errorMessage, true);

                            if ((oldValue == null ? "" : oldValue) != (errorMessage == null ? "" : errorMessage))
                            {
                                AcceptValue = string.IsNullOrEmpty(errorMessage);
                                SetChanged("Error");
                            }
                        }
                        catch (ThreadAbortException)
                        {
                            throw;
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
            else if (acceptExpressionValueHandler != null && CanValidate)
            {
                // Unlike the changed-text branch, the marks are not restored after this call, so
                // the later checks see the text without "@@".
                if (text.Contains("@@"))
                {
                    if (new Regex("@@").Matches(text).Count > 0)
                    {
                        text = text.Replace("@@", "");
                    }

                    acceptExpressionValueHandler.Invoke(this, cachedText, text, ref errorMessage, false);

                    if ((oldValue == null ? "" : oldValue) != (errorMessage == null ? "" : errorMessage))
                    {
                        AcceptValue = string.IsNullOrEmpty(errorMessage);
                        SetChanged("Error");
                    }
                }
                else
                {
                    try
                    {
                        acceptExpressionValueHandler.Invoke(this, cachedText, text, ref errorMessage, _isLoading);

                        if ((oldValue == null ? "" : oldValue) != (errorMessage == null ? "" : errorMessage))
                        {
                            AcceptValue = string.IsNullOrEmpty(errorMessage);
                            SetChanged("Error");
                        }
                    }
                    catch (ThreadAbortException)
                    {
                        throw;
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            else if (!string.IsNullOrEmpty(errorMessage))
            {
                // With no handler, or when validation is disabled, a leftover message is cleared
                // so the checks below start from an empty Error.
                Error = "";
            }

            // se o bind for uma constante classifica como certo
            if (AcceptNumericConstants && NumericSintax.IsMatch(text))
            {
                // A numeric constant still fails if the handler left a message. That message is
                // reported through Error with the object and property names.
                if (!string.IsNullOrEmpty(errorMessage))
                {
                    errors.Add(new MessageData(string.Format(StringTable.GeneralValidation_Error, Error, objectName, propertyName), fileName));
                    AcceptValue = false;
                    return AcceptValue;
                }

                AcceptValue = true;
                return AcceptValue;
            }

            // Text with no '@' or '#' that matches StringConstantSintax is a literal, and it is
            // refused when the property disallows string constants. The set Error falls through to
            // the final report.
            if (!AcceptStringConstants
                && !string.IsNullOrEmpty(text)
                && !text.Contains('@')
                && !text.Contains('#')
                && StringConstantSintax.IsMatch(text))
            {
                Error = StringTable.ExpressionSyntaxError;
            }
            else
            {
                // This tests the stored _expr, not the incoming text, so a Window Title whose
                // current expression is empty is accepted whatever was typed.
                if (propertyName == "Window Title" && string.IsNullOrEmpty(_expr))
                {
                    errorMessage = "";
                    AcceptValue = true;
                    return AcceptValue;
                }

                vars = null;

                // vars is the container document's own screen-tag dictionary and is handed to the
                // enumerators to resolve screen tags.
                if (_container is AbstractGObject && ((AbstractGObject)_container).ParentDocument != null)
                {
                    vars = ((AbstractGObject)Container).ParentDocument.ScreenTags.Dic;
                }
                else if (_container is AbstractItemGraphicObject && ((AbstractItemGraphicObject)_container).ParentDocument != null)
                {
                    vars = ((AbstractItemGraphicObject)Container).ParentDocument.ScreenTags.Dic;
                }

                // se o bind for apenas uma referencia de tag classifica conforme a existencia da tag
                if (text.Contains('@') || text.Contains('#'))
                {
                    // AddressesITag chooses the enumerator type. Both types are then set to allow
                    // tags inside vector indices.
                    if (AddressesITag)
                    {
                        tagChecker = new VectorTagEnumerator(text.Trim(), vars);
                    }
                    else
                    {
                        tagChecker = new VectorGeneralTagEnumerator(text.Trim(), vars);
                    }

                    if (tagChecker is VectorTagEnumerator)
                    {
                        ((VectorTagEnumerator)tagChecker).AllowTagInIndex = true;
                    }
                    else
                    {
                        ((VectorGeneralTagEnumerator)tagChecker).AllowTagInIndex = true;
                    }

                    screenTagValue = "";
                    containerDocument = null;

                    // Every listed container type exposes its parent document in a different way.
                    // The selection wrapper asks its items for a shared document.
                    if (_container is AbstractGObject
                        || _container is AbstractItemGraphicObject
                        || _container is GViewElement
                        || _container is GViewSelectedItems)
                    {
                        if (_container is AbstractGObject)
                        {
                            containerDocument = ((AbstractGObject)_container).ParentDocument;
                        }
                        else if (_container is AbstractItemGraphicObject)
                        {
                            containerDocument = ((AbstractItemGraphicObject)_container).ParentDocument;
                        }
                        else if (_container is GViewElement)
                        {
                            containerDocument = ((GViewElement)_container).ParentDocument;
                        }
                        else if (_container is GViewSelectedItems)
                        {
                            containerDocument = ((GViewSelectedItems)_container).GetObjectsParentDocument();
                        }

                        // The screen tag name is the text without a leading '#' and cut at the
                        // first '.'. For example, "#Motor.Speed" looks up "Motor", and a name not
                        // found leaves screenTagValue as "".
                        tagId = text;
                        if (tagId.StartsWith("#"))
                        {
                            tagId = tagId.Remove(0, 1);
                        }

                        if (tagId.Contains('.'))
                        {
                            tagId = tagId.Substring(0, tagId.IndexOf('.'));
                        }

                        if (containerDocument != null && containerDocument.ScreenTags.Dic.ContainsKey(tagId))
                        {
                            screenTagValue = containerDocument.ScreenTags.Dic[tagId];
                        }
                    }
                    else
                    {
                        // With fileName "Area/Main", the path is ProjectPath +
                        // "Graphics\Area\Main.gra".
                        file = Paths.ProjectPath + "Graphics\\" + fileName.Replace("/", "\\") + ".gra";

                        if (_container == null
                            && !string.IsNullOrEmpty(objectName)
                            && !string.IsNullOrEmpty(fileName)
                            && File.Exists(file))
                        {
                            // Only when no container is set and both names are given is the screen
                            // file opened from disk. The first item whose name equals objectName
                            // becomes _container for this and later validations.
                            containerDocument = new GDocument(false).Open(file) as GDocument;

                            if (containerDocument != null)
                            {
                                foreach (IGraphicObject item in containerDocument.Items)
                                {
                                    if (item.Name.Text == objectName)
                                    {
                                        _container = item;
                                        break;
                                    }
                                }
                            }
                        }
                    }

                    // Trailing semicolons are removed and then the member part is cut off. For
                    // example, "@Pump.On;;" becomes "@Pump.On" and then "@Pump".
                    expression = text;
                    while (expression.EndsWith(";"))
                    {
                        expression = expression.Remove(expression.Length - 1, 1);
                    }

                    if (expression.Contains("."))
                    {
                        expression = expression.Remove(expression.IndexOf("."));
                    }

                    // The branches below inspect only the first reference the enumerator yields.
                    // Its ErrorCode decides which message is set.
                    if (tagChecker.MoveNext())
                    {
                        if (expression.Contains("#"))
                        {
                            // A screen tag is checked against the container document's dictionary.
                            // Without a document, Error is left as it was.
                            fe = new ScreenTagEnumerator(expression, screenTagValue, false);
                            if (fe.MoveNext() && containerDocument != null)
                            {
                                if (!fe.Current.IsValid(containerDocument.ScreenTags.Dic))
                                {
                                    Error = expression + StringTable.tpErrorTagScrenTag;
                                }
                                else if (AcceptNumericConstants
                                    && !NumericSintax.IsMatch(expression)
                                    && !fe.Current.IsValid(containerDocument.ScreenTags.Dic))
                                {
                                    Error = StringTable.ExpressionSyntaxError;
                                }
                                else
                                {
                                    Error = "";
                                }
                            }
                        }
                        else if (CanAddressVectors
                            && tagChecker.Current.ErrorCode.Key != EnumTagStringErrors.InvalidIndex
                            && tagChecker.Current.ErrorCode.Key != EnumTagStringErrors.NoError
                            && tagChecker.Current.ErrorCode.Key != EnumTagStringErrors.SyntaxError)
                        {
                            // Path, member and property errors are joined to any existing Error
                            // with " / ", so several messages can pile up in one string.
                            errorCode = tagChecker.Current.ErrorCode;
                            switch (errorCode.Key)
                            {
                                case EnumTagStringErrors.InvalidPath:
                                    Error = Error + " / " + errorCode.Value + StringTable.tpErrorPath;
                                    break;
                                case EnumTagStringErrors.InvalidMember:
                                    Error = Error + " / " + errorCode.Value + StringTable.tpErrorMember;
                                    break;
                                case EnumTagStringErrors.InvalidIndex:
                                    Error = Error + " / " + errorCode.Value + StringTable.tpErrorIndex;
                                    break;
                                case EnumTagStringErrors.InvalidProperty:
                                    Error = Error + " / " + errorCode.Value + StringTable.tpErrorProperty;
                                    break;
                            }
                        }
                        else if (AcceptNumericConstants
                            && !AcceptStringConstants
                            && !NumericSintax.IsMatch(expression)
                            && (tagChecker.Current == null
                                || (tagChecker.Current.ErrorCode.Key != EnumTagStringErrors.NoError
                                    && this is GItemExpr
                                    && !checkParameters(text))))
                        {
                            // A syntax error replaces a handler message only when the text has
                            // "@@". Otherwise an existing handler verdict is kept.
                            if (text.Contains("@@") || string.IsNullOrEmpty(errorMessage))
                            {
                                Error = StringTable.ExpressionSyntaxError;
                            }
                        }
                        else if (tagChecker.Current != null && tagChecker.Current.ErrorCode.Key == EnumTagStringErrors.SyntaxError)
                        {
                            if (text.Contains("@@") && acceptDoubleTagIdentifier)
                            {
                                Error = "";
                            }

                            // Position indexes the reference in text. When the '@' follows a
                            // single word character, as in "a@b" at position 1, the syntax error
                            // is cleared instead of reported.
                            int position = tagChecker.Current.Position;
                            if (position > 0
                                && text[position] == '@'
                                && new Regex("^\\w+$").IsMatch(text[position - 1].ToString()))
                            {
                                Error = "";
                            }
                            else
                            {
                                Error = string.Format(StringTable.TagException_Exception, tagChecker.Current.ErrorCode.Value);
                            }
                        }
                        else if (tagChecker.Current != null && tagChecker.Current.ErrorCode.Key == EnumTagStringErrors.InvalidIndex)
                        {
                            // An invalid index is reported with the value the enumerator returned,
                            // followed by the index error text.
                            Error = tagChecker.Current.ErrorCode.Value + StringTable.tpErrorIndex;
                        }
                        else
                        {
                            Error = "";
                        }
                    }
                    else if (expression.Contains("#"))
                    {
                        fe = new ScreenTagEnumerator(expression, screenTagValue, false);
                        if (fe.MoveNext() && containerDocument != null)
                        {
                            if (!fe.Current.IsValid(containerDocument.ScreenTags.Dic))
                            {
                                Error = expression + StringTable.tpErrorTagScrenTag;
                            }
                            else if (AcceptNumericConstants
                                && !NumericSintax.IsMatch(expression)
                                && !fe.Current.IsValid(containerDocument.ScreenTags.Dic))
                            {
                                Error = StringTable.ExpressionSyntaxError;
                            }
                            else
                            {
                                errorCode = fe.Current.ErrorCode;
                                if (errorCode.Key != EnumTagStringErrors.NoError)
                                {
                                    Error = string.Format("{0} - {1}", errorCode.Value, errorCode.Key);
                                }
                                else
                                {
                                    Error = "";
                                }
                            }
                        }
                    }
                    else if (AcceptNumericConstants
                        && !AcceptStringConstants
                        && !string.IsNullOrEmpty(expression)
                        && !NumericSintax.IsMatch(expression)
                        && (tagChecker.Current == null
                            || tagChecker.Current.ErrorCode.Key != EnumTagStringErrors.NoError
                            || (this is GItemExpr && !checkParameters(text) && !string.IsNullOrEmpty(text))))
                    {
                        if (text.Contains("@@") || string.IsNullOrEmpty(errorMessage))
                        {
                            Error = StringTable.ExpressionSyntaxError;
                        }
                    }
                    else if (tagChecker.Current != null && tagChecker.Current.ErrorCode.Key == EnumTagStringErrors.SyntaxError)
                    {
                        Error = string.Format(StringTable.TagException_Exception, tagChecker.Current.ErrorCode.Value);
                    }
                    else if (tagChecker.Current != null && tagChecker.Current.ErrorCode.Key == EnumTagStringErrors.InvalidIndex)
                    {
                        Error = tagChecker.Current.ErrorCode.Value + StringTable.tpErrorIndex;
                    }
                    else
                    {
                        Error = "";
                    }
                }
            }

            // The enumerators are released before the final check. fe stays null unless a
            // screen-tag branch created one.
            if (tagChecker != null)
            {
                tagChecker.Dispose();
                tagChecker = null;
            }

            if (fe != null)
            {
                fe.Dispose();
                fe = null;
            }

            if (vars != null)
            {
                vars.Clear();
                vars = null;
            }

            // An empty Error is not enough. The text must also be a boolean in any letter case,
            // the literal "val", or pass ValidateExpression.
            if (string.IsNullOrEmpty(Error))
            {
                bool booleanValue;
                if (bool.TryParse(text.ToLower(), out booleanValue) || text == "val" || ValidateExpression(text))
                {
                    return true;
                }
            }

            // This is reached both when Error is set and when the final check fails with an empty
            // Error. The message points the editor to objectName.
            errors.Add(new MessageData(string.Format(StringTable.GeneralValidation_Error, Error, objectName, propertyName), fileName, new GraphicEditorReference(objectName, 1, null)));
            return false;
        }
    }
}
