/*
 * Persists an events document to disk as DataContract XML, and checks or refreshes a stored MD5
 * hex digest of the engineering password. Save keeps a ".bak" copy of any existing file while it
 * writes. It deletes that copy when the write succeeds and restores the file from it when the
 * write fails. A failed write is reported through a dispatcher-marshalled notification, and other
 * I/O errors go to the logger. Dispose tears down the header and every event, and leaves the event
 * list null.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Xml;
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using ConfigSuite.RuntimeConfiguration;
using EventsEditor.EventKernel;
using Kernel.Helpers;
using Kernel.Logic;
using Kernel.Messages;
using WPFHelpers.MockHelper;
using WPFHelpers.Utils;

namespace EventsEditor
{
    /// <summary>
    /// The KnownType list names the concrete classes the serializer may meet behind IEvent-typed
    /// members. A class missing from it fails to serialize or deserialize.
    /// </summary>
    [DataContract(Namespace = "EventsEditor", Name = "EventsList_Contract")]
    [KnownType(typeof(LogicalExpr))]
    [KnownType(typeof(LogicalUnit))]
    [KnownType(typeof(EventInterval))]
    [KnownType(typeof(EventTagTrigger))]
    [KnownType(typeof(EventCondition))]
    [KnownType(typeof(EventInterval))]
    [KnownType(typeof(EventCalendar))]
    [KnownType(typeof(EventDailyCalendar))]
    [KnownType(typeof(EventWeeklyCalendar))]
    [KnownType(typeof(EventMonthlyCalendar))]
    [KnownType(typeof(EventMonthlyDaysCalendar))]
    [KnownType(typeof(EventMonthlyOnCalendar))]
    [KnownType(typeof(IEvent))]
    public class EventsList_Contract : IDisposable
    {
        /// <summary>
        /// The DataMember names are the element names in saved files, so renaming them stops
        /// existing files from loading.
        /// </summary>
        [DataMember(Name = "EventsList")]
        public List<IEvent> _eventsSerialization;

        [DataMember(Name = "EventsHeader")]
        private EventsHeaderProperties _eventsHeaderProperties;

        [DataMember(Name = "EngineeringPassword")]
        private String _engineeringpassword;

        [DataMember(Name = "EPHC")]
        private String _ephc;

        /// <summary>
        /// Not a DataMember, so after deserialization this is null until a caller assigns it;
        /// Save's error logging reads it.
        /// </summary>
        private EventsDocument _document;

        public EventsDocument Document
        {
            get { return _document; }
            set { _document = value; }
        }

        public EventsList_Contract()
        {
            _eventsSerialization = new List<IEvent>();
            _eventsHeaderProperties = new EventsHeaderProperties();
        }

        /// <summary>Writes the object to a file with a specified path.</summary>
        /// <param name="path">A string that contains the path of the file</param>
        public void Save(String path)
        {
            Save(path, this);
        }

        /// <summary>
        /// Sequence: ensure the folder exists, copy any existing file to path.bak, write, then keep
        /// or roll back. A failure inside the write block leaves successful false, so the original
        /// is copied back from the backup.
        /// </summary>
        private static void Save(String path, EventsList_Contract ev)
        {
            XmlDictionaryWriter writer = null;
            string bak = null;
            bool successful = false;
            FileStream fileStream = null;

            try
            {
                // Failures here or in the backup and restore steps skip the inner handling and
                // reach the outer catch, which logs instead of alerting.
                Directory.CreateDirectory(Paths.GetFolderFromPath(path)); // Creates the directory before writing

                // Manage Backup file
                bak = string.Format("{0}.bak", path);
                if (File.Exists(path))
                {
                    if (File.Exists(bak)) // delete previous bak file if any
                        File.Delete(bak);

                    // Only a pre-existing file gets a backup; for a brand-new path no rollback
                    // copy exists.
                    File.Copy(path, bak);
                }

                // Manage Save
                try
                {
                    // FileMode.OpenOrCreate does not truncate, so the file is emptied first;
                    // otherwise a shorter new document would leave trailing bytes of the old one.
                    File.WriteAllText(path, string.Empty); // Wait until it has been created before opening it.
                    fileStream = new FileStream(path, FileMode.OpenOrCreate); // FileMode.OpenOrCreate allows to be interrmpt prior to write with failure.
                    writer = XmlDictionaryWriter.CreateTextWriter(fileStream);
                    new DataContractSerializer(ev.GetType()).WriteObject(writer, ev);
                    successful = true;
                }
                catch (ThreadAbortException)
                {
                    //thread is being aborted, do nothing
                    successful = false;
                }
                catch (Exception exception)
                {
                    // After the alert, successful is still false, so the rollback below runs.
                    ShowSaveAlert(exception);
                }
                finally
                {
                    // The writer is closed before the stream so buffered XML reaches the stream
                    // while it is still open.
                    if (writer != null)
                    {
                        // Flushes the writer
                        writer.Close();
                        writer = null;
                    }
                    if (fileStream != null)
                    {
                        fileStream.Close();
                        fileStream.Dispose();
                        fileStream = null;
                    }
                }

                if (successful)
                {
                    // All changes have been written to the file -- delete the backup!
                    if (File.Exists(bak))
                    {
                        File.Delete(bak);
                    }
                }
                else if (File.Exists(bak)) // Not successful
                {
                    // On Failure -- We must restore the file from the backup.
                    // This restores the content to original status prior to this function being called.
                    if (File.Exists(path))
                    {
                        // The partial file is deleted because File.Copy without overwrite refuses
                        // an existing target.
                        File.Delete(path);
                    }
                    File.Copy(bak, path);
                }
            }
            catch (Exception ex)
            {
                Logger.Log(LogLevel.MessageSeverity.Error, new MessageData(ex, ev.Document.FullNameDocument, ev.Document.GetEditorReference()));
            }
        }

        /// <summary>
        /// Hashes the UTF-8 bytes of input and renders each byte as two lowercase hex digits. For
        /// example, byte 0x0A becomes "0a", so a 16-byte MD5 digest yields 32 characters.
        /// </summary>
        private static String MD5Hash(object hasher, string input)
        {
            byte[] data = ((HashAlgorithm)hasher).ComputeHash(Encoding.UTF8.GetBytes(input));
            StringBuilder sBuilder = new StringBuilder();
            for (int i = 0; i < data.Length; i++)
                sBuilder.Append(data[i].ToString("x2"));
            return sBuilder.ToString();
        }

        // The WPF alert of a failed save sits in its own method, so that Save runs on Linux.
        private static void ShowSaveAlert(Exception exception)
        {
            // Uses the auxiliary dispatcher when one is set, otherwise the calling thread's
            // dispatcher. Invoke is synchronous, so Save waits for the notification call.
            Dispatcher disp = UIHelper.AuxDispatcher ?? Dispatcher.CurrentDispatcher;
            // In runtime mode the alert gets no owner window.
            Window window = ConfigSuite.RuntimeConfiguration.Program.IsRuntime ? null : Application.Current.MainWindow;
            disp.Invoke(
            new Action(
            delegate()
            {
                Mock.notification.Show(window,
                String.Format(StringTable.AbstractDocument_Save_Exception_Alert, exception.ToString()));
            }));
        }

        /// <summary>
        /// A null EPHC means no password is stored, so any input passes. Otherwise the digest of
        /// compare, or of EngineeringPassword when compare is null, must match EPHC. If
        /// EngineeringPassword is null, the call returns false unless EPHC is non-empty and compare
        /// is non-empty. For example, with EPHC "x", a null password and compare "abc", it returns
        /// whether MD5Hash("abc") equals "x".
        /// </summary>
        public Boolean ValidateEPHC(String compare = null)
        {
            String ephc;
            if (EPHC != null)
            {
                if ((EngineeringPassword != null) || ((EPHC != "") && (!String.IsNullOrEmpty(compare))))
                {
                    // Compare
                    MD5 hasher = MD5.Create();
                    ephc = MD5Hash(hasher, ((compare != null) ? compare : EngineeringPassword));
                    return (EPHC.Equals(ephc));
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// EngineeringPassword must be non-null, because Encoding.GetBytes throws on a null string.
        /// </summary>
        public void UpdateEPHC()
        {
            MD5 hasher = MD5.Create();
            EPHC = MD5Hash(hasher, EngineeringPassword);
        }

        public List<IEvent> EventsSerialization
        {
            get { return _eventsSerialization; }
        }

        public EventsHeaderProperties EventsHeader
        {
            get { return _eventsHeaderProperties; }
        }

        public string EngineeringPassword
        {
            get 
            { return _engineeringpassword; }
            set
            { _engineeringpassword = value; }

        }
        public String EPHC
        {   
            get { return _ephc; }
            set { _ephc = value; }
        }
        
        /// <summary>
        /// DataContractSerializer does not run the constructor, so a file without an EventsHeader
        /// element would otherwise leave the header null, which Dispose would dereference.
        /// </summary>
        [OnDeserialized]
        private void onDeserialized(StreamingContext s)
        {
            if (_eventsHeaderProperties == null)
                _eventsHeaderProperties = new EventsHeaderProperties();
        }
        #region Disposables

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private bool disposed = false;

        /// <summary>
        /// The disposed flag makes repeated calls harmless. The header is assumed non-null, which
        /// the constructor and onDeserialized provide.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    _document = null;

                    _eventsHeaderProperties.Dispose();

                    // Dispose managed resources.
                    if (_eventsSerialization != null)
                    {
                        for (int i = 0; i < _eventsSerialization.Count; i++)
                        {
                            // Each event is disposed and its slot nulled before the list is
                            // cleared. Afterwards EventsSerialization returns null, so callers
                            // must not use the object again.
                            _eventsSerialization[i].Dispose();
                            _eventsSerialization[i] = null;
                        }
                        _eventsSerialization.Clear();
                        _eventsSerialization = null;
                    }
                }

                disposed = true;
            }
        }
        #endregion

    }
}
