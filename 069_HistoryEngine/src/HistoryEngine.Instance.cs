using HistoryEditor;
using Kernel;
using Kernel.Engine;
using Kernel.History;

namespace HistoryEngine
{
    public partial class HistoryEngine : AbstractEngine
    {
        #region singleton
        /// <summary>
        /// Static instance for singleton.
        /// </summary>
        internal static HistoryEngine Instance;
        #endregion
    }
}
