/*
 * MessageData holds one diagnostic entry (text, file, line, path, editor reference, severity, time
 * and exception detail) in a form a DataContract serializer can read and write, and its static
 * members route such entries to subscribers. The constructors chain down to one of three base
 * forms, which stamp the local time and Error severity; the outer forms then add line, path,
 * reference or exception text. The Register methods take out any entry with the same target and
 * method before adding, so one pair stays subscribed once. The on* methods raise the message or
 * list event and then the matching parameterless "show" event, unless a LogHelper pause flag is
 * set. All events and subscriptions are static, so they are shared by the whole process.
 */
using ConfigSuite.ProjectSettings;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Kernel.Messages
{
    [DataContract(Name = "MessageData", Namespace = "Kernel.Messages")]
    public class MessageData : IComparable, IDisposable
    {
        private bool m_Disposed = false;
        #region DataMembers
        /// <summary>
        /// The serialized names come from the DataMember Name values, not from the field names, so
        /// a field can be renamed without changing the wire format, but changing a Name breaks data
        /// already stored.
        /// </summary>
        [DataMember(Name = "MessageDate")]
        public DateTime m_dtMessageDate;
        [DataMember(Name = "Message")]
        public string m_sMessage;
        [DataMember(Name = "Type")]
        public MessageType m_Type;
        [DataMember(Name = "File")]
        public string m_sFile;
        [DataMember(Name = "FilePath")]
        public string m_sFilePath;
        [DataMember(Name = "Reference")]
        public EditorReference m_Reference;
        [DataMember(Name = "Severity")]
        public LogLevel.MessageSeverity m_Severity;
        [DataMember(Name = "Line")]
        public string m_sLine;
        [DataMember(Name = "ExceptionMessage")]
        public String m_sExceptionMessage;
        [DataMember(Name = "ExceptionStackTrace")]
        public String m_sExceptionStackTrace;
        #endregion

        #region MessageData constructor
        /// <summary>
        /// Chains through (message, file, line) down to (message, file), so the time, severity and
        /// keyword suffix are set before the path is stored.
        /// </summary>
        public MessageData(string sMessage, string sFile, string line, string sFilePath)
            :
            this(sMessage, sFile, line)
        {
            this.m_sFilePath = sFilePath;
        }

        public MessageData(string sMessage, string sFile, string line, string sFilePath, EditorReference reference)
            :
            this(sMessage, sFile, line, sFilePath)
        {
            this.m_Reference = reference;
        }

        public MessageData(string sMessage, string sFile, EditorReference reference)
            :
            this(sMessage, sFile)
        {
            this.m_Reference = reference;
        }

        public MessageData(String sMessage, String sFile, string line, EditorReference reference)
        :
            this(sMessage, sFile, line)
        {
            this.m_Reference = reference;
        }

        /// <summary>
        /// Runs five constructors deep, (…, path, reference) → (…, path) → (…, line) → (message,
        /// file), and then records the exception; a null ex throws at ex.Message.
        /// </summary>
        public MessageData(String sMessage, String sFile, string line, String sFilePath, Exception ex, EditorReference reference)
            :
            this(sMessage, sFile, line, sFilePath, reference)
        {
            m_sExceptionMessage = ex.Message;
            m_sExceptionStackTrace = ex.StackTrace;

            // With one inner exception the trace becomes outer.StackTrace + "\n" + inner.Message +
            // "\n" + inner.StackTrace. The outer message goes only into m_sExceptionMessage. A
            // null StackTrace adds nothing, because C# concatenates null as an empty string.
            while (ex.InnerException != null)
            {
                ex = ex.InnerException;
                m_sExceptionStackTrace += "\n" + ex.Message;
                m_sExceptionStackTrace += "\n" + ex.StackTrace;
            }
        }

        /// <summary>
        /// Same exception capture as the line-and-path form, but built on (message, file,
        /// reference), so the line and path stay null.
        /// </summary>
        public MessageData(String sMessage, String sFile, Exception ex, EditorReference reference)
            :
            this(sMessage, sFile, reference)
        {
            m_sExceptionMessage = ex.Message;
            m_sExceptionStackTrace = ex.StackTrace;

            while (ex.InnerException != null)
            {
                ex = ex.InnerException;
                m_sExceptionStackTrace += "\n" + ex.Message;
                m_sExceptionStackTrace += "\n" + ex.StackTrace;
            }
        }

        /// <summary>
        /// Exception capture with no reference, line or path; the message text still passes through
        /// the keyword suffix in the base constructor.
        /// </summary>
        public MessageData(String sMessage, String sFile, Exception ex)
            :
            this(sMessage, sFile)
        {
            m_sExceptionMessage = ex.Message;
            m_sExceptionStackTrace = ex.StackTrace;

            while (ex.InnerException != null)
            {
                ex = ex.InnerException;
                m_sExceptionStackTrace += "\n" + ex.Message;
                m_sExceptionStackTrace += "\n" + ex.StackTrace;
            }
        }

        /// <summary>
        /// Base constructor. It uses the local time and defaults severity to Error, and callers
        /// that want another level must set m_Severity afterwards. A null message is stored as null
        /// with no suffix.
        /// </summary>
        public MessageData(String sMessage, String sFile)
        {
            this.m_dtMessageDate = DateTime.Now;
            m_Severity = LogLevel.MessageSeverity.Error;

            if (sMessage != null)
            {
                // The two checks run in order, and after one suffix is appended the text no longer
                // ends with either word. So "x is a reserved keyword" becomes "x is a reserved
                // keyword and can't be used", and the second check does not fire on it.
                if (sMessage.EndsWith("palavra-chave"))
                {
                    sMessage = sMessage + " e não pode ser usada";
                }
                if (sMessage.EndsWith("keyword"))
                {
                    sMessage = sMessage + " and can't be used";
                }
            }

            this.m_sMessage = sMessage;
            this.m_sFile = sFile;
        }

        /// <summary>
        /// The exception form sets its own time and severity, so the reference can be added after
        /// chaining to (ex, file).
        /// </summary>
        public MessageData(System.Exception ex, string sFile, EditorReference reference)
            :
            this(ex, sFile)
        {
            this.m_Reference = reference;
        }

        /// <summary>
        /// Takes the message straight from ex.Message with no keyword suffix, so the same text is
        /// stored both as the message and as the exception message.
        /// </summary>
        public MessageData(System.Exception ex, string sFile)
        {
            this.m_dtMessageDate = DateTime.Now;
            this.m_Severity = LogLevel.MessageSeverity.Error;

            m_sMessage = ex.Message;
            m_sFile = sFile;
            m_sExceptionMessage = ex.Message;
            m_sExceptionStackTrace = ex.StackTrace;

            while (ex.InnerException != null)
            {
                ex = ex.InnerException;
                m_sExceptionStackTrace += "\n" + ex.Message;
                m_sExceptionStackTrace += "\n" + ex.StackTrace;
            }
        }

        public MessageData(String sPrefix, System.Exception ex, string sFile, EditorReference reference)
            :
            this(sPrefix, ex, sFile)
        {
            this.m_Reference = reference;
        }

        /// <summary>
        /// Example: prefix "Load failed" with ex.Message "File not found" gives "Load failed --
        /// File not found"; m_sExceptionMessage keeps only "File not found".
        /// </summary>
        public MessageData(String sPrefix, System.Exception ex, string sFile)
        {
            this.m_dtMessageDate = DateTime.Now;
            this.m_Severity = LogLevel.MessageSeverity.Error;

            m_sMessage = sPrefix + " -- " + ex.Message;
            m_sFile = sFile;
            m_sExceptionMessage = ex.Message;
            m_sExceptionStackTrace = ex.StackTrace;

            while (ex.InnerException != null)
            {
                ex = ex.InnerException;
                m_sExceptionStackTrace += "\n" + ex.Message;
                m_sExceptionStackTrace += "\n" + ex.StackTrace;
            }
        }

        /// <summary>
        /// Adds the line on top of the (message, file) base, so the keyword suffix and default
        /// severity still apply.
        /// </summary>
        public MessageData(String message, String file, string line) : this(message, file)
        {
            m_sLine = line;
        }

        /// <summary>
        /// Captures the exception after the line is set; the path and reference stay null.
        /// </summary>
        public MessageData(String message, String file, string line, System.Exception ex) : this(message, file, line)
        {
            m_sExceptionMessage = ex.Message;
            m_sExceptionStackTrace = ex.StackTrace;

            while (ex.InnerException != null)
            {
                ex = ex.InnerException;
                m_sExceptionStackTrace += "\n" + ex.Message;
                m_sExceptionStackTrace += "\n" + ex.StackTrace;
            }

        }
        #endregion

        #region Events
        /// <summary>
        /// Parameterless notice raised right after output messages or lists are delivered.
        /// </summary>
        public delegate void OutputShow();
        public static event OutputShow OutputShowEvent;

        public delegate void RuntimeLoggerShow();
        public static event RuntimeLoggerShow RuntimeLoggerShowEvent;
        /// <summary>
        /// Returns the current multicast delegate, or null when none is subscribed, so callers can
        /// test for or call subscribers without raising through onRuntimeMessage.
        /// </summary>
        public static RuntimeLoggerShow RuntimeLoggerShowCallback
        {
            get
            {
                return RuntimeLoggerShowEvent;
            }
        }

        public delegate void OutputMessage(MessageData msg);
        public delegate void OutputMessageList(List<MessageData> msgs);
        private static event OutputMessage onOutputMessageEvent;
        private static event OutputMessageList OutputMessageListEvent;
        /// <summary>
        /// Calling this twice with the same target and method still leaves a single subscription,
        /// because of the unregister step first.
        /// </summary>
        public static void RegisterOnOutputMessage(OutputMessage handler)
        {
            UnregisterOnOutputMessage(handler);
            onOutputMessageEvent += handler;
        }
        /// <summary>
        /// Matches entries by Target and Method. If the event has subscribers and handler is null,
        /// reading handler.Target throws, and this method does not catch it.
        /// </summary>
        public static void UnregisterOnOutputMessage(OutputMessage handler)
        {
            if (onOutputMessageEvent != null)
            {
                // GetInvocationList returns a snapshot array, so removing from the event inside
                // the loop does not disturb the iteration.
                Delegate[] Delegates = onOutputMessageEvent.GetInvocationList();
                for (int iLcv = 0; iLcv < Delegates.Length; iLcv++)
                {
                    Delegate d = Delegates[iLcv];

                    if (d.Target == handler.Target && d.Method == handler.Method)
                    {
                        onOutputMessageEvent -= handler;
                    }
                }
            }
        }

        /// <summary>
        /// Any exception during registration is caught and discarded, so a failed register goes
        /// unnoticed by the caller.
        /// </summary>
        public static void RegisterOnOutputMessageList(OutputMessageList handler)
        {
            try
            {
                if (OutputMessageListEvent != null)
                    UnregisterOnOutputMessageList(handler);
                OutputMessageListEvent += handler;
            }
            catch { }
        }

        /// <summary>
        /// Same matching as the single-message form, but errors such as a null handler are
        /// swallowed instead of thrown.
        /// </summary>
        public static void UnregisterOnOutputMessageList(OutputMessageList handler)
        {
            try
            {
                if (OutputMessageListEvent != null)
                {
                    Delegate[] Delegates = OutputMessageListEvent.GetInvocationList();
                    for (int iLcv = 0; iLcv < Delegates.Length; iLcv++)
                    {
                        Delegate d = Delegates[iLcv];

                        if (d.Target == handler.Target && d.Method == handler.Method)
                        {
                            OutputMessageListEvent -= handler;
                        }
                    }
                }
            }
            catch { }
        }

        public delegate void RuntimeMessage(MessageData msg);
        private static event RuntimeMessage onRuntimeMessageEvent;
        /// <summary>
        /// Exposes the runtime delegate the same way RuntimeLoggerShowCallback does, and is null
        /// when nobody is subscribed.
        /// </summary>
        public static RuntimeMessage RuntimeMessageCallback
        {
            get
            {
                return onRuntimeMessageEvent;
            }
        }
        /// <summary>
        /// Both branches end with exactly one subscription for this target and method; the null
        /// branch only skips a search that would find nothing.
        /// </summary>
        public static void RegisterOnRuntimeMessage(RuntimeMessage handler)
        {
            if (onRuntimeMessageEvent == null)
            {
                onRuntimeMessageEvent += handler;
            }
            else
            {
                UnregisterOnRuntimeMessage(handler);
                onRuntimeMessageEvent += handler;
            }
        }
        /// <summary>
        /// Errors are swallowed here, but the Register method above does not catch around this call
        /// or its own add.
        /// </summary>
        public static void UnregisterOnRuntimeMessage(RuntimeMessage handler)
        {
            try
            {
                if (onRuntimeMessageEvent != null)
                {
                    Delegate[] Delegates = onRuntimeMessageEvent.GetInvocationList();
                    for (int iLcv = 0; iLcv < Delegates.Length; iLcv++)
                    {
                        Delegate d = Delegates[iLcv];

                        if (d.Target == handler.Target && d.Method == handler.Method)
                        {
                            onRuntimeMessageEvent -= handler;
                        }
                    }
                }
            }
            catch { }
        }
        public delegate void BuildOutputShow();
        public static event BuildOutputShow BuildOutputShowEvent;

        public delegate void BuildOutputMessage(MessageData msg);
        public delegate void BuildOutputMessageList(List<MessageData> msgs);
        private static event BuildOutputMessage onBuildOutputMessageEvent;
        private static event BuildOutputMessageList BuildOutputMessageListEvent;
        /// <summary>
        /// Build-output registration without the try/catch used by the output-list form, so
        /// exceptions reach the caller.
        /// </summary>
        public static void RegisterBuildOutputMessageEvent(BuildOutputMessage handler)
        {
            if (onBuildOutputMessageEvent != null)
                UnregisterBuildOutputMessageEvent(handler);
            onBuildOutputMessageEvent += handler;
        }
        public static void UnregisterBuildOutputMessageEvent(BuildOutputMessage handler)
        {
            if (onBuildOutputMessageEvent != null)
            {
                Delegate[] Delegates = onBuildOutputMessageEvent.GetInvocationList();
                for (int iLcv = 0; iLcv < Delegates.Length; iLcv++)
                {
                    Delegate d = Delegates[iLcv];

                    if (d.Target == handler.Target && d.Method == handler.Method)
                    {
                        onBuildOutputMessageEvent -= handler;
                    }
                }
            }
        }

        public static void RegisterOnBuildOutputMessageList(BuildOutputMessageList handler)
        {
            if (BuildOutputMessageListEvent != null)
                UnregisterOnBuildOutputMessageList(handler);
            BuildOutputMessageListEvent += handler;
        }
        public static void UnregisterOnBuildOutputMessageList(BuildOutputMessageList handler)
        {
            if (BuildOutputMessageListEvent != null)
            {
                Delegate[] Delegates = BuildOutputMessageListEvent.GetInvocationList();
                for (int iLcv = 0; iLcv < Delegates.Length; iLcv++)
                {
                    Delegate d = Delegates[iLcv];

                    if (d.Target == handler.Target && d.Method == handler.Method)
                    {
                        BuildOutputMessageListEvent -= handler;
                    }
                }
            }
        }

        /// <summary>
        /// Gated by PauseOutPut, and while paused the list is dropped, not queued. After delivery
        /// it raises OutputShowEvent, not BuildOutputShowEvent.
        /// </summary>
        public static void onBuildOutputValidationMessages(List<MessageData> msgs)
        {
            if (ConfigSuite.Log.LogHelper.PauseOutPut)
                return;

            if (BuildOutputMessageListEvent != null)
                BuildOutputMessageListEvent(msgs);

            if (OutputShowEvent != null)
                OutputShowEvent();
        }

        /// <summary>
        /// Not gated by any pause flag, so build messages are delivered even while output is
        /// paused.
        /// </summary>
        public static void onBuildMessage(MessageData msg)
        {
            if (onBuildOutputMessageEvent != null)
                onBuildOutputMessageEvent(msg);

            if (BuildOutputShowEvent != null)
                BuildOutputShowEvent();

        }

        public delegate void FindTagMessage(MessageData msg);
        public static event FindTagMessage FindTagMessageEvent;

        public delegate void FindAllRefMessage(MessageData msg);
        public static event FindAllRefMessage FindAllRefMessageEvent;

        public delegate void ClearFindDataSet();
        public static event ClearFindDataSet ClearFindDataSetEvent;


        /// <summary>
        /// While PauseOutPut is set the message is dropped. A handler that throws stops later
        /// handlers and the show event, and the exception reaches the caller.
        /// </summary>
        public static void onOutputMessage(MessageData msg)
        {
            if (ConfigSuite.Log.LogHelper.PauseOutPut)
                return;

            if (onOutputMessageEvent != null)
                onOutputMessageEvent(msg);

            if (OutputShowEvent != null)
                OutputShowEvent();
        }

        /// <summary>
        /// List form of onOutputMessage, with the same pause rule and the same show event.
        /// </summary>
        public static void onOutputValidationMessages(List<MessageData> msgs)
        {
            if (ConfigSuite.Log.LogHelper.PauseOutPut)
                return;

            if (OutputMessageListEvent != null)
                OutputMessageListEvent(msgs);

            if (OutputShowEvent != null)
                OutputShowEvent();
        }

        /// <summary>
        /// Gated by PauseLog instead of PauseOutPut. A null msg skips the handlers but still raises
        /// the show event. Any exception, from a handler included, is swallowed, and the handlers
        /// after it in the list do not run.
        /// </summary>
        public static void onRuntimeMessage(MessageData msg)
        {
            try
            {
                if (ConfigSuite.Log.LogHelper.PauseLog)
                    return;

                if (onRuntimeMessageEvent != null && msg != null)
                    onRuntimeMessageEvent(msg);

                if (RuntimeLoggerShowEvent != null)
                    RuntimeLoggerShowEvent();
            }
            catch { }
        }

        /// <summary>
        /// The find notifications have no pause check and no catch, so a handler exception reaches
        /// the caller.
        /// </summary>
        public static void onFindTagMessage(MessageData msg)
        {
            if (FindTagMessageEvent != null)
                FindTagMessageEvent(msg);
        }
        public static void onFindAllRefMessage(MessageData msg)
        {
            if (FindAllRefMessageEvent != null)
                FindAllRefMessageEvent(msg);
        }

        public static void onClearFindDataSet()
        {
            if (ClearFindDataSetEvent != null)
                ClearFindDataSetEvent();
        }

        #endregion

        #region IComparable Members

        /// <summary>
        /// Returns 0 only when message, file, reference, severity and line all match, and returns 1
        /// otherwise, never a negative value, so it works as an equality test and not as an
        /// ordering. Time, path and exception fields are ignored. Both files must be non-null, so
        /// two entries with null files never compare equal. Example: same text, file and line but
        /// severity Warning against Error gives 1.
        /// </summary>
        public int CompareTo(object obj)
        {
            MessageData mmd = obj as MessageData;

            if (null != mmd &&
                m_sMessage.Equals(mmd.m_sMessage) &&
                (null != m_sFile && null != mmd.m_sFile && m_sFile.Equals(mmd.m_sFile)) &&
                ((null == m_Reference && null == mmd.m_Reference) ||
                 (null != m_Reference && null != mmd.m_Reference && m_Reference.Equals(mmd.m_Reference))) &&
                (m_Severity.Equals(mmd.m_Severity)) &&
                ((null == m_sLine && null == mmd.m_sLine) ||
                 (null != m_sLine && null != mmd.m_sLine && m_sLine.Equals(mmd.m_sLine))))
            {
                return 0;
            }
            else
            {
                return 1;
            }
        }
        #endregion

        #region IDisposable Members
        /// <summary>
        /// Clears only the exception message, stack trace, file and line. The message text, time,
        /// severity, reference and path are kept after Dispose.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }
        #endregion

        // Protected dispose method
        protected void Dispose(bool disposing)
        {
            // Check to see if Dispose has already been called.
            if (!m_Disposed)
            {
                // If disposing equals true, dispose managed resources.
                if (disposing)
                {               
                    // Dispose managed resources.
                    m_sExceptionMessage = null;
                    m_sExceptionStackTrace = null;
                    m_sFile = null;
                    m_sLine = null;
                }
            }
        }
    }
}
