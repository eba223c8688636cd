/*
 * Copies values delivered by the driver into runtime tags and reacts when the driver reports that
 * a write has finished. MapStructureToTags walks a flat List<object> of values against the member
 * layout in driverStructures, recursing into nested structures and consuming one value per vector
 * element. Each tag is either set inline or handed to ReadDriverTagAsync on a Task added to a
 * caller-supplied list. Driver_WriteFinishEvent finds the tags or tag managers linked to a
 * finished item, checks its Status through reflection, then passes the result on and drops the
 * item from lastTimestamps.
 */
using ConfigSuite.ProjectSettings;
using Kernel;
using Kernel.Helpers;
using Kernel.Helpers.Drivers;
using Kernel.Messages;
using Kernel.Tag;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using MessageSeverity = ConfigSuite.ProjectSettings.LogLevel.MessageSeverity;

namespace DriverEngine
{
    public partial class DriverEngine : Kernel.Engine.AbstractEngine
    {
        /// <summary>
        /// Lê as Tags do Logix Driver
        /// </summary>
        /// <returns>Uma tarefa já concluída</returns>
        private Task ReadDriverTagAsync(ITag d, object i, Kernel.Engine.EngineInfo o, bool p, bool am) 
        {
            string t = "";
            if (d != null)
            {
                // A null tag is ignored without error, and the returned task still completes
                // normally.
                d.SetValueWithEngineInfo(i, o);
                // From MapStructureToTags this flag is always true, because it is passed as am !=
                // null inside the branch where the task list is not null.
                if (am)
                    NotifyDriverTag(d, 0, true);
                if (p == true)
                {
                    // Logs only the segment after the first '/': "Line1/Speed" logs "Speed", and
                    // "A/B/C" logs "B". Names without '/' fall back to AtomicName.
                    t = (d.Name.ValueString.Contains("/")) ? d.Name.ValueString.Split('/')[1] : d.AtomicName;
                    RuntimeLogger.Log(MessageSeverity.Debug, RuntimeSource.Driver, string.Format(ConfigSuite.Internationalization.StringTable.DriverExternDll_ReadFinished, t, i));
                }
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// d names a structure type, i holds its values in member order, o holds the tags that
        /// receive them, p turns on debug logging, and am chooses the mode: when null, values are
        /// set inline; otherwise one task per tag is added to am and the caller is expected to wait
        /// for them.
        /// </summary>
        private void MapStructureToTags(object d, object i, Kernel.Tag.TagManager o, bool p, List<Task> am)
        {
            if (d == null)
                return;
            // The lookup key is d.ToString(), so a recursive call can pass the member's PlcType
            // string as d.
            string t = d.ToString();
            DriverStructure e;
            if (driverStructures != null && driverStructures.TryGetValue(t, out e))
            {
                // A value that is not a List<object> maps nothing.
                if ((i as List<object>) != null)
                {
                    // q indexes structure members and r indexes values; they move apart when a
                    // vector member takes several values.
                    int q = 0;
                    for (int r = 0; r < (i as List<object>).Count; r++)
                    {
                        // Extra values beyond the last structure member are ignored.
                        if (e.Items.Count <= q)
                            break;
                        // Identificar o item
                        object s = (i as List<object>)[r];
                        DriverStructureItem h = e.Items[q];
                        // A esse item verficar se pertence ao driver
                        DriverStructure u;
                        // A member whose type is itself a driver structure is mapped recursively.
                        // The target is found by position q in o.Tags, not by name.
                        if (driverStructures.TryGetValue(h.PlcType, out u))
                        {
                            // Verificando a posição em i
                            if (o.Tags.Count > q)
                            {
                                TagManager a = o.Tags[q] as TagManager;
                                if (a != null)
                                {
                                    MapStructureToTags(h.PlcType, s, a, p, am);
                                }
                                else
                                {
                                    // For a vector of nested structures, each element takes the
                                    // next value in i, which should itself be a list.
                                    AbstractVector n = o.Tags[q] as AbstractVector;
                                    if (n != null)
                                    {
                                        List<AbstractTypeString> afq = n.GetTags();
                                        for (int af = 0; af < afq.Count; af++)
                                        {
                                            AbstractTypeString ag = afq[af];
                                            object ah = (i as List<object>)[r];
                                            TagManager ai = ag as TagManager;
                                            if (ai != null)
                                            {
                                                MapStructureToTags(h.PlcType, ah, ai, p, am);
                                            }
                                            // r moves forward between elements but not after the
                                            // last one, because the outer loop's r++ supplies that
                                            // final step.
                                            if ((af < (afq.Count - 1)))
                                            {
                                                r++;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // Verifica o objeto
                        else
                        {
                            // An atomic member is matched by name, ignoring case, against the tags
                            // of o; the first match receives the value.
                            foreach (object item in o.Tags)
                            {
                                ITag l = item as ITag;
                                if (l != null)
                                {
                                    if (!l.AtomicName.Equals(h.Member, StringComparison.OrdinalIgnoreCase))
                                    {
                                        continue;
                                    }
                                    // With no task list, the value is set on the calling thread
                                    // using the engineInfo field.
                                    if (am == null)
                                    {
                                        l.SetValueWithEngineInfo(s, engineInfo);
                                        if (p == true)
                                        {
                                            string a = (l.Name.ValueString.Contains("/")) ? l.Name.ValueString.Split('/')[1] : l.AtomicName;
                                            RuntimeLogger.Log(MessageSeverity.Debug, RuntimeSource.Driver, string.Format(ConfigSuite.Internationalization.StringTable.DriverExternDll_ReadFinished, a, s));
                                        }
                                    }
                                    else
                                    {
                                        // l and s are declared inside the loop, so each queued
                                        // lambda keeps its own tag and value.
                                        am.Add(Task.Run(() => ReadDriverTagAsync(l, s, engineInfo, p, am != null)));
                                    }
                                    break;
                                }
                                // Reached only for items that are not ITag, since a non-matching
                                // ITag has already taken the continue above.
                                AbstractVector n = item as AbstractVector;
                                if ((n != null) && (n.AtomicName.Equals(h.Member, StringComparison.OrdinalIgnoreCase)))
                                {
                                    List<AbstractTypeString> afq = n.GetTags();
                                    foreach (AbstractTypeString ag in afq)
                                    {
                                        object ah = (i as List<object>)[r];
                                        ITag ai = ag as ITag;
                                        if (ai != null)
                                        {
                                            if (am == null)
                                            {
                                                ai.SetValueWithEngineInfo(ah, engineInfo);
                                                if (p == true)
                                                {
                                                    string aj = (ai.Name.ValueString.Contains("/")) ? ai.Name.ValueString.Split('/')[1] : ai.AtomicName;
                                                    RuntimeLogger.Log(MessageSeverity.Debug, RuntimeSource.Driver, string.Format(ConfigSuite.Internationalization.StringTable
                                                            .DriverExternDll_ReadFinished, aj, ah));
                                                }
                                            }
                                            else
                                            {
                                                am.Add(Task.Run(() => ReadDriverTagAsync(ai, ah, engineInfo, p, am != null)));
                                            }

                                        }
                                        // Each vector element takes one value. Example: members A,
                                        // B[3], C with values [1,2,3,4,5] give A=1, B=2,3,4 and
                                        // C=5, because r goes from 1 to 4 here.
                                        r++;
                                    }
                                    if ((afq.Count > 0))
                                    {
                                        // Steps back one so the outer loop's r++ lands on the
                                        // first value after the vector.
                                        r--;
                                    }
                                    break;
                                }
                            }
                        }
                        q++;
                    }
                }
            }
        }

        #region disparos para attach na tag que irá ler

        /// <summary>
        /// Quando o item é escrito efetura a leitura dele no logix
        /// </summary>
        /// <param name="item"></param>
        public void Driver_WriteFinishEvent(object item)
        {
            string tagname = null;
            ITagComm tc = null;
            Dictionary<object, string> loc = keyNames;
            bool lockTaken = false;
            List<TagManager> lstManager;
            List<ITagComm> m = new List<ITagComm>();
            List<ITag> m_1;
            // The lookups are tried in order, and only the first match is used: tag lists, then
            // single tag names, then tag managers. An item found in none of them returns early, so
            // its lastTimestamps entry is not removed.
            if (tagsByItem.TryGetValue(item, out m_1))
            {
                m.AddRange(m_1);
            }
            else if (keyNames.TryGetValue(item, out tagname))
            {
                tc = TagManager.GetRuntimeTagFromTagName(tagname) as ITagComm;
                if (tc != null)
                    m.Add(tc);
                loc = keyNames;
                lockTaken = false;
                try
                {
                    // The name entry is removed under a lock on keyNames, so a name-based item
                    // resolves only once.
                    Monitor.Enter(loc, ref lockTaken);
                    keyNames.Remove(item);
                }
                finally
                {
                    if (lockTaken) Monitor.Exit(loc);
                }
            }
            else if (tagManagersByItem.TryGetValue(item, out lstManager))
            {
                m.AddRange(lstManager);
            }
            else
                return;

            // Status is read through reflection, so any item type with that property works.
            // Without it, neither success handling nor error reporting runs, but the watcher is
            // still cleared.
            PropertyInfo pi = item.GetType().GetProperty("Status");
            if (pi != null)
            {
                object o = pi.GetValue(item);
                // Comparing the text "0" treats an integer 0 and the string "0" alike as success.
                if (o != null && o.ToString() == "0") // success
                {
                    for (int i = 0; i < m.Count; i++)
                    {
                        ITag defaultTag = m[i] as ITag;
                        if (defaultTag != null)
                        {
                            WriteTagValues(defaultTag, item, i, true);
                        }
                        else
                        {
                            TagManager manager = m[i] as TagManager;
                            if (manager != null)
                            {
                                // index also counts null flat tags, so each flat tag keeps its
                                // position offset from i.
                                int index = 0;
                                foreach (ITag flatTag in manager.FlatTags)
                                {
                                    if (flatTag != null)
                                        WriteTagValues(flatTag, item, i + index, false);
                                    index++;
                                }
                                // The manager is notified once, after all of its flat tags have
                                // been written.
                                NotifyDriverTag(manager, 0, false);
                            }
                        }
                    }
                }
                else // não houve sucesso na operação e foi colocado na pilha de erro
                {
                    // Failures pass the raw status and every resolved tag to ReportDriverResults.
                    ReportDriverResults(item, o, m, false);
                }
            }

            #region Limpa os itens do watcher
            // The item's timestamp is dropped under a lock on the dictionary whether the write
            // succeeded or failed.
            Dictionary<object, DateTime> watcher = lastTimestamps;
            lockTaken = false;
            try
            {
                Monitor.Enter(watcher, ref lockTaken);
                if (lastTimestamps.ContainsKey(item))
                {
                    lastTimestamps.Remove(item);
                }
            }
            finally
            {
                if (lockTaken) Monitor.Exit(watcher);
            }
            #endregion
        }
        #endregion
    }
}
