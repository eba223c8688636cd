/*
 * Builds the parenthesised parameter-list text for the unit's generated function, and supplies
 * names derived from its Id. SetParams walks the parallel lists m_lParametersNames and
 * m_lParametersTypes at the same index. Each plain name is written into _funcParams as "type
 * name". Names of object.member form are left out of the text and only checked against UnitObjects
 * and uPropAndMethods. SetExprParams forwards to SetParams, and SetReturnType stores _retType.
 */
using System;
using System.Text.RegularExpressions;
using Kernel.Helpers;
using ConfigSuite.ProjectSettings;
using ConfigSuite.Internationalization;

namespace Kernel.Logic
{
    public partial class LogicalUnit : ILogicalUnit, IDisposable
    {
        /// <summary>
        /// Rebuilds _funcParams from scratch on each call, so an empty name list yields "()";
        /// m_lParametersTypes needs at least as many entries as the names list.
        /// </summary>
        public virtual void SetParams()
        {
            // Tracks whether a "type name" pair is already in the text, which decides if the next
            // plain parameter gets a leading comma.
            bool countStarted = true;
            _funcParams = "(";
            if (m_lParametersNames.Count > 0)
            {
                // The pattern is unanchored, so any name holding a dot between non-space
                // characters counts as an object reference and is not written to the output.
                Regex regexObjProp = new Regex(@"\S+[.]\S+(\(\S*\))?");
                if (regexObjProp.Matches(m_lParametersNames[0]).Count == 0)
                {
                    _funcParams += string.Format("{0} {1}", m_lParametersTypes[0], m_lParametersNames[0]);
                    countStarted = true;
                }
                else
                {
                    // The first parameter contributed no text, so the next plain one must not be
                    // preceded by a comma.
                    countStarted = false;
                    bool notFound = true;
                    foreach (var item in UnitObjects)
                    {
                        // The regex match guarantees a dot exists, so namePos is never -1 here;
                        // the text before the first dot must equal a UnitObjects key.
                        int namePos = m_lParametersNames[0].IndexOf('.');

                        if (!(m_lParametersNames[0].Substring(0, namePos) == item.Key))
                        {
                            continue;
                        }

                        foreach (var itemQ in uPropAndMethods)
                        {
                            foreach (var innerItemq in itemQ.Value)
                            {
                                // The name passes when some entry, in any uPropAndMethods list,
                                // starts with the text after the first dot; for "Motor.Speed" an
                                // entry "SpeedMax" also counts.
                                if (innerItemq.StartsWith(m_lParametersNames[0].Substring(namePos + 1)))
                                {
                                    notFound = false;
                                }
                                if (!notFound)
                                {
                                    break;
                                }
                            }
                            if (!notFound)
                            {
                                break;
                            }
                        }
                        if (!notFound)
                        {
                            break;
                        }
                    }
                    if (notFound)
                    {
                        // Failure is only logged; the parameter stays out of the text and building
                        // continues.
                        Logger.Log(LogLevel.MessageSeverity.Error, string.Format(StringTable.InvalidParameter_ObjectOrProperty, m_lParametersNames[0]));
                    }
                }

                // Plain names after the first are appended with a separator chosen by
                // countStarted.
                for (int i = 1; i < m_lParametersNames.Count; i++)
                {
                    if (regexObjProp.Matches(m_lParametersNames[i]).Count == 0)
                    {
                        if (countStarted)
                        {
                            _funcParams += string.Format(", {0} {1}", m_lParametersTypes[i], m_lParametersNames[i]);
                        }
                        else
                        {
                            // For names ["a.b", "x", "y"] with types int and string at indexes 1
                            // and 2, the result is "( int x, string y)".
                            _funcParams += string.Format(" {0} {1}", m_lParametersTypes[i], m_lParametersNames[i]);
                            countStarted = true;
                        }
                        continue;
                    }

                    // The same lookup as for the first parameter, repeated for index i.
                    bool notFound = true;
                    foreach (var item in UnitObjects)
                    {
                        int namePos = m_lParametersNames[i].IndexOf('.');

                        if (!(m_lParametersNames[i].Substring(0, namePos) == item.Key))
                        {
                            continue;
                        }

                        foreach (var itemq in uPropAndMethods)
                        {
                            foreach (var innerItemq in itemq.Value)
                            {
                                if (innerItemq.StartsWith(m_lParametersNames[i].Substring(namePos + 1)))
                                {
                                    notFound = false;
                                }
                                if (!notFound)
                                {
                                    break;
                                }
                            }
                            if (!notFound)
                            {
                                break;
                            }
                        }
                        if (!notFound)
                        {
                            break;
                        }
                    }
                    if (notFound)
                    {
                        Logger.Log(LogLevel.MessageSeverity.Error, string.Format(StringTable.InvalidParameter_ObjectOrProperty, m_lParametersNames[i]));
                    }
                }
            }
            // The closing parenthesis is added even when the name list is empty.
            _funcParams += ")";
        }

        public void SetReturnType(string myreturn)
        {
            _retType = myreturn;
        }

        protected virtual void SetExprParams()
        {
            // Expression units use the ordinary parameter list unless a subclass overrides this.
            SetParams();
        }

        protected string RetrieveTagsName
        {
            get
            {
                // Appends the string form of Id, so Id 5 gives "GetTags5"; RetrieveScreenTagsName
                // below follows the same pattern with "GetScreenTags".
                return "GetTags" + Id;
            }
        }

        protected string RetrieveScreenTagsName
        {
            get
            {
                return "GetScreenTags" + Id;
            }
        }
    }
}
