using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using ConfigSuite.ProjectSettings.LogLevel;
using Editors;
using EventsEditor.EventKernel;
using Kernel.Helpers;
using Kernel.Logic;
using Kernel.Messages;

namespace EventsEditor
{
    /// <summary>
    /// Data contract for serializing/deserializing the event list
    /// </summary>
    [DataContract(Name = "EventsList_Contract", Namespace = "EventsEditor")]
    [KnownType(typeof(EventCalendar))]
    [KnownType(typeof(EventDailyCalendar))]
    [KnownType(typeof(EventWeeklyCalendar))]
    [KnownType(typeof(EventMonthlyCalendar))]
    [KnownType(typeof(EventMonthlyDaysCalendar))]
    [KnownType(typeof(EventMonthlyOnCalendar))]
    [KnownType(typeof(EventInterval))]
    [KnownType(typeof(EventTagTrigger))]
    [KnownType(typeof(EventCondition))]
    [KnownType(typeof(EventInterval))]
    [KnownType(typeof(LogicalUnit))]
    [KnownType(typeof(LogicalExpr))]
    [KnownType(typeof(IEvent))]
    
    public class EventsList_Contract : IDisposable
    {
        /// <summary>
        /// The DataMember names are the XML element names in saved files, so renaming them stops
        /// existing files from loading.
        /// </summary>
        [DataMember(Name = "EPHC")]
        private string _EPHC;

        [DataMember(Name = "EventsList")]
        public List<IEvent> _eventsSerialization;

        [DataMember(Name = "EventsHeader")]
        private EventsHeaderProperties _eventsHeader;

        [DataMember(Name = "EngineeringPassword")]
        private string _engineeringPassword;


        private EventsDocument _document;

        /// <summary>
        /// Save logs failures through this document, so it must be set before saving.
        /// </summary>
        public EventsDocument Document
        {
            get { return _document; }
            set { _document = value; }
        }

        public EventsList_Contract()
        {
            _eventsSerialization = new List<IEvent>();
            _eventsHeader = new EventsHeaderProperties();
        }

        /// <summary>
        /// Save the events list into the specified file
        /// </summary>
        /// <param name="path"></param>
        public void Save(string path)
        {
            // This never throws. Failures are logged, and the previous file is restored when a
            // backup existed.
            SafeWrite(path, this);
        }

        /// <summary>
        /// Safe write method, keeps a backup of the existing file and restores it if the write fails
        /// </summary>
        /// <param name="sFileName"></param>
        /// <param name="oSerializable"></param>
        private static void SafeWrite(object sFileName, object oSerializable)
        {
            XmlDictionaryWriter oWriter = null;
            FileStream oStream = null;
            string sDestBackupFilename;
            bool bException = false;

            try
            {
                // The folder is created first so the backup copy and the write have a target. This
                // does nothing if the folder already exists.
                Directory.CreateDirectory(Paths.GetFolderFromPath((string)sFileName));

                // The backup sits next to the file with ".bak" appended, e.g. "events.xml" becomes
                // "events.xml.bak".
                sDestBackupFilename = string.Format("{0}.bak", sFileName);

                //make backup of existing file
                if (File.Exists((string)sFileName))
                {
                    //check pre file
                    if (File.Exists(sDestBackupFilename))
                    {
                        //delete pre file
                        File.Delete(sDestBackupFilename);
                    }

                    //create temporary backup
                    File.Copy((string)sFileName, sDestBackupFilename);
                }

                // The inner try keeps the writer and stream cleanup and the revert decision apart
                // from the outer catch, which swallows everything.
                try
                {
                    //create empty file
                    File.WriteAllText((string)sFileName, string.Empty);
                    //create filestream
                    oStream = new FileStream((string)sFileName, FileMode.OpenOrCreate);
                    //create writer

                    oWriter = XmlDictionaryWriter.CreateTextWriter(oStream);

                    //serialize it to xml
                    new DataContractSerializer(oSerializable.GetType()).WriteObject(oWriter, oSerializable);
                }
                catch (ThreadAbortException)
                {
                    // An aborted thread counts as a failed write, so the backup is restored, but
                    // nothing is logged for it.
                    bException = true;
                }
                catch (Exception ex)
                {
                    bException = true;
                    // Logging casts the object back to EventsList_Contract and reads Document, so
                    // a null Document makes this line throw into the outer catch.
                    Logger.Log(MessageSeverity.Critical, new MessageData(ex, ((EventsList_Contract)oSerializable).Document.FullNameDocument, ((EventsList_Contract)oSerializable).Document.GetEditorReference()));
                }
                finally
                {
                    //release and delete resources
                    if (oWriter != null)
                    {
                        // The writer is closed before the stream so its buffered XML reaches the
                        // stream first.
                        oWriter.Close();
                        oWriter = null;
                    }

                    if (oStream != null)
                    {
                        oStream.Close();
                        oStream = null;
                    }
                }

                //something went wrong -> revert
                if (bException)
                {
                    //check backup
                    if (File.Exists(sDestBackupFilename))
                    {
                        //remove broken new file
                        if (File.Exists((string)sFileName))
                        {
                            // The revert happens only when a backup was made. A failed first save
                            // leaves the partly written file in place.
                            File.Delete((string)sFileName);
                        }

                        //revert backup
                        File.Copy(sDestBackupFilename, (string)sFileName);
                    }
                }
                else
                {
                    //remove temporary backup
                    if (File.Exists(sDestBackupFilename))
                    {
                       // The backup is deleted only after a complete write.
                       File.Delete(sDestBackupFilename);
                    }
                }
            }
            catch (Exception x)
            {
                Logger.Log(MessageSeverity.Critical, new MessageData(x, ((EventsList_Contract)oSerializable).Document.FullNameDocument, ((EventsList_Contract)oSerializable).Document.GetEditorReference()));
               //finish the try --> no exception outside
            }
        }

