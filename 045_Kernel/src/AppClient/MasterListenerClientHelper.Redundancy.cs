using Kernel.Helpers;
using Kernel.ProjectInfo;

namespace Kernel.AppClient
{
    /// <summary>
    /// What the redundancy server window asks of the listener: whether it answers, switch master.
    /// </summary>
    public partial class MasterListenerClientHelper
    {
        /// <summary>
        /// True when a stub to the listener can be built (the cached one, or a new one).
        /// </summary>
        public bool Connected
        {
            get
            {
                try
                {
                    return Client != null;
                }
                catch
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Makes the partner (the running project's other address) the master of the local server.
        /// </summary>
        public void SwitchMasterListener()
        {
            object[] info = GetRunningProjectInfo();
            var master = HasMasterConfigured();
            // An empty array is a failed call; no master configured leaves nothing to switch.
            if (info.Length < 6 || master.Key == System.Guid.Empty)
            {
                return;
            }

            string ip1 = info[2] as string;
            string partner = NetworkHelper.GetLocalIpAddresses().Contains(ip1) ? info[3] as string : ip1;
            var project = new Kernel.ProjectInfo.ProjectInfo(master.Key.ToString(), info[1] as string, master.Value);
            SetMasterServer(project, partner, System.Convert.ToInt32(info[4]));
        }
    }
}
