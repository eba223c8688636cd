/*
 * Keeps the chart's category list in step with the tags it names: it records category changes for
 * undo and redo, replaces the list only when it differs, expands category headers that name tags
 * or tag vectors into single member names, subscribes those members for a series, and pairs a
 * series' category members with its data values. UpdateCategories rebuilds m_dCompleteScreenTags,
 * which RegisterCategories later reads to create vector index items, so it has to run first for
 * the filters to be found. ExtractMembers does the expansion for both UpdateCategories and
 * UpdateSerie.
 */
using ConfigSuite;
using ConfigSuite.RuntimeConfiguration;
using Kernel;
using Kernel.Helpers;
using Kernel.Tag;
using ServiceCommonTypes.Tags;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using WPFHelpers.Collections;

namespace Editors.PropertyObjects
{
    public partial class PropChartConfig : AbstractPropertyContainer, IComparable, ICloneable, IDisposable, System.ComponentModel.IDataErrorInfo, IScreenTagProperty
    {
		#region Public
        /// <summary>
        /// Records a pending "Categories" change before the collection is edited, except during
        /// undo/redo or while a changing category is being removed.
        /// </summary>
        void Categories_PropertyChanging(object sender, System.ComponentModel.PropertyChangingEventArgs e)
        {
            if (InUndoRedo) return;
            // A tag picker being shown is not a change of the categories.
            if (!RemovingChangingCategory && e.PropertyName != "ShowTagPicker")
                SetChanging("Categories");
        }

        /// <summary>
        /// Equal collections cause no notifications at all; when they differ, SetChanged is still
        /// raised during undo/redo, and only SetChanging is skipped.
        /// </summary>
        public void SetCategories(PHIObservableCollectionWpf<ChartValue> collection)
        {
            if (!IsCategoriesEquals(collection))
            {
                if (!RemovingChangingCategory && !InUndoRedo)
                    SetChanging("Categories");
                Categories.SetCollection(collection);
                SetChanged("Categories");
            }
        }

