/*
 * Moves recorded event-update entries, keyed by line index, to the line where MatchParentheses
 * resolves their statement, pushed down to the latest line of any parameter they name. Entries
 * landing on an already used index are merged, and entries whose name list equals the first
 * entry's are then dropped.
 */
using ConfigSuite;
using System;
using System.Collections.Generic;
using System.Linq;
using Kernel;
using System.ServiceModel;

namespace Kernel
{
    namespace Logic
    {
        public partial class LogicalUnit : ILogicalUnit, IDisposable
        {

            protected void UpdateLinesToUpdateEvents(string[] lines)
            {
				int i = 0;
				bool bIsReturnValue = false;
				KeyValuePair<int, KeyValuePair<bool, List<string>>> kvp;

				if (m_dLinesToUpdateEvents == null)
				{
					return;
				}

                while (i < m_dLinesToUpdateEvents.Count)
                {
					bIsReturnValue = true;
					kvp = m_dLinesToUpdateEvents.ElementAt(i);

					// bIsReturnValue is preset to true on each pass so MatchParentheses can
					// update it through the ref argument.
					int idx = MatchParentheses(lines, kvp.Key, ref bIsReturnValue);
					// An entry already at its resolved line with an unchanged flag stays put; this
					// is the only case where i advances without a removal.
					if (idx == kvp.Key && kvp.Value.Key == bIsReturnValue)
					{
						i++;
						continue;
					}

					List<string> obj = kvp.Value.Value.ToList();

					foreach (string item in obj)
					{
						if (m_lParametersLines[m_lParametersNames.IndexOf(item)] > idx)
						{
							idx = m_lParametersLines[m_lParametersNames.IndexOf(item)];
						}
					}

					m_dLinesToUpdateEvents.Remove(kvp.Key);

                    // On a collision i is not advanced, because the removal shifted the next entry
                    // into position i.
                    if (m_dLinesToUpdateEvents.ContainsKey(idx))
                    {
						if (obj.Count > 0)
						{
							KeyValuePair<bool, List<string>> tmp = m_dLinesToUpdateEvents[idx];
							// The merged name list is a set union, and the moved entry's flag
							// replaces the existing one.
							m_dLinesToUpdateEvents[idx] = new KeyValuePair<bool, List<string>>(bIsReturnValue, tmp.Value.Union(obj).ToList());
						}
                    }
                    else
                    {
                        m_dLinesToUpdateEvents.Add(idx, new KeyValuePair<bool, List<string>>(bIsReturnValue, obj));
                        i++;
                    }
				}

				if (m_dLinesToUpdateEvents.Count <= 1)
				{
					return;
				}

				KeyValuePair<int, KeyValuePair<bool, List<string>>> first = m_dLinesToUpdateEvents.ElementAt(0);
				i = 1;
				while (i < m_dLinesToUpdateEvents.Count)
				{
					kvp = m_dLinesToUpdateEvents.ElementAt(i);
					// SequenceEqual is order-sensitive, so an entry holding the same names in
					// another order is kept.
					if (first.Value.Value.SequenceEqual(kvp.Value.Value))
					{
						m_dLinesToUpdateEvents.Remove(kvp.Key);
					}
					else
					{
						i++;
					}
				}
			}

			public string RetType { get { return _retType; } }
		}
    }
}
