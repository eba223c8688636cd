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
                    // Only the stored path has backslashes turned into forward slashes, so
                    // ReportFile must already use forward slashes to match; case is ignored on
                    // both sides.
                    if ((k.Replace("\\", "/").ToUpper().CompareTo(ReportFile.ToUpper()) == 0)) {
                        return PHIReportsUtil.reportEditor.CreateDocument(ReportFile) as ReportDocument;
                    }
                }
            }

            // Null means no known document matched.
            return null;
        }

        // Fields
        private static ReportEditor.RepEditor reportEditor;
    }

    /// <summary>
    /// A queue where enqueue removes the oldest item if container is full
    /// </summary>
    /// <typeparam name="T">Type of the queued items</typeparam>
    public class RoundQueue<T> : Queue<T> {
        // Constructors
        public RoundQueue(int capacity)
            : base(capacity) {
            maxCount = capacity;
        }

        // Methods/Events
        public void RoundlyEnqueue(T item) {
            // Only this method keeps the size bound; plain Enqueue can exceed it. With capacity
            // zero the queue is empty here, so Dequeue throws InvalidOperationException.
            if ((this.Count >= maxCount)) {
                base.Dequeue();
            }

            base.Enqueue(item);
        }

        // Fields
        private int maxCount;
    }
}
