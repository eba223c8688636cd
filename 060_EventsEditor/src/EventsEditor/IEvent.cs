using System;
using Kernel;
using Kernel.Logic;
using Kernel.Tag;

namespace EventsEditor
{
    /// <summary>
    /// Base contract shared by all event kinds. It is IDisposable, so whoever removes an event must
    /// dispose it.
    /// </summary>
    public interface IEvent : ITypeString, IReferencedObject, IDisposable
    {
        string Alias { get; set; }

        /// <summary>
        /// Index form of the action type. ActionType holds the text form, and nothing here keeps
        /// the two in step.
        /// </summary>
        int ActionTypeIndex { get; set; }

        string ActionType { get; set; }

        /// <summary>
        /// Conteúdo da expressão.
        /// </summary>
        string Expression { get; set; }
         
        /// <summary>
        /// Stored as a double next to OldTriggerValue. How the two are compared is decided outside
        /// this contract.
        /// </summary>
        double DeadBand { get; set; }

        /// <summary>
        /// O valor anterior armazenado nesta variável.
        /// </summary>
        double OldTriggerValue { get; set; }

        /// <summary>
        /// Conteúdo da expressão.
        /// </summary>
        ILogicalUnit LogicalExpression { get; set; }

        /// <summary>
        /// Descrição do erro da expressão.
        /// </summary>
        string ErrorMessageExpression { get; set; }

        /// <summary>
        /// É verdadeiro se a expressão contém erros.
        /// </summary>
        bool HasErrorExpression { get; set; }
        string Service { get; set; }
        /// <summary>
        /// Identifies the event separately from Alias, which is editable.
        /// </summary>
        Guid Id { get; set; }
        string TriggerValue { get; set; }

        string TriggerAction { get; set; }
    }
}
