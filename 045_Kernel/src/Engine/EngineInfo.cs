/*
 * Pairs an engine reference with a free-form info string, the type a tag event uses for its From
 * side.
 */
using System;
using System.Management;
using Kernel.Tag;
using System.Diagnostics.Metrics;

namespace Kernel.Engine
{
    public class EngineInfo : IDisposable
    {
        private IEngine engine;
        private string info;

        public EngineInfo(IEngine eng)
        {            
            engine = eng;
        }

        /// <summary>
        /// Engine对象
        /// </summary>
        public IEngine Engine
        {
            get { return engine; }
            set { engine = value; }
        }

        /// <summary>
        /// 引擎信息
        /// </summary>
        public string Info
        {
            get { return info; }
            set { info = value; }
        }

        /// <summary>
        /// Only drops both references and does not dispose the engine, so Engine and Info read null
        /// until set again.
        /// </summary>
        public void Dispose()
        {
            engine = null;
            info = null;
        }
        
    }
}