        /// <summary>
        /// Create an md5 sum of a string
        /// </summary>
        /// <param name="md5Hash"></param>
        /// <param name="input"></param>
        /// <returns></returns>
        private static string Md5Sum(object md5Hash, object input)
        {
            // Convert the input string to a byte array and compute the hash.
            byte[] data = ((HashAlgorithm)md5Hash)
                .ComputeHash(Encoding.UTF8.GetBytes((string)input));

            // Create a new Stringbuilder to collect the bytes
            // and create a string.
            StringBuilder sBuilder = new StringBuilder();

            // Loop through each byte of the hashed data 
            // and format each one as a hexadecimal string.
            for (int i = 0; i < data.Length; i++)
            {
                // "x2" gives two lowercase hex digits per byte, so a 16-byte MD5 hash becomes 32
                // characters.
                sBuilder.Append(data[i].ToString("x2"));
            }

            // Return the hexadecimal string.
            return sBuilder.ToString();
        }

        /// <summary>
        /// Validate the EPHC given as a parameter, if we specify no EPHC, just validate if there is any
        /// </summary>
        /// <param name="compare"></param>
        /// <returns></returns>
        public bool ValidateEPHC(string compare = null)
        {
            // A list without a stored hash always validates.
            if (EPHC == null)
            {
                return true;
            }

            // A stored non-empty hash with no password and no value to compare always fails.
            if (EngineeringPassword == null && EPHC != "" && string.IsNullOrEmpty(compare))
            {
                return false;
            }

            // Create a new instance of the MD5 object.
            MD5 md5Hash = MD5.Create();

            // compare wins over the password. An empty compare string is hashed as is, because ??
            // only replaces null.
            string checksum = Md5Sum(md5Hash, compare ?? EngineeringPassword ?? string.Empty);

            // Verify the hashes
            if (!EPHC.Equals(checksum))
            {
                return false;
            }

            return true;
        }


        /// <summary>
        /// Update the EPHC of the list
        /// </summary>
        public void UpdateEPHC()
        {
            // Create a new instance of the MD5 object.
            MD5 md5Hash = MD5.Create();

            // This must be called after the password changes, or ValidateEPHC compares against the
            // old hash. A null password reaches Encoding.UTF8.GetBytes, which throws.
            EPHC = Md5Sum(md5Hash, EngineeringPassword);
        }

        public List<IEvent> EventsSerialization
        {
            get { return _eventsSerialization; }
        }

        public EventsHeaderProperties EventsHeader
        {
            get { return _eventsHeader; }
        }

        /// <summary>
        /// The engineering password of the event file
        /// </summary>
        public string EngineeringPassword
        {
            get => _engineeringPassword;
            set => _engineeringPassword = value;
        }

        /// <summary>
        /// The Engineering password hash of the event file
        /// </summary>
        public string EPHC
        {
            get => _EPHC;
            set => _EPHC = value;
        }

        #region Deserialize

        /// <summary>
        /// Method executed while deserialization and initialises every field that is not serialized
        /// </summary>
        /// <param name="c"></param>
        [OnDeserialized]
        private void Initialize(StreamingContext c)
        {
            // Deserialization does not run the constructor, so a file without EventsHeader would
            // otherwise leave it null.
            if (_eventsHeader == null)
            {
                _eventsHeader = new EventsHeaderProperties();
            }

        }

        #endregion

        #region IDisposable

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private bool _disposed;

        protected virtual void Dispose(bool disposing)
        {
            // Repeated Dispose calls do nothing.
            if (_disposed)
            {
                return;
            }

            if (disposing)
            {
                // The document is only released here, not disposed.
                _document = null;

                if (_eventsHeader != null)
                {
                    _eventsHeader.Dispose();
                }

                if (_eventsSerialization != null)
                {
                    for (int i = 0; i < _eventsSerialization.Count; i++)
                    {
                        // Each event is disposed before its slot is cleared. A null entry in the
                        // list would throw here.
                        _eventsSerialization[i].Dispose();
                        _eventsSerialization[i] = null;
                    }

                    _eventsSerialization.Clear();
                    _eventsSerialization = null;
                }
            }

            _disposed = true;
        }

        #endregion
    }
}
