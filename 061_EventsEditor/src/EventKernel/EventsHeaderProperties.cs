/*
 * Holds a document header's enable condition as text, defaulting to "TRUE", and turns it into a
 * logical expression named after the document. EnableLogic stays null until UpdateEnableLogic has
 * been called. Dispose releases that expression once.
 */
using Kernel;
using System;
using System.Runtime.Serialization;
using Kernel.Logic;
using Kernel.Tag;
using Kernel.Messages;
using ConfigSuite.Internationalization;
using System.Diagnostics;

namespace EventsEditor.EventKernel
{
    [DataContract(Name = "EventsHeaderProperties", Namespace = "EventsEditor.EventKernel")]
    public class EventsHeaderProperties : IDisposable
    {

        [DataMember(Name = "Enable")]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string m_Enable;
        [DataMember(Name = "EnableLogic")]
        private ILogicalExpr m_EnableLogic;

        private bool m_disposed = false;
        
        public string Enable
        {
            get
            {
                return m_Enable;
            }
            set
            {
                m_Enable = value;
            }
        }
        
        public void UpdateEnableLogic(string docName)
        {
            LogicalFactory factory;

            string functionName;            

            factory = new LogicalFactory();

            functionName = docName + "_Enable";

            // An existing expression is reused while its function name still matches. A change of
            // document name creates a new one: "Main" gives the name "Main_Enable".
            if (m_EnableLogic == null || m_EnableLogic.FunctionName != functionName)
                m_EnableLogic = factory.CreateExpr(functionName, false);

            // Boolean text is lowercased, so "TRUE" becomes "true". Any other text is passed
            // through as written, and null ends up as null source code.
            if (bool.TryParse(Enable, out bool result))
            {
                m_EnableLogic.SourceCode = Enable.ToLower();
            }
            else
            {
                m_EnableLogic.SourceCode = Enable;
            }
        }
        
        public ILogicalExpr EnableLogic
        {
            get
            {
                return m_EnableLogic;
            }
        }

        public EditorReference GetEditorReference()
        {
            return null;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (m_disposed)
            {
                return;
            }
            if (disposing)
            {
                m_Enable = null;

                if (m_EnableLogic != null)
                {
                    m_EnableLogic.Dispose();
                    m_EnableLogic = null;
                }
            }

            m_disposed = true;
        }

        public EventsHeaderProperties()
        {
            BasicXmlSerializer.Instance.Add(this);

            // The default makes a fresh header enabled until Enable is changed.
            m_Enable = "TRUE";
        }
    }
}
