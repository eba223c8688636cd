/*
 * Resolves tag references for the viewer, first against the parent document's screen tags and
 * otherwise through the compiled object's screen tag values. Both resolvers bring the input into a
 * "#...._Name" form. Both take a base name from config.DataSource by dropping a leading '#' and
 * everything from the first '.'. When subscribed, they can register refresh handlers on
 * CompiledObject before reading values. Any exception inside either resolver is swallowed, so
 * callers get null or an empty string instead.
 */
using System;
using System.Collections.Generic;

using Graphics.Objects.Properties;

using Kernel.Logic;
using Kernel.Tag;

namespace Graphics.Objects
{
    public partial class MultiTagViewer : AbstractObjectWithItems, ICloneable, IEventHandler, INumberOfDecimals
    {
        #region Private Members
        /// <summary>
        /// Returns the resolved ITypeString or null, and may fill prevMember with the member behind
        /// it.
        /// </summary>
        private ITypeString ResolveTagReference(string tag, ref object prevMember)
        {
            ITypeString retVal = null;
            try
            {
                string t = tag;
                if (!tag.EndsWith("._Name"))
                {
                    t = tag + "._Name";
                }
                // For example "Pump" becomes "Pump._Name" here and "#Pump._Name" below.
                tag = t;

                if (tag[0] != '#')
                {
                    tag = "#" + tag;
                }

                string screenTag = string.Empty;
                GDocument gDoc = ParentDocument;
                // A DataSource of "#Screen1.Value" yields the base name "Screen1".
                string tmp = config.DataSource;

                if (tmp.StartsWith('#'))
                {
                    tmp = tmp.Remove(0, 1);
                }

                if (tmp.Contains('.'))
                {
                    tmp = tmp.Substring(0, tmp.IndexOf('.'));
                }

                // A base name found among the screen tags selects the ScreenTagEnumerator path
                // below; otherwise the general-tag path runs and returns on its own.
                if (gDoc != null && gDoc.ScreenTags.Dic.ContainsKey(tmp))
                {
                    screenTag = gDoc.ScreenTags.Dic[tmp];
                }
                else if (IsSubscribed && CompiledObject != null)
                {
                    CompiledObject.RegisterOnScreenTagChanged(new ScreenTagChangedHandler(RefreshOnDispatcher));
                    CompiledObject.RegisterOnScreenTagChanging(new ScreenTagChangingHandler(RefreshRowSubscriptions));

                    // The compiled value, prefixed with "@", is enumerated against the document's
                    // screen tags, and only an error code equal to the enum default is accepted.
                    string gTag = CompiledObject.getScreenTagValue(tag).ToString();

                    using (GeneralTagEnumerator tagEnum = new("@" + gTag, ParentDocument.ScreenTags.Dic))
                    {
                        if (tagEnum.MoveNext())
                        {
                            KeyValuePair<EnumTagStringErrors, string> tagErrorCode = tagEnum.Current.ErrorCode;
                            if (tagErrorCode.Key == default(EnumTagStringErrors))
                            {
                                ITypeString normal = tagEnum.FindTag(tagEnum.Current);
                                if (normal != null)
                                {
                                    // prevMember is only filled when the caller passed null, using
                                    // the upper-cased main tag as the TagsMap key; a missing key
                                    // throws into the catch and leaves null returned.
                                    if (prevMember == null && !string.IsNullOrEmpty(tagEnum.Current.MainTag.ToString()))
                                    {
                                        prevMember = TagManager.TagsMap[tagEnum.Current.MainTag.ToUpper()];
                                    }
                                    retVal = normal;
                                }
                            }
                        }
                    }

                    return retVal;
                }

                // Reached when the base name is a screen tag or the general path was not taken, so
                // screenTag may be empty here.
                using (ScreenTagEnumerator gTagEnum = new(tag, screenTag, false))
                {
                    if (gTagEnum.MoveNext() && gTagEnum.Current.IsValid(gDoc.ScreenTags.Dic))
                    {
                        // prevMember is overwritten with the member for the base name, and the
                        // result is that member only if it implements ITypeString.
                        prevMember = ScreenTagEnumerator.GetMember(tmp, gDoc.ScreenTags.Dic);
                        retVal = prevMember as ITypeString;
                    }
                }

                return retVal;

            }
            catch { }

            return retVal;
        }

