/*
 * Exposes the graphic's open, close and edit-action security settings and sets up the script
 * compiler for document logic. It also holds text helpers for script lines. One rewrites the
 * letter case of PHI library and method names to the spelling stored in PHIFunctionLibraryHelper.
 * Another cuts an expression down to its leading identifier while keeping any bracketed index.
 * ParseLine hands a line on to ParseLineWithScreenTagCalls.
 */
using Editors;
using Graphics.Objects;
using Graphics.Objects.ChartObjects;
using Graphics.Objects.Properties;
using Graphics.Objects.ScriptObjects;
using Kernel;
using Kernel.Helpers;
using Kernel.Logic;
using Kernel.Tag;
using Microsoft.CSharp;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using ConfigSuite.Security;
using Graphics.Dialogs.Controls;
using TagsGroupEditor;
using System.Windows.Forms;
using WPFHelpers;
using System.Linq;
using System.Text.RegularExpressions;
using System.Security;
using System.Windows.Controls.Primitives;
using System.Windows.Resources;

namespace Graphics
{
	public partial class GDocument : AbstractDocument, IGDocumentWrapper, IGraphicSecurity, IEventHandler
    {
        #region Permissions

        /// <summary>
        /// These are getter-only, so the stored configuration objects can't be replaced through
        /// them.
        /// </summary>
        public LocalSecurityConfig CanEditDoAction => m_oCanEditDoActionPermissions;
        public LocalSecurityConfig CanOpenThisGraphic => m_oCanOpenThisGraphicPermissions;
        public LocalSecurityConfig CanCloseThisGraphic => m_oCanCloseThisGraphicPermissions;
        #endregion

        /// <summary>
        /// Asks the factory for a compiler script and configures it with the IDocumentLogic and
        /// IDisposable interface names, a Graphics.dll reference from the install path and the
        /// Graphics header.
        /// </summary>
        internal static ILogicalCompiler CreateDocumentCompiler()
        {
            ILogicalCompiler csCompileInitScript = logicalFactory.CreateCompilerScript(true);
            csCompileInitScript.Interfaces = new String[]
                {
                    "IDocumentLogic"
                    , "IDisposable"
                };

            // The list is checked first so Graphics.dll is added once, and the add itself runs
            // under a lock on that list object.
            if (csCompileInitScript.ImportList.Contains(Paths.AppendInstallPath("Graphics.dll")) == false)
            {
                List<string> oImportList = csCompileInitScript.ImportList;
                lock (oImportList)
                {
                    csCompileInitScript.ImportList.Add(Paths.AppendInstallPath("Graphics.dll"));
                }
            }

            String[] sAdditionalHeaders = new String[] { "Graphics" };
            csCompileInitScript.AdditionalHeaders = sAdditionalHeaders;
            return csCompileInitScript;
        }

        #region PHI hack 

