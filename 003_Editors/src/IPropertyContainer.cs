/*
 * Contract for an object shown in a property grid. It lists its Items, raises change
 * notifications, carries a help index, can be subscribed to an engine and tracks a Changed flag.
 * Logical units and expressions are added and removed one at a time.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Threading;
using Kernel.Logic;

namespace Editors
{
    public interface IPropertyContainer : INotifyPropertyChanged, INotifyPropertyChanging, IHelpIndex, IDisposable
    {
        IList<object> Items { get; }

        void Config(object sender, EventArgs e);

        void Subscribe(Kernel.Engine.IEngine e, bool activate);

        bool IsSubscribed { get; }


        void AddUnit(ILogicalUnit unit);
        void AddExpr(ILogicalExpr expr);
        void RemoveUnit(ILogicalUnit unit);
        void RemoveExpr(ILogicalExpr expr);
        /// <summary>
        /// Fills the list that the caller passes in rather than returning a new one.
        /// </summary>
        void GetLogics(IList<ILogicalUnit> units);

        void Handler(int id);

        bool Changed { get; set; }

        object DispatcherObject { get; }
    }
}
