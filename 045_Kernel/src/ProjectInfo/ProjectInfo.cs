/*
 * Holds a project's name, GUID and version and stores them as DataContract XML. Save writes the
 * current values to a ProjectInfo folder next to the project path, and can raise the version
 * first. Open reads such a file and copies its three values into this instance. Close clears the
 * name and the shared project path. Save and Open log their errors instead of throwing them. The
 * name comes from the shared Paths state, both when the object is built and on each save, so a
 * name passed in from outside does not survive a save.
 */
using System;
using System.Runtime.Serialization;
using System.IO;
using System.Xml;

using System.ServiceModel;

using Xml = System.Xml;

using Kernel.Helpers;
using Kernel.Messages;


namespace Kernel.ProjectInfo
{
    /// <summary>
    /// Projeto.
    /// </summary>
    [DataContract(Namespace = "Kernel.ProjectInfo", Name="ProjectInfo")]
	public class ProjectInfo : IProjectInfo
	{        
        /// <summary>
        /// The DataMember names and orders set the XML element names and their sequence, so files
        /// that were saved earlier depend on them.
        /// </summary>
        [DataMember(Order = 1, Name="ProjectName")]
        private string name;
        [DataMember(Order = 2, Name="ProjectID")]
        private Guid id;
        [DataMember(Order = 3, Name="ProjectVersion")]
        private int version;

        /// <summary>
        /// Informações do Projeto.
        /// </summary>
        public static ProjectInfo Info;

        /// <summary>
        /// Nome do projeto.
        /// </summary>
        public string ProjectName
        {
            get { return name; }
        }

        /// <summary>
        /// Id do projeto.
        /// </summary>
        public Guid ProjectID
        {
            get { return id; }
        }

        /// <summary>
        /// Versão do projeto.
        /// </summary>
        public int ProjectVersion
        {
            get { return version; }
        }

        public bool CanSwitchOver
        {
            get
            {
                // Returns true only when a main server is configured and this machine's local
                // address equals it; a null or empty setting gives false.
                string servIP = ConfigSuite.ProjectSettings.ProjectSettingsHandler.DefaultMainServer;

                if(string.IsNullOrEmpty(servIP))
                    return false;

                return NetworkHelper.LocalIPAddress.Equals(ConfigSuite.ProjectSettings.ProjectSettingsHandler.DefaultMainServer);
            }
        }

        /// <summary>
        /// Construtor.
        /// </summary>
        public ProjectInfo()
        {
            // This literal is overwritten a few lines below by Paths.ProjectFile, so only the GUID
            // and the version zero last.
            name = "ProjetoQUAMELINValroVo";
            id = Guid.NewGuid();
            version = 0;

            this.name = Paths.ProjectFile;
        }

        /// <summary>
        /// Construtor.
        /// </summary>
        /// <param name="id">Id do projeto.</param>
        /// <param name="name">Nome do projeto.</param>
        /// <param name="version">Versão do projeto.</param>
        public ProjectInfo(string id, string name, int version)
        {
            // The Guid constructor throws on text that is not a valid GUID, so callers must pass a
            // well-formed id.
            this.id = new Guid(id);
            this.name = name;
            this.version = version;
        }


        /// <summary>
        /// Salva o projeto.
        /// </summary>
        /// <param name="incrementVersion">Incrementar a versão do projeto.</param>
        public void Save(bool incrementVersion = true)
        {
            try
            {
                // The name is refreshed from Paths.ProjectFile on every save, which replaces any
                // name given to the constructor.
                this.name = Paths.ProjectFile;

                string filePath = System.IO.Path.GetDirectoryName(Paths.Project);

                if (!Directory.Exists(filePath))
                    Directory.CreateDirectory(filePath);

                // Example: if the project directory is D/Proj, the file goes to
                // D/Proj/ProjectInfo/ProjectInfo.proj, with each folder created when it is
                // missing.
                filePath += Path.DirectorySeparatorChar + "ProjectInfo";

                if (!Directory.Exists(filePath))
                    Directory.CreateDirectory(filePath);

                // The version is raised before writing, so version 3 is saved as 4.
                if (incrementVersion)
                    version++;

                string file = filePath + Path.DirectorySeparatorChar + "ProjectInfo.proj";

                // FileMode.Create truncates an existing file, so each save fully replaces the
                // earlier contents.
                FileStream fs = new FileStream(file, FileMode.Create);
                DataContractSerializer ser = new DataContractSerializer(GetType());
                XmlDictionaryWriter writer = XmlDictionaryWriter.CreateTextWriter(fs);

                ser.WriteObject(writer, this);
                writer.Close();
                writer = null;
                fs.Close();
                fs.Dispose();
            }
            catch(Exception ex)
            {
                MessageData log = new MessageData(string.Format("Um erro occoreu ao tentar salvar o projeto: {0}", ex.Message), ex, "");
                // Errors are only logged, so callers get no signal that the save failed.
                Logger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, log);
            }
        }

        /// <summary>
        /// Abre o projeto.
        /// </summary>
        /// <param name="path">Caminho do projeto.</param>
        public void Open(string path)
        {
            Stream stream = null;
            XmlDictionaryReader reader = null;

            try
            {
                stream = Paths.GetStream(path, FileMode.OpenOrCreate);

                XmlDictionaryReaderQuotas quotas = new XmlDictionaryReaderQuotas();

                // The quotas allow strings up to 1 MiB, arrays up to 4 MiB and nesting 1024 levels
                // deep.
                quotas.MaxStringContentLength = 1048576;
                quotas.MaxArrayLength = 4194304;
                quotas.MaxDepth = 1024;

                reader = XmlDictionaryReader.CreateTextReader(stream, quotas);

                // If the content is not a ProjectInfo, proj is null and the next line throws; this
                // happens before any field is assigned, so the current values stay unchanged.
                ProjectInfo proj = new DataContractSerializer(GetType()).ReadObject(reader) as ProjectInfo;

                id = proj.ProjectID;
                name = proj.ProjectName;
                version = proj.ProjectVersion;

                stream.Close();
                stream.Dispose();
                stream = null;
            }
            catch(Exception ex)
            {
                MessageData log = new MessageData(string.Format("Um erro occoreu ao tentar abrir o projeto {0}: {1}", Paths.GetNameFromPath(path), ex.Message), ex, "");
                Logger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, log);
            }
            finally
            {
                // The reader and stream are closed here as well, so they are released even when
                // reading fails partway.
                if (reader != null)
                {
                    if (reader.ReadState != System.Xml.ReadState.Closed)
                    {
                        reader.Close();
                        reader = null;
                    }
                }

                if (stream != null)
                {
                    stream.Close();
                    stream.Dispose();
                    stream = null;
                }
            }
        }

        /// <summary>
        /// Fecha o projeto.
        /// </summary>
        public void Close()
        {
            // Only the name and the shared path are cleared; the id and version keep their last
            // values.
            name = "";

            Paths.Project = "";
        }
    }
}