        /// <summary>
        /// Compares in order with ChartValue.CompareTo, so the same items in another order count as
        /// different; a null argument is never equal, and two empty lists are.
        /// </summary>
        public bool IsCategoriesEquals(PHIObservableCollectionWpf<ChartValue> oFiels)
        {
            if (oFiels == null || oFiels.Count != Categories.Count)
            {
                return false;
            }

            for (int i = 0; i < oFiels.Count; i++)
            {
                if (oFiels[i].CompareTo(Categories[i]) != 0)
                {
                    return false;
                }
            }
            return true;

        }


        
        /// <summary>
        /// Expands every category header into member names in category order and returns one
        /// ChartValue per member. Headers starting with '#' are resolved through GetScreenTag and
        /// get '@' only when the result is non-empty. Headers naming a vector indexed by a tag are
        /// rewritten with the index tag's current value before expansion.
        /// </summary>
        public Collection<ChartValue> UpdateCategories()
        {
            object[] m = new object[0];

            // Rebuilt from empty on each call, so filters from earlier calls do not survive.
            m_dCompleteScreenTags = new Dictionary<string, Dictionary<string, ITagProperty>>();
            Dictionary<string, string> dCorrectTags = new Dictionary<string, string>();
            foreach (var oChartCategory in Categories)
            {
                string cs = oChartCategory.Header;
                Dictionary<string, ITagProperty> FiltersDic = new Dictionary<string, ITagProperty>();
                if (cs.StartsWith('#'))
                {
                    cs = GetScreenTag(cs, false);

                    if (!string.IsNullOrEmpty(cs))
                        cs = "@" + cs;
                }


                if (cs.StartsWith('@'.ToString()))
                {
                    // Matches a header such as "@VEC[@IDX].VAL", where a tag serves as the vector
                    // index.
                    if (cs.Contains('[') && cs.LastIndexOf('@') > 1)  //OS TAGS PODERAO SER FILHOS DESTA INSTANCIA DE VETOR
                    {
                        var splitTag = cs.Split('.');
                        if (splitTag != null)
                        {
                            string lastName = string.Empty;
                            foreach (var member in splitTag)
                            {

                                if (member.Contains('@'.ToString()) && member.Contains('['))
                                {
                                    var name = lastName + (string.IsNullOrEmpty(lastName) ? string.Empty : ".") + member.Substring(0, member.IndexOf('['));
                                    // Takes the text between '[' and the member's last character,
                                    // so "@VEC[@IDX]" yields "@IDX"; this assumes ']' ends the
                                    // member.
                                    var filter = member.Substring(member.IndexOf('[') + 1, member.Length - member.IndexOf('[') - 2);
                                    //Recolher os tags do filtro e substitue-los pelo seu valor
                                    var tags = ViewerTagManager.IsRunning? ViewerTagManager.GetTagsPropertiesFromTagName(filter) : TagManager.GetTagsPropertiesFromTagName(filter);

                                    foreach (var tag in tags)
                                    {
                                        string key = tag.Key.Name;
                                        string valueString = tag.Value.ValueString;

                                        // When several filter tags share a name, the first one is
                                        // kept.
                                        if (!FiltersDic.ContainsKey(key))
                                        {
                                            FiltersDic.Add(key, tag.Value);
                                        }
                                    }
                                }

                                lastName += ((string.IsNullOrEmpty(lastName) ? "" : ".") + member);
                            }

                            // string.Replace is case-sensitive, so a filter is substituted only
                            // where "@" plus its key matches the upper-cased text. For example, if
                            // the key is IDX and its value string is 3, "@VEC[@IDX].VAL" becomes
                            // "@VEC[3].VAL".
                            lastName = lastName.ToUpper();
                            foreach (var filter in FiltersDic)
                            {
                                lastName = lastName.Replace("@" + filter.Key, filter.Value.ValueString);
                            }


                            // Maps the resolved name back to the header as written, so later
                            // lookups can recover the original reference; a second category
                            // resolving to the same name keeps the first header.
                            if (!dCorrectTags.ContainsKey(lastName))
                                dCorrectTags.Add(lastName, cs);
                            cs = lastName;
                        }

                    }

                    // Runs for every '@' header, indexed or not, and registers the upper-cased
                    // name only when a dynamic size is returned.
                    var vs = ViewerTagManager.IsRunning? ViewerTagManager.GetDynamicVectorSize(cs) : TagManager.GetDynamicVectorSize(cs);
                    if (vs != null) { RegisterTags(cs.ToUpper(), vs); }
                }

                List<object> gh = new List<object>();
                if (m != null)
                {
                    gh.AddRange(m);
                }

                // Each member is mapped to the filters of the category that produced it; a member
                // already present keeps its first mapping, and members of unindexed categories get
                // an empty dictionary.
                var memberNames = PropChartConfig.ExtractMembers(cs);
                foreach (var memberName in memberNames) {
                    if (!m_dCompleteScreenTags.ContainsKey(memberName.ToString().ToUpper())) 
                        m_dCompleteScreenTags.Add(memberName.ToString().ToUpper(), FiltersDic); }
                gh.AddRange(memberNames);

                m = gh.ToArray();
            }

           
            // HeaderWithAt is set only when a member string equals a rewritten name, so the chart
            // can show the header as originally written.
            Collection<ChartValue> sx = new Collection<ChartValue>();
            for (int i = 0; i < m.Length; i++)
            {
                string tag = m[i].ToString();

                ChartValue temp = new ChartValue(tag);
                if (dCorrectTags.ContainsKey(tag))
                {
                    temp.HeaderWithAt = dCorrectTags[tag];
                }

                sx.Add(temp);
            }
            return sx;
        }


        
        /// <summary>
        /// Returns one entry per category value of the series, in order. For '@' headers it passes
        /// the series position and a running column index to subscribeProperty and uses the result
        /// as the entry. The column index ad increases for every '@' header, even when no tag
        /// property is found.
        /// </summary>
        public List<object> RegisterCategories(Serie serie)
        {
            var prd = Series.IndexOf(serie);
            var iw = serie.CategoryValues.GetEnumerator();
            List<object> zc = new List<object>();
            var ad = 0;
            while (iw.MoveNext())
            {
                var current = iw.Current;
                var eq = current.Header;
                if (eq.StartsWith('#'.ToString()))
                {
                    // Unlike UpdateCategories, '@' is prefixed even when the screen tag resolves
                    // to an empty string.
                    eq = "@" + GetScreenTag(eq, false);
                }

                if (eq.StartsWith('@'.ToString()))
                {
                    string tagName, fullTag;
                    var mb = GetTagProperty(eq, out tagName, out fullTag);
                    if (mb != null)
                    {
                        // The result is cast with "as", so a non-string result becomes a null
                        // entry.
                        eq = subscribeProperty(prd, ad, eq, tagName, mb, COLUMN_CATEGORY_TYPE, ConfigSuite.ProjectSettings.ProjectSettingsHandler.Decimals) as string;

                        // Keys in m_dCompleteScreenTags are upper-cased, so this lookup matches
                        // only an upper-case tagName.
                        if (m_dCompleteScreenTags.ContainsKey(tagName))
                        {
                            foreach (var oFilter in m_dCompleteScreenTags[tagName])
                            {
                                ChartVectorIndexItem oIndexedItem = new ChartVectorIndexItem(oFilter.Key, current.HeaderWithAt, oFilter.Value, prd, ad, COLUMN_VECTOR_INDEX_CATEGORY);
                                // Created on first use and only appended to here, so items build
                                // up across calls.
                                if (m_vectorIndexItems == null) m_vectorIndexItems = new List<ChartVectorIndexItem>();
                                m_vectorIndexItems.Add(oIndexedItem);
                            }

                        }



                        
                    }
                    ad++;
                }

                zc.Add(eq);
            }
            return zc;
        }

