/*
 * Declares what a diagram item exposes: an identity, selection, connectors, execution flags,
 * assertion data, and a method taking an untyped argument to run its assertion expressions.
 */
using Kernel.Collections;
using RuleBasedSystemAdvancedEngine.Classes;
using RuleBasedSystemEditor.Properties;
using System;
using System.Collections.Generic;

namespace RuleBasedSystemEditor.Objects
{
    public interface IDiagramItem
    {
        Guid Id { get; set; }

        PHIObservableCollection<SvConnectorInfo> ConnectorsTo { get; set; }

        bool IsSelected { get; set; }

        String GetBlockLabel();

        bool LastResult { get; set; }

        bool AlreadyExecuted { get; set; }

        String ItemType { get; }

        Dictionary<string, List<Object>> AssertionVariables { get; set; }

        /// <summary>
        /// Both assertion lists are get-only, so callers can change their contents but cannot
        /// replace them.
        /// </summary>
        List<AssertionParam> AssertionsResult { get; }

        List<AssertionParam> AssertionParams { get; }

        void ExecuteAssertionsExpressions(Object oParam);
    }
}
