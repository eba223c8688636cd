/*
 * Defines logical unit subclasses. GLogicalUnitItem turns a code body into a function whose
 * parameters start with a by-reference val and an int index. SetParams fixes those two leading
 * parameters, then defers to the base SetParams. GetFunctionFromCode splits the code into lines
 * and can inject calls that pass the parameter values to sender's registered events and screen
 * tags. It then wraps the lines in the function prototype when the code lacks it, and stores the
 * resulting signature for FunctionSignature.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Runtime.Serialization;


namespace Kernel.Logic
{
    /// <summary>
    /// RBS Logical Unit.
    /// </summary>
    [DataContract(Name="RbsLogicalUnit", Namespace="Kernel.Logic")]
    public class RbsLogicalUnit : LogicalUnit
    {
        /// <summary>
        /// Forwards the service name and its GUID flag unchanged to the base constructor.
        /// </summary>
        public RbsLogicalUnit(string serviceName, bool isGuid)
            : base(serviceName, isGuid)
        {
        }
    }

    public class LogicalUnitEx : LogicalUnit
    {
        public LogicalUnitEx()
        {
        }
    }

    [DataContract(Name = "GLogicalUnitItem", Namespace = "Kernel.Logic")]
    public class GLogicalUnitItem : GLogicalUnit
    {
        /// <summary>
        /// Written by GetFunctionFromCode; stays empty until then and becomes null after
        /// Dispose(true).
        /// </summary>
        private string m_strFunctionSignature = "";

        private bool m_bDisposed = false;

        public GLogicalUnitItem(string parentObjectName)
            : base(parentObjectName)
        {
        }

        public GLogicalUnitItem(string parentObjectName, string parameters)
            : base(parentObjectName, parameters, true)
        { 
        }

        public override void SetParams()
        {
            if (m_lParametersNames == null)
            {
                m_lParametersNames = new List<string>();
            }

            if (m_lParametersTypes == null)
            {
                m_lParametersTypes = new List<string>();
            }

            // A missing val is inserted first and index second, so lists that start empty end up
            // as val, index.
            if (!m_lParametersNames.Contains("val"))
            {
                m_lParametersNames.Insert(0, "val");
                m_lParametersTypes.Insert(0, "ref object");
            }

            if (m_lParametersNames.Contains("index"))
            {
                m_lParametersTypes[m_lParametersNames.IndexOf("index")] = "int";
            }
            else
            {
                m_lParametersNames.Insert(1, "index");
                m_lParametersTypes.Insert(1, "int");
            }

            // Reapplied after the inserts because a val that was already present may have had
            // another type.
            m_lParametersTypes[m_lParametersNames.IndexOf("val")] = "ref object";

            base.SetParams();
        }

        protected override string GetFunctionFromCode(string code, bool addUpdateCode = false)
        {
            List<string> lLines = code.Split('\n').ToList();

            for (int i = 0; (i < lLines.Count); ++i)
            {
                lLines[i] = lLines[i].Replace("\r", "");
            }

            if (addUpdateCode)
            {
                string[] lParameters = new string[m_lParametersNames.Count];

                int removeAdded = 0;

                // Each entry maps a code line index to a flag and a list of parameter names.
                foreach (KeyValuePair<int, KeyValuePair<bool, List<string>>> dLineIndex in m_dLinesToUpdateEvents)
                {
                    KeyValuePair<bool, List<string>> lParamsList = dLineIndex.Value;

                    bool bStartLine = true;

                    foreach (string line in lParamsList.Value)
                    {
                        lParameters[m_lParametersNames.IndexOf(line)] = line;

                        // The whole entry is skipped when its line comes before the line recorded
                        // for any listed parameter.
                        if (dLineIndex.Key < m_lParametersLines[m_lParametersNames.IndexOf(line)])
                        {
                            bStartLine = false;
                        }
                    }

                    if (lParamsList.Value.Count < m_lParametersNames.Count)
                    {
                        List<string> lParams = m_lParametersNames.Except(lParamsList.Value).ToList();

                        foreach (string unMapped in lParams)
                        {
                            // Unlisted parameters whose recorded line is 0 are passed by name; all
                            // others are passed as the literal 0.
                            if (m_lParametersLines[m_lParametersNames.IndexOf(unMapped)] == 0)
                            {
                                lParameters[m_lParametersNames.IndexOf(unMapped)] = unMapped;
                            }
                            else
                            {
                                lParameters[m_lParametersNames.IndexOf(unMapped)] = "0";
                            }
                        }
                    }

                    if (!bStartLine)
                    {
                        continue;
                    }

                    // Braces enclose the line and its update call unless the entry's flag is set
                    // or the only argument is index.
                    bool bBlock = !lParamsList.Key && (lParameters.Length != 1 || lParameters[0] != "index");

                    if (bBlock)
                    {
                        // removeAdded counts the lines inserted so far, which shifts the later
                        // keys. Take key 5 with a block, where the smallest parameter line is at
                        // most 5: { goes to 5, the original line moves to 6, the call lands at 7
                        // and } at 8. Without a block, the call lands at 6, right after the
                        // original line.
                        lLines.Insert(dLineIndex.Key + (removeAdded++), "{");
                    }

                    lLines.Insert(Math.Max(m_lParametersLines.Min(), dLineIndex.Key) + (++removeAdded), "sender.UpdateRegisteredEvents(new object[] { val, " + string.Join(", ", lParameters) + " }, true); sender.UpdateRegisteredScreenTags(new object[] { val, " + string.Join(", ", lParameters) + " }, true);");

                    if (bBlock)
                    {
                        lLines.Insert(dLineIndex.Key + (++removeAdded), "}");
                    }
                }
            }

            StringBuilder funcBuilder = new StringBuilder();

            // Code that already contains the prototype is emitted line by line as it is; otherwise
            // it is enclosed in the prototype and braces.
            bool bAddPrototype = !code.Contains(FunctionPrototype);

            if (bAddPrototype)
            {
                funcBuilder.Append(FunctionPrototype);
                funcBuilder.Append("\n{\n");
            }

            foreach (string str in lLines)
            {
                funcBuilder.AppendLine(str);
            }

            if (bAddPrototype)
            {
                funcBuilder.Append("}\n");
            }

            // Set as a side effect of every build, so FunctionSignature is empty until
            // GetFunctionFromCode has run.
            m_strFunctionSignature = string.Format("{0} {1}{2}", _retType, _functionName, _funcParams);

            return funcBuilder.ToString();
        }

        public string FunctionSignature
        {
            get
            {
                return m_strFunctionSignature;
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Returns at once when the disposed flag is set, which also skips the base Dispose.
            if (m_bDisposed)
            {
                return;
            }
            
            if (disposing)
            {
                m_strFunctionSignature = null;
            }

            base.Dispose(disposing);
        }
    }
}
