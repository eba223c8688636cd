/*
 * Defines an event that names its sender's engine info and its target engine. It carries an id, an
 * info object and an auxiliary string, can be set, tested and cleared, and is passed to its
 * handler's ProcessEvent.
 */
using Kernel.Engine;
using Kernel.Messages;
using Kernel.ProjectInfo;
using System;
using System.Collections.Generic;

namespace Kernel.Tag
{
    public interface IEvent : IDisposable
    {
        IEventHandler Handler { get; set; }
        Object Info { get; set; }
        int Id { get; set; }
        EngineInfo From { get; set; }
        IEngine To { get; set; }
        void Set();
        bool IsSet();
        void Clear();

        string Aux { get; set; }

        List<String> ViewerIds { get; set; }
    }

    public interface IEventHandler
    {
        void ProcessEvent(IEvent ev);
    }
}
