using System.Collections.Generic;
using Kernel.Engine;
using Kernel.Helpers.Drivers;
using Kernel.Tag;
using LibUA.Core;

namespace LibUA
{
    /// <summary>
    /// The OPC UA client session of one SVClientUaWrapper: the library client plus the tags it
    /// monitors, so that data change notifications reach the tags. A notification's client handle
    /// is the tag's position in lTagsMonitored (the handles the wrapper gives its monitored items).
    /// </summary>
    public class SVClientUa : Client
    {
        private IEngine engine;
        private readonly DriverStatus status;

        public List<ITag> lTagsMonitored = new List<ITag>();

        /// <summary>Server name, appended to the address as "Target/Path".</summary>
        public string Path { get; }

        /// <summary>Sender given to the tags on each value set; Info names the source.</summary>
        public EngineInfo EngineInfo { get; } = new EngineInfo(null);

        public IEngine Engine
        {
            get { return engine; }
            set
            {
                engine = value;
                EngineInfo.Engine = value;
            }
        }

        public SVClientUa(string target, int port, string path, int timeout, DriverStatus status)
            : base(target, port, timeout)
        {
            Path = path;
            this.status = status;
        }

        public override void NotifyDataChangeNotifications(uint subscrId, uint[] clientHandles, DataValue[] notifications)
        {
            if (clientHandles == null || notifications == null)
                return;

            lock (lTagsMonitored)
            {
                for (int i = 0; i < clientHandles.Length && i < notifications.Length; i++)
                {
                    if (clientHandles[i] >= lTagsMonitored.Count || notifications[i] == null)
                        continue;

                    ITag tag = lTagsMonitored[(int)clientHandles[i]];
                    if (tag == null)
                        continue;

                    // 192 is a good value, 0 a bad one, as in the wrapper's reads.
                    if (notifications[i].StatusCode.HasValue && notifications[i].StatusCode.Value != StatusCode.Good)
                    {
                        tag.Quality.Value = (int)EnumQuality.Bad;
                        continue;
                    }

                    tag.Quality.Value = (int)EnumQuality.Good;
                    EngineInfo.Info = tag.CommUri.Server + "_" + tag.CommUri.Group;
                    tag.SetValueWithEngineInfo(notifications[i].Value, EngineInfo);
                }
            }
        }
    }
}
