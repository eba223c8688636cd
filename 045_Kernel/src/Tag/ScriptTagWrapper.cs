/*
 * Lets script code read and write tag values through a tag name that is resolved on every access.
 * A string converts implicitly into a wrapper, which expands short names through ViewerTagManager
 * and takes a PropArrayNames selector from any suffix after the tag's external name. GetMember,
 * GetIndex and GetProp build new wrappers from the configured name. Value, GetValue and
 * GetSubscribedProperty resolve the target on each call, trying a bound Property, a quoted
 * literal, an '@' screen name and then a "name;index" lookup. The shared Default instance has
 * IsMain set, so its reads return "?????", its writes are ignored and its navigation returns
 * Default.
 */
namespace Kernel.Tag
{
    using ConfigSuite.Internationalization;
    using ConfigSuite.ProjectSettings;
    using Kernel.Helpers;
    using Kernel.Messages;
    using ServiceCommonTypes.Tags;
    using System;
    using System.Collections.Generic;

    public class ScriptTagWrapper : ITypeString, IDisposable, ICloneable
    {
        /// <summary>
        /// String constant built for a quoted literal name on the first GetSubscribedProperty call.
        /// Later calls reuse it even when they pass a different propIndex.
        /// </summary>
        private TagProperty _tag;
        /// <summary>
        /// Shared instance created by the static constructor and exposed as Default. It is the only
        /// instance with _is_main set.
        /// </summary>
        private static ScriptTagWrapper _empty;
        /// <summary>
        /// Selector taken from the name suffix. Until one is parsed it keeps the enum's zero value,
        /// and it is cast to int to form the property index in lookups.
        /// </summary>
        private PropArrayNames _prop;
        /// <summary>
        /// Caches the GetPropertyFromName result for each ConfiguredTag+member key, empty results
        /// included. Dispose sets it to null, and GetMember recreates it when needed.
        /// </summary>
        private Dictionary<string, string> _name_dic;

        private bool _is_main;

        private string _configured_tag;

        private string _prop_type;

        private ITagProperty _property;

        private IEnumerator<AbstractTypeString> _enumerator;

        static ScriptTagWrapper()
        {
            ScriptTagWrapper empty = new ScriptTagWrapper();
            empty.IsMain = true;
            _empty = empty;
        }

        public ScriptTagWrapper()
        {
            this._name_dic = new Dictionary<string, string>();
            this._prop_type = "";
            this.IsMain = false;
            this._enumerator = null;
        }

        /// <summary>
        /// Stores the name exactly as given. Unlike the implicit conversion, it does no full-name
        /// expansion and no suffix parsing.
        /// </summary>
        public ScriptTagWrapper(string tag) : this()
        {
            this.ConfiguredTag = tag;
        }

        /// <summary>
        /// Binds a property that was already resolved. Value and GetValue then return that property
        /// ahead of any name lookup.
        /// </summary>
        private ScriptTagWrapper(ITagProperty prop, string configuredTag) : this(configuredTag)
        {
            this.Property = prop;
        }

        public static ScriptTagWrapper Default =>
            _empty;

        private bool IsMain
        {
            get =>
                this._is_main;
            set
            {
                this._is_main = value;
            }
        }

        private ITagProperty Property
        {
            get =>
                this._property;
            set
            {
                this._property = value;
            }
        }

        private IEnumerator<AbstractTypeString> Enumerator =>
            this._enumerator;

        public string AtomicName =>
            this.ConfiguredTag;

        public string _Name =>
            this.ConfiguredTag;

        public string _NameWithoutIndexes =>
            this.RemoveIndexes(this._Name);

        /// <summary>
        /// Cuts at the last '.' when one appears after position 0, otherwise at the last '/'. For
        /// example, "Area/Pump.Speed" gives "Area/Pump", and "Area/Pump" gives "Area".
        /// </summary>
        public string _ParentName
        {
            get
            {
                if (this._Name.LastIndexOf('.') <= 0)
                {
                    return this._Name.Substring(0, this._Name.LastIndexOf('/'));
                }
                return this._Name.Substring(0, this._Name.LastIndexOf('.'));
            }
        }