        /// <summary>
        /// Expands the chart's categories into members, then takes one entry from the series'
        /// semicolon-separated Values for each member position. The series' category and data
        /// collections are then replaced with two lists of equal length.
        /// </summary>
        public void UpdateSerie(Serie oSerie)
        {
            object[] frits = new object[0];
            object[] yvi = new object[0];

            using (var ks = Categories.GetEnumerator())
            {
                while (ks.MoveNext())
                {
                    var yl = ks.Current;

                    List<object> gh = new List<object>();
                    if (frits != null)
                    {
                        gh.AddRange(frits);
                    }
                    gh.AddRange(PropChartConfig.ExtractMembers(yl.Header));
                    frits = gh.ToArray();
                }
            }

            List<object> wgk = new List<object>();
            // ca is the total number of category members, and the data values are padded or cut to
            // this count.
            int ca = Enumerable.Count(frits);
            if (ca > 0)
            {
                for (int m = 0; m < ca; m++)
                {
                    // With Values "1;2" and three members, the entries are "1", "2", "0"; with
                    // "@A;@B", the third entry is the "@" placeholder instead.
                    string[] wg = oSerie.Values.Trim().Split(';');
                    ChartValue va = null;
                    if (m < wg.Length)
                    {
                        va = new ChartValue(wg[m]);
                        // Values that are in range are also appended to DataValues here, before
                        // SetCollection replaces the whole collection below.
                        oSerie.DataValues.Add(va);
                    }
                    else if (wg.Length != 0 && wg[0].StartsWith('@'.ToString()))
                    {
                        va = new ChartValue('@'.ToString());
                    }
                    else
                    {
                        va = new ChartValue("0");
                    }

                    wgk.AddRange(PropChartConfig.ExtractMembers(va.Header));
                    // One data entry can expand to several members, so the list is cut back so it
                    // never holds more than ca entries.
                    if (wgk.Count > ca)
                    {
                        wgk.RemoveRange(ca, wgk.Count - ca);
                    }
                }
            }

            yvi = wgk.ToArray();

            if (frits != null && yvi != null)
            {
                if (frits.Length!= yvi.Length)
                    return;

                Collection<ChartValue> categoryValues = new Collection<ChartValue>();
                Collection<ChartValue> gr = new Collection<ChartValue>();
                for (int ja = 0; ja < frits.Length; ja++)
                {
                    categoryValues.Add(new ChartValue(frits[ja].ToString()));
                    gr.Add(new ChartValue(yvi[ja].ToString()));
                }

                oSerie.CategoryValues.SetCollection(categoryValues);
                oSerie.DataValues.SetCollection(gr);
            }
        }

        /// <summary>
        /// Returns the members a tag name stands for: at runtime from the viewer's chart category
        /// names, otherwise from the tag's vector elements. With returnDouble it returns numbers in
        /// place of names.
        /// </summary>
        public static List<object> ExtractMembers(string _tagName, bool returnDouble = false)
        {
            List<object> members = new List<object>();

            if (ConfigSuite.RuntimeConfiguration.Program.IsRuntime && ViewerTagManager.IsRunning && _tagName.StartsWith('@'.ToString()))
            {
                string[] tagNames = ViewerTagManager.GetChartCategoryTagNames(_tagName);
                if (tagNames != null)
                {
                    foreach (string tagName in tagNames)
                    {
                        string prefix = tagName.StartsWith('@'.ToString()) ? "" : '@'.ToString();
                        // Adds '@' when it is missing, and for names containing '/' keeps only the
                        // second '/'-separated part.
                        members.Add(prefix + (tagName.Contains('/') ? tagName.Split('/')[1] : tagName));
                    }
                }
            }
            else
            {
                // Only the first tag the enumerator yields is examined.
                GeneralTagEnumerator tagEnumerator = new GeneralTagEnumerator(_tagName, null);
                if (tagEnumerator.MoveNext())
                {
                    ITypeString found = tagEnumerator.FindTag(tagEnumerator.Current);
                    if (found != null)
                    {
                        if (found is AbstractVector)
                        {
                            AbstractVector vector = found as AbstractVector;
                            vector.Reset();
                            while (vector.MoveNext())
                            {
                                ITypeString item = vector.Current;
                                // Expansion stops at the first element that is not a tag, so later
                                // elements are dropped.
                                if (!(item is ITag))
                                    break;

                                if (returnDouble)
                                {
                                    // Vector elements give their initial value, while a single tag
                                    // below gives its current Value.
                                    members.Add(((ITag)item).InitialValue.ValueReal);
                                }
                                else
                                {
                                    members.Add("@" + ((ITag)item).Name.ValueString.Split('/')[1]);
                                }
                            }
                        }
                        else if (found is ITag & returnDouble)
                        {
                            members.Add(((ITag)found).Value.ValueReal);
                        }
                    }
                }
                tagEnumerator.Dispose();
                tagEnumerator = null;
            }

            // Callers always get at least one element; when nothing resolves it is the input
            // string, even when returnDouble asked for numbers.
            if (members.Count == 0)
            {
                members.Add(_tagName);
            }
            return members;
        }

        #endregion
    }
}
