/*
 * Defines the contract of a logic expression: a logic unit that also raises property changes,
 * keeps its last result as both object and bool, writes a new value back through Write, and
 * exposes its engine and event.
 */
using Kernel;
using Kernel.Engine;
using Kernel.ProjectInfo;
using Kernel.Tag;
using Microsoft.CodeAnalysis.CSharp.Syntax;
using System;
using System.ComponentModel;

namespace Kernel.Logic
{
    /// <summary>
    /// None is 0, so an unset value means no reference.
    /// </summary>
    public enum EnumLogicalExprItemReferenceType { None, Tag, ScreenTag }

    public interface ILogicalExpr : ILogicalUnit, IDisposable, INotifyPropertyChanged
    {
        ITagProperty[] GetTagProperties(object[] lst);

        bool IsStringConstant { get; set; }
        bool Write(object newValue);
        object LastResult { get; }
        bool LastResultBool { get; }

        bool AssignValueToFirstTag { get; set; }

        bool AcceptStringConstants { get; set; }
        bool AcceptNumericConstants { get; set; }

        bool HasLanguage { get; set; }

        void RegisterOnPropertyChanged(PropertyChangedEventHandler handler);
        void UnregisterOnPropertyChanged(PropertyChangedEventHandler handler);

        /// <summary>
        /// This get-only Engine hides the settable Engine inherited from ILogicalUnit; setting it
        /// needs a cast to ILogicalUnit.
        /// </summary>
        IEngine Engine { get; }

        IEvent Event { get; }
        bool FirstExecution { get;  }
    }
}
