/*
 * Saves an OPCHDAProperties object, the contract's only data member, as XML through
 * DataContractSerializer. Before writing, Save copies any existing file to a ".bak" backup. If the
 * write fails after the file has been emptied, the backup is copied back over the file; otherwise
 * the backup is deleted. Document is read only to build the log entry when a save fails. Dispose
 * drops that reference and disposes the properties object.
 */
using System;
using System.IO;
using System.Xml;
using System.Windows.Markup;
using System.Runtime.Serialization;

using OPCHDAClientEditor.OPCHDAKernel;

using ConfigSuite;
using Kernel.Helpers;
using Kernel.Messages;

namespace OPCHDAClientEditor
{
	[DataContract(Name = "OPCHDA_Contract", Namespace = "OPCHDAClientEditor")]
	[KnownType(typeof(IOPCHDAItem))]
	[KnownType(typeof(OPCHDAItemProperties))]
	[KnownType(typeof(OPCHDAProperties))]
	[KnownType(typeof(IOPCHDA))]
	public class OPCHDA_Contract : IDisposable
    {
		/// <summary>
		/// Only this field is serialized; Document and the disposed flag are not written.
		/// </summary>
		[DataMember(Name = "OPCHDA")]		
		private OPCHDAProperties serializationOPCHDA;

        private OPCHDADocument document;
        public OPCHDADocument Document
        {
            get { return document; }
            set { document = value; }
        }
        private bool disposed = false;
        public OPCHDA_Contract()
        {
            this.serializationOPCHDA = new OPCHDAProperties();
        }
        #region Save OPCHDAExplorer XML to file

        public void Save(string path)
        {
			OPCHDA_Contract.Save(path, this);
        }
        private static void Save(string path, OPCHDA_Contract contract)
        {
			FileStream stream = null;
            XmlDictionaryWriter writer = null;
			bool create = false;
			// For example, a path of "a.xml" gives the backup "a.xml.bak".
			string backup = string.Format("{0}.bak", path);
            // Any older backup is deleted first because File.Copy here does not overwrite.
            if (System.IO.File.Exists(path)) {
				if(System.IO.File.Exists(backup))
					System.IO.File.Delete(backup);
				System.IO.File.Copy(path, backup);
            }
            try {
                string newPath = Paths.GetFolderFromPath(path);
                if (System.IO.Directory.Exists(newPath) == false)                    
                    System.IO.Directory.CreateDirectory(newPath);

				// From here on, a true value means the file was emptied but not fully rewritten,
				// and the finally block then restores it from the backup.
				create = true;
                // The file is emptied because FileMode.OpenOrCreate does not truncate, so bytes
                // from a longer earlier file would otherwise stay after the new XML.
                System.IO.File.WriteAllText(path, string.Empty);

				stream = new FileStream(path, FileMode.OpenOrCreate);
				writer = XmlDictionaryWriter.CreateTextWriter(stream);
				// Write to the file.				
				DataContractSerializer serializer = new DataContractSerializer(contract.serializationOPCHDA.GetType());
				// The root element is the properties object itself, not this contract.
				serializer.WriteObject(writer, contract.serializationOPCHDA);
				writer.Close();
				create = false;
				// Writer and stream are set to null once closed so that the finally block does not
				// close them a second time.
				writer = null;
				stream.Close();
				stream.Dispose();
				stream = null;
			}
			catch (System.Threading.ThreadAbortException) {

			}
			catch (Exception e) {
				// Document is dereferenced to build the log entry, so it needs to be set before
				// Save is called.
				Logger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, new MessageData(e, contract.Document.FullNameDocument, contract.Document.GetEditorReference()));
			}
            finally {
                if (writer != null) {
                    writer.Close();
                    writer = null;
                }
                if (stream != null) {
                    stream.Close();
                    stream.Dispose();
                    stream = null;
                }

				// Restoring only happens if a backup exists, meaning a file was already there
				// before the save began.
				if (create) {
					if (System.IO.File.Exists(string.Format("{0}.bak", path))) {
						if (System.IO.File.Exists(path))
							System.IO.File.Delete(path);
						System.IO.File.Copy(string.Format("{0}.bak", path), path);
					}
				}
				else {
					// This branch also runs when the failure came before the file was emptied, and
					// the original file is still untouched in that case.
					if (System.IO.File.Exists(backup))
						System.IO.File.Delete(backup);
				}
			}
        }
        #endregion Save OPCHDAExplorer XML to file
        public OPCHDAProperties OPCHDASerialization
        {
            get { return serializationOPCHDA; }
            set { serializationOPCHDA = value; }
        }
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
        protected virtual void Dispose(bool disposing)
        {
            // The flag makes repeated Dispose calls do nothing.
            if (!this.disposed)
            {
                if (disposing)
                {
                    this.document = null;
                    this.serializationOPCHDA.Dispose();
                }
                this.disposed = true;
            }
        }
    }
}