        /// <summary>
        /// Fixes the letter case of PHI function library names and their methods in a line
        /// </summary>
        /// <param name="line">The line to fix</param>
        protected string ParsePHIFunctionLibraryLine(String line)
        {
            int phi, tmp, end, start;
            bool done;
            string funcName, procName, procNewName;

            done = false;
            start = 0;

            // Each pass handles one PHI...(...) call. Start moves to the opening parenthesis so
            // the next search finds a later occurrence. The loop ends when no further PHI, dot or
            // parenthesis is found.
            while (done == false)
            {
                phi = line.ToUpper().IndexOf("PHI", start);
                if (phi < 0)
                {
                    done = true;
                    continue;
                }

                tmp = line.IndexOf(".", phi);
                if (tmp < 0)
                {
                    done = true;
                    continue;
                }

                //Update of PHI functions
                foreach (String key in PHIFunctionLibraryHelper.PHIFunctionLibraryDictionary.Keys)
                {
                    if (line.ToUpper().Contains(key.ToUpper()))
                    {
                        int keyPos = line.ToUpper().IndexOf(key.ToUpper());
                        string keyFunc = line.Substring(keyPos, key.Length);
                        line = line.Replace(keyFunc, key);
                    }
                }

                end = line.IndexOf("(", tmp);
                if (end < 0)
                {
                    done = true;
                    continue;
                }

                // Example: for "y = phimath.abs(x)" with key "PHIMath" holding "Abs", the key pass
                // gives "y = PHIMath.abs(x)". Then procName is "PHIMath", funcName is "abs", and
                // the lines below turn it into "Abs".
                procName = line.Substring(phi, tmp - phi);
                funcName = line.Substring(tmp + 1, end - tmp - 1);
                procNewName = "";
                start = end;

                if (PHIFunctionLibraryHelper.PHIFunctionLibraryDictionary.ContainsKey(procName))
                {
                    List<string> oPHIMethodstList = PHIFunctionLibraryHelper.PHIFunctionLibraryDictionary[procName];
                    // The first name that matches while ignoring case gives the spelling. With no
                    // match, procNewName stays empty and the line is unchanged.
                    foreach (string tmpName in oPHIMethodstList)
                    {
                        if (tmpName.ToUpper() == funcName.ToUpper())
                        {
                            procNewName = tmpName;
                            break;
                        }
                    }
                }

                if (!string.IsNullOrEmpty(procNewName))
                {
                    // Replace is not positional: every copy of funcName with this exact case
                    // anywhere in the line is changed.
                    line = line.Replace(funcName, procNewName);
                }
            }

            return line;
        }
        #endregion

        private String TrimIndexSuffix(string a, bool b = false)
        {
            string output = a;
            // The first character that is '[' or falls outside letters, digits, '@', '_', '.' and
            // ',' decides the path. A string with no such character is returned whole.
            Match exprs = new Regex(@"[\[]|[^@A-Za-z0-9_\.,]").Match(a);
            if (exprs.Success)
            {
                if (exprs.Groups[0].Value == '['.ToString())
                {
                    // Bracket depth is tracked so that characters inside an index are skipped.
                    // Example: in "Tag[i+1].Value x", '[' sets depth 1, '+' is skipped, ']'
                    // returns to 0, and the space cuts the text to "Tag[i+1].Value".
                    IEnumerator eum = new Regex(@"[\[\]]|[^@A-Za-z0-9_\.,]").Matches(a).GetEnumerator();
                    int count = 0;
                    Group argumentContent;
                    try
                    {
                        while (eum.MoveNext())
                        {
                            argumentContent = (Group)eum.Current;
                            if (argumentContent.Value == '['.ToString()) count++;
                            else if (argumentContent.Value == ']'.ToString())
                            {
                                count--;
                            }
                            else if (count == 0)
                            {
                                output = a.Substring(0, argumentContent.Index);
                                break;
                            }
                        }
                    }
                    finally
                    {
                        // As foreach would, the non-generic enumerator is disposed only if it
                        // implements IDisposable.
                        IDisposable disposable = eum as IDisposable;
                        if (disposable != null)
                        {
                            disposable.Dispose();
                        }
                    }
                }
                else
                {
                    // The first special character comes before any bracket, so the text is cut
                    // there: "Tag + 1" becomes "Tag".
                    output = a.Substring(0, exprs.Groups[0].Index);
                }
            }
            return output;
        }

        /// <summary>
        /// Metoda vrati retazec s ktorym sa ma pracovat uz bez parametra
        /// </summary>
        /// <param name="expr">Vstupny retazec s funkciou resp. vyrazom</param>
        /// <param name="line">Riadok na ktorom sa nachadza funkcia / vyraz</param>
        /// <param name="tags">String ktory vracia v ref parametri. Naplna sa tagmi v konkretnom riadku</param>
        /// <returns>Prepracovany retazec</returns>
        public virtual String ParseLine(String expr, int line, ref String tags, int nesting = 0, bool isIndexTag = false, bool isMTVModel = false)
        {
            // A fresh list per call keeps the parsed IDs local, so they never reach the caller.
            List<string> lstParsedTGIDs = new List<string>();
            return ParseLineWithScreenTagCalls(expr, line, ref tags, ref lstParsedTGIDs, nesting, isIndexTag, isMTVModel, true);
        }
    }
}
