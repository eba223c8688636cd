/*
 * Decides whether an expression may write its value back to its first tag, and keeps the
 * underlying logical unit in sync with the expression text. UpdateExpression creates the logical
 * unit on first use and assigns the code to it. In the editor it then recomputes the assign flag
 * through CanAssingValueToTag, which calls CheckBracketNesting. At runtime it keeps the stored
 * flag and may validate the code instead. Either way, the flag is copied onto the logical unit at
 * the end.
 */
using Editors;
using global::Graphics.Helpers;
using global::Graphics.Objects;
using global::Graphics.Objects.ItemObjects;
using global::Graphics.Objects.Properties;
using Kernel;
using Kernel.Helpers;
using Kernel.Logic;
using Kernel.Tag;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Graphics
{
    public partial class GExpr : INotifyPropertyChanged, INotifyPropertyChanging, ICloneable, IComparable, IGraphicProperty, ICommonProperty, IDataErrorInfo, IDisposable, IEventHandler
    {
        #region Members

        public bool AssignToGTextBox
        {
            get => assignToGTextBox;
            set => assignToGTextBox = value;
        }

        #endregion

        /// <summary>
        /// Imposta l'espressione al valore indicato in <i>code</i>
        /// </summary>
        /// <param name="code">il codice dell'espressione</param>
        private void UpdateExpression(string code)
        {

            #region Alloco l'espressione se serve
            // The unit is created only once, so adding it to the container and registering the
            // callbacks also happen only on the first call.
            if (_lexpr == null)
            {
                _lexpr = createExpr();

                if (_container != null)
                    _container.AddExpr(_lexpr);

                #region Registro l'oggetto come listener del lexpr
                // These callbacks let the logical unit enumerate and match the screen tags of the
                // owning document or page.
                if (_lexpr is GLogicalUnit lu)
                {
                    #region Nuova registrazione per passare il riferimento al documento/pagina
                    lu.RegisterScreenTagExprCall(GetScreenTagEnumerators);
                    #endregion

                    #region Nuova registrazione per IsScreenTag...
                    lu.RegisterIsScreenTagExprCall(MatchesScreenTag);
                    #endregion
                }
                #endregion
            }
            #endregion

            // Assegno il codice all'espressione
            _lexpr.SourceCode = code;

            // At runtime the assign flag is not recomputed, so the value already held in
            // _assignValueToFirstTag is the one passed to the unit below.
            if (ConfigSuite.RuntimeConfiguration.Program.IsRuntime)
            {
                // L'espressione è in realtà una stringa costante
                _lexpr.IsStringConstant = !m_bIsExpression;

                #region Valido codice di lues
                // Validation is skipped while another validation is pending or when the value is
                // not accepted.
                if (!ValidationPending && AcceptValue)
                    ValidateExpression(_lexpr.SourceCode);
                #endregion
            }
            else
            {
                // This stays null when the container has no parent document, and the tag
                // enumerator then receives no dictionary.
                Dictionary<string, string> ldict = null;

                // Devo sostituire i tag se ci sono
                switch (_container)
                {
                    // The when guards send a container with a null ParentDocument to the default
                    // branch, which leaves ldict null.
                    case AbstractGObject gop
                    when gop.ParentDocument != null:
                        ldict = ((AbstractGObject)Container).ParentDocument.ScreenTags.Dic;
                        break;
                    case AbstractItemGraphicObject gpop
                    when gpop.ParentDocument != null:
                        ldict = ((AbstractItemGraphicObject)Container).ParentDocument.ScreenTags.Dic;
                        break;
                    default:
                        if (Container is GViewElement gpart)
                            ldict = gpart.ParentDocument?.ScreenTags.Dic;
                        break;
                }

                // Scorro i tag dell'espressione
                var tagEnumerator = new VectorTagEnumerator(_lexpr.SourceCode, ldict);
                tagEnumerator.AllowTagInIndex = true;

                var validTags = 0;
                while (tagEnumerator.MoveNext())
                    if (tagEnumerator.Current.IsValid)
                        validTags++;

                // In the editor, CanAssingValueToTag returns the stored flag only while _isLoading
                // is set and no migration is running; otherwise it re-derives the flag from the
                // source text.
                _assignValueToFirstTag = CanAssingValueToTag(_lexpr.SourceCode, this);
            }

            // Imposto la proprietà nell'oggetto
            _lexpr.AssignValueToFirstTag = _assignValueToFirstTag;
        }

        /// <summary>
        /// Returns true when the code has no operators, or when every operator lies inside square
        /// brackets. For example, "A[i+1]" passes and "A+B" fails, if '+' is one of
        /// Constants.Operators.
        /// </summary>
        public static bool CanAssingValueToTag(string code, GExpr expr = null)
        {
            if (expr != null
            && (ConfigSuite.RuntimeConfiguration.Program.IsRuntime || expr._isLoading)
            && !GEditor.IsMigrating)
                return expr.AssignValueToFirstTag;

            #region Se devo pulire gli apici
            // '@' and '#' are removed before CleanQuotes rewrites the quoted text. The escapes it
            // collects are discarded.
            if (code.Contains("\""))
            {
                List<TextToEscape> tips = new List<TextToEscape>();
                code = LogicalHelper.CleanQuotes(code.Replace('@'.ToString(), "").Replace('#'.ToString(), ""),
                    ref tips);
                tips.Clear();
            }
            #endregion

            return CheckBracketNesting(code);
        }

        /// <summary>
        /// Any exception, for example one raised by a null or non-string value, is swallowed and
        /// the method returns true.
        /// </summary>
        private static bool CheckBracketNesting(object value)
        {
            try
            {
                var text = (string)value;

                #region Se ci sono parentesi
                // Brackets count only when the numbers of '[' and ']' are equal. Otherwise the
                // text is handled as if it had no brackets.
                if (text.Contains('[')
                && text.Contains(']')
                && text.Count(ch => ch == '[') == text.Count(ch => ch == ']'))
                {
                    var brackets = new List<KeyValuePair<int, int>>();

                    for (int index = 0; index < text.Length; index++)
                    {
                        var ch = text[index];

                        if (ch == '[')
                        {
                            // -1 marks a bracket that is still open.
                            brackets.Add(new KeyValuePair<int, int>(index, -1));
                        }
                        else if (ch == ']')
                        {
                            // Each ']' closes the most recent open '['. A ']' with nothing open is
                            // ignored, so in "][" the '[' stays at -1.
                            for (int h = brackets.Count - 1; h >= 0; h--)
                            {
                                var pair = brackets[h];
                                if (pair.Value == -1)
                                {
                                    brackets[h] = new KeyValuePair<int, int>(pair.Key, index);
                                    break;
                                }
                            }
                        }
                    }

                    // Gli operatori devono stare solo dentro le parentesi
                    foreach (var op in Constants.Operators)
                    {
                        if (op == ' ' || !text.Contains(op))
                            continue;

                        for (int pos = text.IndexOf(op); pos >= 0; pos = text.IndexOf(op, pos + 1))
                        {
                            bool inside = false;

                            // A position must lie strictly between '[' and ']'. A pair left at -1
                            // can never contain it.
                            foreach (var pair in brackets)
                                if (pos > pair.Key && pos < pair.Value)
                                {
                                    inside = true;
                                    break;
                                }

                            if (!inside)
                                return false;
                        }
                    }

                    return true;
                }
                #endregion

                #region Se ci sono operatori
                // Without balanced brackets, any operator other than a space means the value
                // cannot be assigned.
                foreach (var op in Constants.Operators)
                    if (op != ' ' && text.Contains(op))
                        return false;
                #endregion
            }
            catch (Exception)
            {
            }

            return true;
        }
    }
}
