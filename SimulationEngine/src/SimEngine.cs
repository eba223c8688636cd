using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using ConfigSuite.Internationalization;
using Kernel.Engine;
using Kernel.Helpers;
using Kernel.Messages;
using Kernel.Tag;
using MessageSeverity = ConfigSuite.ProjectSettings.LogLevel.MessageSeverity;

namespace SimulationEngine
{
    /// <summary>
    /// Software simulator of communication: drives every tag whose communication server is
    /// "Simulation". The tag's communication text ("Simulation\tKind:Samples\tPeriod:LinearReturn:Paused",
    /// read through SimURI) gives the wave; the value moves between the tag's MinValue and MaxValue
    /// (0 and 1 for tags without limits), one sample every Period / Samples ms.
    /// </summary>
    public class SimEngine : AbstractEngine
    {
        /// <summary> A simulated tag and the sample it last received. </summary>
        private class SimItem
        {
            public ITag Tag;
            public DateTime Start;
            public long LastStep = -1;
        }

        private readonly Dictionary<ITag, SimItem> _items = new Dictionary<ITag, SimItem>();
        private readonly Random _random = new Random();
        private IListenerRule _listenerRule;

        public override string EngineName
        {
            get { return "Simulation"; }
        }

        public override bool ListensTagManagerChanges
        {
            get { return true; }
        }

        public override IListenerRule ListenerRule
        {
            get
            {
                if (_listenerRule == null)
                    _listenerRule = new CommListenerRule(EngineName, ServerType.Simulation.ToString());
                return _listenerRule;
            }
        }

        protected override void Starting()
        {
            RuntimeLogger.Log(MessageSeverity.Info, RuntimeSource.Driver, string.Format(StringTable.StartingEngine, EngineName));
            TagManager.RegisterCollectionChanged(ListenerRule, OnTagCollectionChanged);
            foreach (ITypeString tag in TagManager.RetrieveEngineTags(ListenerRule))
                AddTag(tag as ITag);

            base.Starting();
            RuntimeLogger.Log(MessageSeverity.Info, RuntimeSource.Driver, string.Format(StringTable.StartedEngine, EngineName));
        }

        protected override void Stopping()
        {
            TagManager.UnregisterCollectionChanged(ListenerRule, OnTagCollectionChanged);
            lock (_items)
                _items.Clear();
            base.Stopping();
        }

        /// <summary>
        /// Tags added (a simulation started) or removed (stopped) while running.
        /// Each entry of the change is itself the list of changed tags.
        /// </summary>
        private void OnTagCollectionChanged(object sender, NotifyCollectionChangedEventArgs changes)
        {
            if (changes.OldItems != null)
                foreach (IEnumerable list in changes.OldItems)
                    foreach (object tag in list)
                        if (tag is ITag t)
                            lock (_items)
                                _items.Remove(t);

            if (changes.NewItems != null)
                foreach (IEnumerable list in changes.NewItems)
                    foreach (object tag in list)
                        AddTag(tag as ITag);
        }

        private void AddTag(ITag tag)
        {
            if (tag == null)
                return;
            lock (_items)
                if (!_items.ContainsKey(tag))
                    _items.Add(tag, new SimItem { Tag = tag, Start = DateTime.UtcNow });
        }

        public override void ProcessTasks()
        {
            base.ProcessTasks();

            if (s_ePause != EnginePauseState.Running && s_pausedEngines.Contains(EngineName))
                return;

            List<SimItem> items;
            lock (_items)
                items = new List<SimItem>(_items.Values);

            DateTime now = DateTime.UtcNow;
            foreach (SimItem item in items)
            {
                try
                {
                    Simulate(item, now);
                }
                catch (Exception e)
                {
                    RuntimeLogger.Log(MessageSeverity.Error, new MessageData(e, TrueEngineName));
                }
            }
        }

        /// <summary>
        /// Writes the tag's sample for this moment, once per sample.
        /// </summary>
        private void Simulate(SimItem item, DateTime now)
        {
            var uri = new SimURI(item.Tag.Comm.ValueString);
            if (uri.Paused)
                return;

            int samples = Math.Max(uri.Samples, 1);
            double stepMs = uri.SimType == SimulationType.RandomNumbers ? uri.Frequency : (double)uri.Frequency / samples;
            long step = (long)((now - item.Start).TotalMilliseconds / Math.Max(stepMs, 1));
            if (step == item.LastStep)
                return;
            item.LastStep = step;

            double min = 0, max = 1;
            if (item.Tag is ITagNumeric numeric)
            {
                min = numeric.MinValue.ValueReal;
                max = numeric.MaxValue.ValueReal;
            }

            double value = min + (max - min) * Wave(uri, step, samples);
            if (item.Tag.Type == EnumTagType.Integer || item.Tag.Type == EnumTagType.Boolean)
                value = Math.Round(value);

            item.Tag.Value.ValueComm = item.Tag.Type == EnumTagType.Boolean ? (value != 0) : value;
            item.Tag.Quality.Value = (int)EnumQuality.Good;
        }

        /// <summary>
        /// Position of a sample between the minimum (0) and the maximum (1).
        /// </summary>
        private double Wave(ISimURI uri, long step, int samples)
        {
            switch (uri.SimType)
            {
                case SimulationType.Sine:
                    return (1 + Math.Sin(2 * Math.PI * (step % samples) / samples)) / 2;
                case SimulationType.SemiSineUp:
                    return Math.Sin(Math.PI * (step % samples) / samples);
                case SimulationType.SemiSineDown:
                    return 1 - Math.Sin(Math.PI * (step % samples) / samples);
                case SimulationType.RandomNumbers:
                    return _random.NextDouble();
                default:
                    if (samples < 2)
                        return 0;
                    // Linear: a ramp from the minimum to the maximum in Samples steps; with
                    // LinearReturn it ramps back down instead of jumping to the minimum.
                    if (uri.ApplyLinearReturn)
                    {
                        long period = 2 * (samples - 1);
                        long p = step % period;
                        return (double)(p < samples ? p : period - p) / (samples - 1);
                    }
                    return (double)(step % samples) / (samples - 1);
            }
        }
    }
}
