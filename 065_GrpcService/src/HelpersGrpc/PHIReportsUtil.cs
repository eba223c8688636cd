/*
 * Wraps one shared report editor, created once in the static constructor, to find report documents
 * by path. GetReportDocument scans the editor's document list for a path match and only then asks
 * the editor to create that document.
 */
using Editors;
using ReportEditor;
using System;
using System.Collections.Generic;

namespace GrpcService.HelpersGrpc {
    public abstract class PHIReportsUtil {
        // Methods/Events
        static PHIReportsUtil() {
            PHIReportsUtil.reportEditor = new ReportEditor.RepEditor();
        }

        public static IList<string> ReportDocs {
            get { return PHIReportsUtil.reportEditor.GetAllDocuments(); }
        }

        public static ReportDocument GetReportDocument(string ReportFile) {
            using (IEnumerator<string> i = PHIReportsUtil.ReportDocs.GetEnumerator()) {
                while (i.MoveNext()) {
                    string k = i.Current;
                    // Listed paths get backslashes turned into forward slashes, then both sides
                    // are upper-cased, so a listed "rep\a.rpt" matches "REP/A.rpt".
                    if ((k.Replace("\\", "/").ToUpper().CompareTo(ReportFile.ToUpper()) == 0)) {
                        // The "as" cast yields null if the created object is not a ReportDocument.
                        return PHIReportsUtil.reportEditor.CreateDocument(ReportFile) as ReportDocument;
                    }
                }
            }

            // No listed path matched.
            return null;
        }

        // Fields
        private static ReportEditor.RepEditor reportEditor;
    }
}