        /// <summary>
        /// Recomputes _prop from ConfiguredTag using the same steps as the implicit conversion. For
        /// example, with "Pump.S" expanding to "Area/Pump", the external name is "Pump" and the
        /// suffix "S" is parsed. A name without '.', or a suffix that fails to parse, leaves _prop
        /// unchanged.
        /// </summary>
        public void CheckTagProperty()
        {
            string configuredTag = this.ConfiguredTag;
            string fullName = configuredTag;
            if ((configuredTag != null) && !configuredTag.Contains("/"))
            {
                fullName = ViewerTagManager.GetFullTagName(configuredTag);
            }
            if (!configuredTag.Contains("."))
            {
                return;
            }
            string externName;
            if (!fullName.Contains("/"))
            {
                externName = fullName;
            }
            else
            {
                externName = fullName.Substring(fullName.LastIndexOf("/") + 1);
            }
            if (!configuredTag.Contains(externName))
            {
                return;
            }
            // Keeps the text after the first occurrence of the external name and drops one leading
            // dot. Enum.TryParse is case-sensitive here and also accepts numeric text.
            string pattern = configuredTag.Substring(configuredTag.IndexOf(externName) + externName.Length);
            if (pattern.StartsWith("."))
            {
                pattern = pattern.Substring(1);
            }
            if (!string.IsNullOrEmpty(pattern) && Enum.TryParse<PropArrayNames>(pattern, out PropArrayNames prop))
            {
                this._prop = prop;
            }
        }

        public object Clone() => 
            null;

        /// <summary>
        /// Appends member to ConfiguredTag with no separator, so the caller supplies any '.'. When
        /// the composed name resolves to a property name, the result is bound to that property.
        /// Otherwise the result is an unbound wrapper that GetSubscribedProperty resolves later.
        /// </summary>
        public ScriptTagWrapper GetMember(string member)
        {
            if (this._is_main)
            {
                return Default;
            }
            if (this._name_dic == null)
            {
                this._name_dic = new Dictionary<string, string>();
            }
            if (!this._name_dic.TryGetValue(this.ConfiguredTag + member, out var str))
            {
                str = ViewerTagManager.GetPropertyFromName(this.ConfiguredTag + member);
                this._name_dic.Add(this.ConfiguredTag + member, str);
            }
            if (!string.IsNullOrEmpty(str))
            {
                return new ScriptTagWrapper(ViewerTagManager.GetTagProperty(TagKey.FormatTagName(str), true), this.ConfiguredTag + member);
            }
            return new ScriptTagWrapper(this.ConfiguredTag + member);
        }

        /// <summary>
        /// Takes the same path as the Value getter but ignores PropType. An empty name logs a
        /// critical error and returns null, where Value returns "?????".
        /// </summary>
        public ScriptVar GetValue()
        {
            if (this._is_main)
            {
                return "?????";
            }
            if (this.Property != null)
            {
                return this.Property.ValueScript;
            }
            if (string.IsNullOrEmpty(this.ConfiguredTag))
            {
                RuntimeLogger.Log(LogLevel.MessageSeverity.CriticalError, RuntimeSource.Graphics, StringTable.ScriptTagWrapper_OldDllVersion);
                return null;
            }
            ITagProperty subscribedProperty = this.GetSubscribedProperty((int) this._prop);
            if (subscribedProperty == null)
            {
                return "?????";
            }
            return subscribedProperty.ValueScript;
        }

        public void UpdateInternalTagReference()
        {
        }

