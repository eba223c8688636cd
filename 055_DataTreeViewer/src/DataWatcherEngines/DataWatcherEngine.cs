/*
 * A kernel engine that keeps the owning DataWatcher in a field, only delegates start and stop to
 * the base class, and reports a fixed engine name.
 */
using System;
using Kernel.Engine;

namespace DataWatcherEngines
{
    [Serializable]
    internal class DataWatcherEngine : AbstractEngine
    {
        private object owner;

        public DataWatcherEngine(DataTreeViewer.DataWatcher dataWatcher)
        {
            owner = dataWatcher;
        }

        protected override void Starting()
        {
            base.Starting();
        }

        protected override void Stopping()
        {
            base.Stopping();
        }

        public override string EngineName
        {
            get
            {
                return "DataWatcher";
            }
        }
    }
}
