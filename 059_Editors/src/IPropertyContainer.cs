/*
 * Describes what a view returns from getPropertyForDoc. It holds items, subscribes to an engine,
 * adds and removes logical units and expressions, and keeps a settable Changed flag. It also
 * inherits change notifications, a help index and disposal.
 */
#nullable disable
using System;
using System.ComponentModel;
using System.Collections.Generic;
using Kernel;
using Kernel.Logic;
using Kernel.Engine;
using Kernel.Helpers;

namespace Editors
{
    public interface IPropertyContainer : INotifyPropertyChanged, INotifyPropertyChanging, IHelpIndex, IDisposable
    {
		IList<object> Items { get; }

        void Subscribe(IEngine e, bool activate);
		bool IsSubscribed { get; }

		void AddUnit(ILogicalUnit unit);
		void RemoveUnit(ILogicalUnit unit);

		void AddExpr(ILogicalExpr expr);
		void RemoveExpr(ILogicalExpr expr);

		void GetLogics(IList<ILogicalUnit> units);

		void Handler(int id);

		bool Changed { get; set; }
    }
}