        /// <summary>
        /// Builds a bracket suffix from one to three indexes. For example, (2,5) on "Arr" gives
        /// "Arr[2,5]". Any other count returns a wrapper with the name unchanged, and the result is
        /// always unbound.
        /// </summary>
        public ScriptTagWrapper GetIndex(params int[] indexes)
        {
            if (this._is_main)
            {
                return Default;
            }
            string str = this.ConfiguredTag;
            int length = indexes.Length;
            if (length == 1)
            {
                str = str + "[" + indexes[0] + "]";
            }
            else if (length == 2)
            {
                str = str + "[" + indexes[0] + "," + indexes[1] + "]";
            }
            else if (length == 3)
            {
                str = str + "[" + indexes[0] + "," + indexes[1] + "," + indexes[2] + "]";
            }
            return new ScriptTagWrapper(str);
        }

        /// <summary>
        /// Names that contain '/' or start or end with '"' are kept as they are; all others are
        /// expanded to full names. The wrapper stores the expanded name, but the '.' and
        /// external-name checks test the original text.
        /// </summary>
        public static implicit operator ScriptTagWrapper(string tagName)
        {
            string fullName = tagName;
            if ((tagName != null) && !tagName.Contains("/") && !tagName.StartsWith("\"") && !tagName.EndsWith("\""))
            {
                fullName = ViewerTagManager.GetFullTagName(tagName);
            }
            ScriptTagWrapper ret = new ScriptTagWrapper(fullName);
            if (!tagName.Contains("."))
            {
                return ret;
            }
            string externName;
            if (!fullName.Contains("/"))
            {
                externName = fullName;
            }
            else
            {
                externName = fullName.Substring(fullName.LastIndexOf("/") + 1);
            }
            if (!tagName.Contains(externName))
            {
                return ret;
            }
            string pattern = tagName.Substring(tagName.IndexOf(externName) + externName.Length);
            if (pattern.StartsWith("."))
            {
                pattern = pattern.Substring(1);
            }
            if (!string.IsNullOrEmpty(pattern) && Enum.TryParse<PropArrayNames>(pattern, out PropArrayNames prop))
            {
                ret._prop = prop;
            }
            return ret;
        }

        /// <summary>
        /// With PropType set, the value comes from the typed accessor matching the upper-cased
        /// type. For example, "float" becomes "FLOAT" and reads ValueReal. Unknown types fall back
        /// to ValueScript.
        /// </summary>
        public ScriptVar Value
        {
            get
            {
                if (this._is_main)
                {
                    return "?????";
                }
                if (this.Property != null)
                {
                    return this.Property.ValueScript;
                }
                if (string.IsNullOrEmpty(this.ConfiguredTag))
                {
                    return "?????";
                }
                ITagProperty subscribedProperty = this.GetSubscribedProperty((int) this._prop);
                if (subscribedProperty == null)
                {
                    return "?????";
                }
                if (string.IsNullOrEmpty(this.PropType))
                {
                    return subscribedProperty.ValueScript;
                }
                string str = this.PropType.ToUpper();
                if (str == "INTEGER")
                {
                    return subscribedProperty.ValueInt;
                }
                if (str == "FLOAT")
                {
                    return subscribedProperty.ValueReal;
                }
                if (str == "BOOLEAN")
                {
                    return subscribedProperty.ValueBool;
                }
                if (str == "STRING")
                {
                    return subscribedProperty.ValueString;
                }
                if (str == "DATETIME")
                {
                    return subscribedProperty.ValueDateTime;
                }
                return subscribedProperty.ValueScript;
            }
            // A bound Property is written first. If the name is not empty, the subscribed property
            // is then written as well, at Property.Index when bound or at _prop otherwise. A
            // lookup that returns null drops the write silently.
            set
            {
                if (this._is_main)
                {
                    return;
                }
                if (this.Property != null)
                {
                    this.Property.ValueScript = value;
                }
                if (string.IsNullOrEmpty(this.ConfiguredTag))
                {
                    return;
                }
                if (this.Property != null)
                {
                    ITagProperty subscribedProperty = this.GetSubscribedProperty(this.Property.Index);
                    if (subscribedProperty != null)
                    {
                        subscribedProperty.ValueScript = value;
                    }
                }
                else
                {
                    ITagProperty subscribedProperty = this.GetSubscribedProperty((int) this._prop);
                    if (subscribedProperty != null)
                    {
                        subscribedProperty.ValueScript = value;
                    }
                }
            }
        }