        /// <summary>
        /// Removes a leading "[n]" index before resolving and puts it back into the resolved name.
        /// For example, "Motor[2].Speed" resolves as "#Motor.Speed._Name", and a value of
        /// "M1.Speed" returns as "M1[2].Speed".
        /// </summary>
        private string NormalizeTagPath(string str)
        {
            string retVal = "", option = "";
            int idx = -1;

            try
            {
                if (str.Contains("["))
                {
                    // Only a bracket that comes before the first '.' is treated as an index.
                    if (!str.Contains(".") || str.IndexOf("[") < str.IndexOf("."))
                    {
                        int st = str.IndexOf("[");
                        int end = str.IndexOf("]");
                        option = str.Substring(st + 1, end - st - 1);
                        // A non-numeric option makes TryParse set idx to 0, so the bracket text is
                        // still re-inserted; idx stays -1 only when no bracket was removed.
                        _ = int.TryParse(option, out idx);

                        str = str.Substring(0, st) + str.Substring(end + 1, str.Length - end - 1);
                    }
                }

                string tag = str;
                if (!tag.EndsWith("._Name"))
                {
                    tag = str + "._Name";
                }

                if (tag[0] != '#')
                {
                    tag = "#" + tag;
                }

                GDocument gDoc = ParentDocument;
                string tmp = ExtractBaseName(config.DataSource);

                if (tmp.Contains("["))
                {
                    if (!tmp.Contains(".") || tmp.IndexOf("[") < tmp.IndexOf("."))
                    {
                        int st1 = tmp.IndexOf("[");
                        int end1 = tmp.IndexOf("]");
                        tmp = tmp.Substring(0, st1) + tmp.Substring(end1 + 1, tmp.Length - end1 - 1);
                    }
                }

                if (gDoc != null)
                {
                    if (gDoc.ScreenTags.Dic.ContainsKey(tmp))
                    {
                        // IsScreenTag is only ever set to true here, never cleared.
                        IsScreenTag = true;
                    }
                }

                if (IsSubscribed)
                {
                    if (CompiledObject == null)
                    {
                        // Subscribed without a compiled object yields an empty string.
                        return retVal;
                    }

                    CompiledObject.RegisterOnScreenTagChanged(new ScreenTagChangedHandler(RefreshOnDispatcher));
                    CompiledObject.RegisterOnScreenTagChanging(new ScreenTagChangingHandler(RefreshRowSubscriptions));
                }

                object objTag = CompiledObject.getScreenTagValue(tag);
                retVal = objTag == null ? string.Empty : objTag.ToString();

                // A value of "?????" is returned unchanged, without the index.
                if (idx >= 0 && retVal != "?????")
                {
                    if (retVal.Contains("."))
                    {
                        // The index goes before the first '.', matching the position it was taken
                        // from.
                        retVal = retVal.Insert(retVal.IndexOf("."), "[" + option + "]");
                    }
                    else
                    {
                        retVal = retVal + "[" + option + "]";
                    }
                }
            }
            catch { }

            return retVal;
        }

        /// <summary>
        /// Applies the same '#' and '.' trimming as ResolveTagReference; the argument must be a
        /// string or the cast throws.
        /// </summary>
        private static string ExtractBaseName(object sender)
        {
            string tmp = (string)sender;

            if (tmp.StartsWith('#'))
            {
                tmp = tmp.Remove(0, 1);
            }

            if (tmp.Contains('.'))
            {
                tmp = tmp.Substring(0, tmp.IndexOf('.'));
            }

            return tmp;
        }

        /// <summary>
        /// Adds the base class's logical units first, then those of Config when it is set.
        /// </summary>
        public override void GetLogics(IList<ILogicalUnit> units)
        {
            base.GetLogics(units);

            if (Config != null)
            {
                Config.GetLogics(units);
            }
        }
        #endregion //private
    }
}
