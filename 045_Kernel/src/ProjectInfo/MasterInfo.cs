namespace Kernel.ProjectInfo
{
    /// <summary>
    /// Informações do ambiente Master.
    /// </summary>
    public class MasterInfo
    {
        /// <summary>
        /// Stays null after the parameterless constructor until ProjInfo is assigned.
        /// </summary>
        private ProjectInfo project;
        private string masterIP;
        private int masterPort;


        /// <summary>
        /// Construtor.
        /// </summary>
        public MasterInfo()
        {
            // Only the IP gets a default here; the port stays 0 until set.
            masterIP = "";
        }

        /// <summary>
        /// Construtor.
        /// </summary>
        /// <param name="projectInfo">Informações do Projeto.</param>
        /// <param name="masterIP">IP do Master.</param>
        /// <param name="masterPort">Porta do Master.</param>
        public MasterInfo(ProjectInfo projectInfo, string masterIP, int masterPort)
        {
            // The reference is stored as given, so later changes to that ProjectInfo show through
            // here.
            project = projectInfo;
            this.masterPort = masterPort;
            this.masterIP = masterIP;
        }


        /// <summary>
        /// Informações do Projeto.
        /// </summary>
        public ProjectInfo ProjInfo
        {
            get { return project; }
            set { project = value; }
        }

        /// <summary>
        /// IP do Master.
        /// </summary>
        public string MasterIP
        {
            get { return masterIP; }
            set { masterIP = value; }
        }

        /// <summary>
        /// Porta do Master.
        /// </summary>
        public int MasterPort
        {
            get { return masterPort; }
            set { masterPort = value; }
        }
    }
}