        /// <summary>
        /// Clears the member-name cache. A later GetMember call rebuilds it.
        /// </summary>
        public void Dispose()
        {
            if (this._name_dic != null)
            {
                this._name_dic.Clear();
            }
            this._name_dic = null;
        }

        public ITagProperty GetSubscribedProperty() => 
            this.GetSubscribedProperty((int) this._prop);

        /// <summary>
        /// The cases run in a fixed order. An empty name returns the bound Property. A quoted name
        /// longer than one character becomes a cached String constant without its quotes. An '@'
        /// after position 0 is mapped to a tag name, and an unmapped name returns null. Every other
        /// name is looked up as "name;index", e.g. "Area/Pump;3".
        /// </summary>
        public ITagProperty GetSubscribedProperty(int propIndex)
        {
            if (this._is_main)
            {
                return null;
            }
            if (string.IsNullOrEmpty(this.ConfiguredTag))
            {
                return this.Property;
            }
            if ((this.ConfiguredTag.Length > 1) && this.ConfiguredTag.StartsWith("\"") && this.ConfiguredTag.EndsWith("\""))
            {
                if (this._tag == null)
                {
                    this._tag = new TagProperty(propIndex);
                    this._tag.SetType(EnumTagType.String);
                    this._tag.Value = this.ConfiguredTag.Substring(1, this.ConfiguredTag.Length - 2);
                }
                return this._tag;
            }
            string str = this.ConfiguredTag;
            if (!string.IsNullOrEmpty(str) && (str.Trim().LastIndexOf('@') > 0))
            {
                str = ViewerTagManager.GetTagNameFromScreenTagName(str);
                if (string.IsNullOrEmpty(str))
                {
                    return null;
                }
            }
            return ViewerTagManager.GetTagProperty(str + ";" + propIndex, true);
        }

        /// <summary>
        /// Resolves the same way as GetSubscribedProperty but skips the quoted-literal case. It
        /// returns null when the lookup fails, and on success returns a bound wrapper that keeps
        /// the original configured name.
        /// </summary>
        public ScriptTagWrapper GetProp(int prop)
        {
            if (this._is_main)
            {
                return Default;
            }
            string tagName = this.ConfiguredTag;
            if (!string.IsNullOrEmpty(tagName))
            {
                if (tagName.Trim().LastIndexOf('@') > 0)
                {
                    tagName = ViewerTagManager.GetTagNameFromScreenTagName(tagName);
                    if (string.IsNullOrEmpty(tagName))
                    {
                        return null;
                    }
                }
            }
            else
            {
                tagName = this.ConfiguredTag;
            }
            ITagProperty tagProperty = ViewerTagManager.GetTagProperty(tagName + ";" + prop, true);
            if (tagProperty == null)
            {
                return null;
            }
            return new ScriptTagWrapper(tagProperty, this.ConfiguredTag);
        }

        public TagManager GetParent() => 
            null;

        /// <summary>
        /// Removes only a bracket group at the very end of the name, so "Arr[2,5]" gives "Arr".
        /// </summary>
        private string RemoveIndexes(string c)
        {
            if (c.LastIndexOf(']') == (c.Length - 1))
            {
                return c.Substring(0, c.LastIndexOf('['));
            }
            return c;
        }

        /// <summary>
        /// Empty by default. Only the Value getter reads it, to choose which typed accessor to use.
        /// </summary>
        public string PropType
        {
            get => 
                this._prop_type;
            set
            {
                this._prop_type = value;
            }
        }

        public string StringType =>
            "";

        public string ConfiguredTag
        {
            get => 
                this._configured_tag;
            set
            {
                this._configured_tag = value;
            }
        }

        public void SetName(TagManager parent, string name)
        {
        }
    }
}
