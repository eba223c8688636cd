/*
 * Resolves screen-tag references found in expression text against the owning document's screen-tag
 * dictionary and reports the runtime type of the expression's last result. MatchesScreenTag and
 * GetScreenTagEnumerators take the same path. A regex finds the reference, the tag name is
 * normalised, its value is looked up in ScreenTags.Dic, and the raw reference text is rebuilt with
 * a leading "#" before being handed to ScreenTagEnumerator. The container held in _container
 * decides which document supplies values. The type properties all read _lexpr.LastResult through
 * ExpressionGeneric.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;
using Kernel.Helpers;
using Kernel.Tag;
using Graphics.Objects;
using Graphics.Objects.ItemObjects;
using Graphics.Objects.Properties;

namespace Graphics
{
    public partial class GExpr : INotifyPropertyChanged, INotifyPropertyChanging, ICloneable, IComparable, IGraphicProperty, ICommonProperty, IDataErrorInfo, IDisposable, IEventHandler
    {
        /// <summary>
        /// Returns whether the first screen-tag reference in s yields at least one item when
        /// enumerated with its document value.
        /// </summary>
        private bool MatchesScreenTag(string s)
        {
            string tag = "";
            GDocument rprt;
            // Only an AbstractGObject container supplies a document here; any other container
            // leaves rprt null, so the lookup is skipped and the value stays empty.
            if (_container is AbstractGObject)
                rprt = ((AbstractGObject)_container).ParentDocument;
            else
                rprt = null;

            Match mt = RegularExpressions.ValidScreenTagSintax.Match(s);
            if (!mt.Success)
                return false;
            tag = mt.Value;
            string val ="";

            // When the match contains a space, the tag name is taken as the second space-separated
            // word of the match.
            if (tag.Contains(' '))
                tag = tag.Split(' ')[1];

            // Normalising the tag: for a match of "#Speed.Max;", dropping "#" gives "Speed.Max;",
            // cutting at "." gives "Speed", and no trailing ";" remains, so "Speed" is the
            // dictionary key.
            if (tag.StartsWith("#"))
                tag = tag.Remove(0, 1);

            if (tag.Contains('.'))
                tag = tag.Substring(0, tag.IndexOf('.'));

            while (tag.EndsWith(";"))
                tag = tag.Remove(tag.Length - 1, 1);

            // A tag missing from the dictionary keeps the empty value rather than failing.
            if (rprt != null)
                if (rprt.ScreenTags.Dic.ContainsKey(tag))
                    val = rprt.ScreenTags.Dic[tag];
            // The enumerator text starts at the match position in the original string, not at the
            // normalised tag, so the member part after "." is kept.
            string txt = s.Substring(mt.Index);

            // The text is cut at the first space, bracket, semicolon or comparison character, e.g.
            // "#Speed.Max) == 3" becomes "#Speed.Max".
            if (txt.IndexOfAny(new char[] { ' ', ')', ';', '=', '!', '<', '>' }) > -1)
                txt = txt.Substring(0, txt.IndexOfAny(new char[] { ' ', ')', ';', '=', '!', '<', '>' }));

            if (txt.StartsWith("#"))
                while (txt.EndsWith(";"))
                    txt = txt.Remove(txt.Length - 1, 1);
            else
                txt = "#" + txt;

            while (txt.EndsWith(";"))
                txt = txt.Remove(txt.Length - 1, 1);

            // MoveNext's result is the answer. The enumerator is disposed right after, because
            // only this one step is needed.
            ScreenTagEnumerator enumerator = new ScreenTagEnumerator(txt, val, false);
            bool ok = enumerator.MoveNext();
            enumerator.Dispose();
            return ok;
        }

        /// <summary>
        /// Builds one ScreenTagEnumerator per regex match in initial. The result is an empty array
        /// when there is no container, the container is not one of the four handled types, or
        /// nothing matches.
        /// </summary>
        private ScreenTagEnumerator[] GetScreenTagEnumerators(string initial)
        {
            ScreenTagEnumerator[] screenTags = new ScreenTagEnumerator[0];

            string val = "";
            MatchCollection mct = null;

            if (_container != null)
            {
                if (_container is AbstractGObject || _container is GViewElement || _container is AbstractItemGraphicObject || _container is GViewSelectedItems)
                    mct = RegularExpressions.ValidScreenTagSintax.Matches(initial);
            }

            if (mct != null && mct.Count > 0)
            {
                screenTags = new ScreenTagEnumerator[mct.Count];

                // Each handled container type reaches its document in its own way; the
                // selected-items container asks its objects for their parent document.
                GDocument doc;
                if (_container is AbstractGObject)
                    doc = ((AbstractGObject)_container).ParentDocument;
                else if (_container is AbstractItemGraphicObject)
                    doc = ((AbstractItemGraphicObject)_container).ParentDocument;
                else if (_container is GViewSelectedItems)
                    doc = ((GViewSelectedItems)_container).GetObjectsParentDocument();
                else if (_container is GViewElement)
                    doc = ((GViewElement)_container).ParentDocument;
                else
                    doc = null;

                Match mt;
                for (int i = 0; i < mct.Count; i++)
                {
                    mt = mct[i];
                    string tag = mt.Value;

                    // As in MatchesScreenTag, a match containing a space resolves to the second
                    // word of that match.
                    if (tag.Contains(' '))
                        tag = tag.Split(' ')[1];

                    if (tag.StartsWith("#"))
                        tag = tag.Remove(0, 1);

                    if (tag.Contains('.'))
                        tag = tag.Substring(0, tag.IndexOf('.'));

                    while (tag.EndsWith(";"))
                        tag = tag.Remove(tag.Length - 1, 1);

                    // val is reset for each match, so a tag missing from the dictionary gets an
                    // empty value.
                    val = "";
                    if (doc != null)
                        if (doc.ScreenTags.Dic.ContainsKey(tag))
                            val = doc.ScreenTags.Dic[tag];
                    // Each enumerator text starts at its own match position, so several references
                    // in one expression give separate texts.
                    string txt = initial.Substring(mt.Index);

                    // Unlike MatchesScreenTag, ")" and ";" do not end the text here; only
                    // comparison characters and spaces do, and trailing ";" is stripped
                    // afterwards.
                    char[] ops = new char[] { '=', '!', '<', '>', ' ' };

                    if (txt.IndexOfAny(ops) > -1)
                        txt = txt.Substring(0, txt.IndexOfAny(ops));

                    if (txt.StartsWith("#"))
                        while (txt.EndsWith(";"))
                            txt = txt.Remove(txt.Length - 1, 1);
                    else
                        txt = "#" + txt;

                    while (txt.EndsWith(";"))
                        txt = txt.Remove(txt.Length - 1, 1);

                    // Every slot is filled, one per match, in match order, before the sort.
                    screenTags[i] = new ScreenTagEnumerator(txt, val, false);
                }
            }

            // The enumerators are returned ordered by their Code value, highest first, not in the
            // order they appear in the text.
            screenTags = screenTags.OrderByDescending(p=>p.Code).ToArray();
            return screenTags;
        }

        [Browsable(false)]
        public string OnOpenValue
        {
            get
            {
                return onOpenValue;
            }
            // Assignment happens only on a change, and no property-change notification is raised
            // from here.
            set
            {
                if (onOpenValue != value)
                    onOpenValue = value;
            }
        }

        [Browsable(false)]
        public bool IsNumeric
        {
            // A ScriptVar result is judged by the value it wraps; any other result is judged
            // directly. Only byte, short, int, long, float and double count, so decimal or
            // unsigned types give false.
            get
            {
                if (_lexpr == null)
                    return false;

                if (ExpressionGeneric is ScriptVar)
                {
                    ScriptVar sVar = (ScriptVar)ExpressionGeneric;
                    if (sVar.ScriptVarValue is byte)
                        return true;
                    if (sVar.ScriptVarValue is long )
                        return true;
                    if (sVar.ScriptVarValue is float)
                        return true;
                    if (sVar.ScriptVarValue is short)
                        return true;
                    if (sVar.ScriptVarValue is int)
                        return true;
                    if (sVar.ScriptVarValue is double)
                        return true;
                }
                else
                {
                    if (ExpressionGeneric is Byte)
                        return true;
                    if (ExpressionGeneric is long)
                        return true;
                    if (ExpressionGeneric is float)
                        return true;
                    if (ExpressionGeneric is short)
                        return true;
                    if (ExpressionGeneric is int)
                        return true;
                    if (ExpressionGeneric is double)
                        return true;
                }
                return false;
            }
        }

        [Browsable(false)]
        public bool IsDecimal
        {
            // True only for float or double results, e.g. an int 5 is numeric but not decimal.
            get
            {
                if (_lexpr == null)
                    return false;

                if (IsNumeric == false)
                    return false;

                if (ExpressionGeneric is ScriptVar)
                {
                    ScriptVar sVar = (ScriptVar)ExpressionGeneric;
                    if (sVar.ScriptVarValue is float)
                        return true;
                    if (sVar.ScriptVarValue is double)
                        return true;
                }
                else
                {
                    if (ExpressionGeneric is float)
                        return true;
                    if (ExpressionGeneric is double)
                        return true;
                }
                return false;
            }
        }

        [Browsable(false)]
        public bool IsBoolean
        {
            // As with IsNumeric, a ScriptVar is unwrapped before checking for bool.
            get
            {
                if (_lexpr == null)
                    return false;

                if (ExpressionGeneric is ScriptVar)
                {
                    ScriptVar sVar = (ScriptVar)ExpressionGeneric;

                    if (sVar.ScriptVarValue is bool)
                        return true;
                }
                else
                {
                    if (ExpressionGeneric is Boolean)
                        return true;
                }
                return false;
            }
        }

        [Browsable(false)]
        public Object ExpressionGeneric
        {
            // With no expression the getter yields a boxed false rather than null. The type
            // properties check _lexpr first, so they never see that value.
            get
            {
                if (_lexpr == null)
                    return false;

                return _lexpr.LastResult;
            }
        }
    }
}
