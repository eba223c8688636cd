/*
 * Holds one static, process-wide delegate slot per flowchart or assertion operation. Each slot
 * takes a rule set name or a document name and returns an int, except the assertion reader, which
 * returns a list of strings. Callers install a handler through the matching Register method and
 * take it out through the Unregister method; nothing here invokes the slots. Each Register first
 * strips any handler already bound to the same method and then appends the new one, so
 * re-registering replaces rather than stacks. While LogicalCompiler.ValidatingApplication is true,
 * Register calls change nothing, whereas Unregister calls still act.
 */
namespace Kernel.Helpers
{
    using System;
    using System.Collections.Generic;

    using Kernel.Logic;

    /// <summary>
    /// Only static members are declared and the class is abstract, so it is used through the type
    /// name alone and never instantiated.
    /// </summary>
    public abstract class RuleBasedSystemHelper
    {
        #region Delegates

        /// <summary>
        /// Takes the rule set name, the assertion strings and a filter string; what the int result
        /// means is left to the handler.
        /// </summary>
        public delegate int DeleteAssertions(
            string ruleSetName,
            List<string> assertions,
            string filter);

        /// <summary>
        /// The only slot type that returns data instead of an int.
        /// </summary>
        public delegate List<string> GetAssertions(string ruleSetName);

        public delegate int InsertAssertions(string ruleSetName, List<string> assertions);

        public delegate int ResetAssertions(string ruleSetName);

        /// <summary>
        /// Run-all and stop-all take a rule set name, while running or stopping a single flowchart
        /// takes a document name.
        /// </summary>
        public delegate int RunAllFlowcharts(string ruleSetName);

        public delegate int RunFlowchart(string docName);

        public delegate int StopAllFlowcharts(string ruleSetName);

        public delegate int StopFlowchart(string docName);

        #endregion
        #region Fields

        /// <summary>
        /// These are public static fields, so any code may also assign or invoke them directly,
        /// bypassing the method-level de-duplication in Register. Each stays null until a handler
        /// is attached, so an invoker must check for null. If handlers with different methods are
        /// attached, invoking the multicast delegate runs them in order and yields only the last
        /// one's return value.
        /// </summary>
        public static RunFlowchart RunFlowchartEvent;

        public static RunAllFlowcharts RunAllFlowchartsEvent;

        public static StopFlowchart StopFlowchartEvent;

        public static StopAllFlowcharts StopAllFlowchartsEvent;

        public static ResetAssertions ResetAssertionsEvent;

        public static InsertAssertions InsertAssertionsEvent;

        public static DeleteAssertions DeleteAssertionsEvent;

        public static GetAssertions GetAssertionsEvent;

        #endregion

        #region Public methods

        /// <summary>
        /// Replaces any RunFlowchart handler bound to the same method as handler, then attaches
        /// handler. Example: registering instance A's OnRun and then instance B's OnRun leaves only
        /// B's, because Method is compared and Target is not.
        /// </summary>
        public static void RegisterRunFlowchartEvent(RunFlowchart handler)
        {
            // During application validation the slot is left untouched, so handlers registered
            // then are dropped without notice.
            if (!LogicalCompiler.ValidatingApplication)
            {
                if (RunFlowchartEvent != null)
                {
                    // Reuses the unregister routine, which does the same method-based removal that
                    // the other Register methods write inline.
                    UnregisterRunFlowchartEvent(handler);
                }
                // When the slot is null this simply sets it to handler; adding a null handler to a
                // null slot leaves it null.
                RunFlowchartEvent += handler;
            }
        }

        /// <summary>
        /// Removes every handler in the slot whose Method equals handler.Method, whatever object it
        /// targets; unlike Register, this runs even while validation is in progress. A null handler
        /// throws when the slot is non-null, because handler.Method is read.
        /// </summary>
        public static void UnregisterRunFlowchartEvent(RunFlowchart handler)
        {
            if (RunFlowchartEvent != null)
            {
                // GetInvocationList returns a separate array, so removing entries from the field
                // inside the loop does not disturb the iteration.
                Delegate[] d = RunFlowchartEvent.GetInvocationList();
                for (int i = 0; i < d.Length; i++)
                {
                    Delegate e = d[i];
                    // Comparing the MethodInfo alone treats the same method on different instances
                    // as one handler, while two separately written lambdas are different methods
                    // and never match.
                    if (e.Method == handler.Method)
                    {
                        // Removing e takes out that exact entry; when the last entry goes, the
                        // slot becomes null again, which a later Register handles through its null
                        // check.
                        RunFlowchartEvent -= (RunFlowchart)e;
                    }
                }
            }
        }

        /// <summary>
        /// Same replace-then-attach steps as RegisterRunFlowchartEvent, written inline instead of
        /// through the unregister method.
        /// </summary>
        public static void RegisterRunAllFlowchartsEvent(RunAllFlowcharts handler)
        {
            if (!LogicalCompiler.ValidatingApplication)
            {
                if (RunAllFlowchartsEvent != null)
                {
                    Delegate[] d = RunAllFlowchartsEvent.GetInvocationList();
                    for (int i = 0; i < d.Length; i++)
                    {
                        Delegate e = d[i];
                        if (e.Method == handler.Method)
                        {
                            RunAllFlowchartsEvent -= (RunAllFlowcharts)e;
                        }
                    }
                }
                // Appended after the removals, so this handler runs last among the remaining ones,
                // and its int is what invoking the slot returns.
                RunAllFlowchartsEvent += handler;
            }
        }

        /// <summary>
        /// Same method-based removal as UnregisterRunFlowchartEvent, applied to the run-all slot,
        /// and likewise not gated by validation.
        /// </summary>
        public static void UnregisterRunAllFlowchartsEvent(RunAllFlowcharts handler)
        {
            if (RunAllFlowchartsEvent != null)
            {
                Delegate[] d = RunAllFlowchartsEvent.GetInvocationList();
                for (int i = 0; i < d.Length; i++)
                {
                    Delegate e = d[i];
                    if (e.Method == handler.Method)
                    {
                        RunAllFlowchartsEvent -= (RunAllFlowcharts)e;
                    }
                }
            }
        }

        /// <summary>
        /// Replace-then-attach for the single-flowchart stop slot, skipped entirely during
        /// validation.
        /// </summary>
        public static void RegisterStopFlowchartEvent(StopFlowchart handler)
        {
            if (!LogicalCompiler.ValidatingApplication)
            {
                if (StopFlowchartEvent != null)
                {
                    Delegate[] d = StopFlowchartEvent.GetInvocationList();
                    for (int i = 0; i < d.Length; i++)
                    {
                        Delegate e = d[i];
                        if (e.Method == handler.Method)
                        {
                            StopFlowchartEvent -= (StopFlowchart)e;
                        }
                    }
                }
                StopFlowchartEvent += handler;
            }
        }

        /// <summary>
        /// Strips every StopFlowchart entry sharing handler's method, regardless of its target
        /// object.
        /// </summary>
        public static void UnregisterStopFlowchartEvent(StopFlowchart handler)
        {
            if (StopFlowchartEvent != null)
            {
                Delegate[] d = StopFlowchartEvent.GetInvocationList();
                for (int i = 0; i < d.Length; i++)
                {
                    Delegate e = d[i];
                    if (e.Method == handler.Method)
                    {
                        StopFlowchartEvent -= (StopFlowchart)e;
                    }
                }
            }
        }

        /// <summary>
        /// Replace-then-attach for the stop-all slot; a handler bound to the same method on another
        /// instance is displaced.
        /// </summary>
        public static void RegisterStopAllFlowchartsEvent(StopAllFlowcharts handler)
        {
            if (!LogicalCompiler.ValidatingApplication)
            {
                if (StopAllFlowchartsEvent != null)
                {
                    Delegate[] d = StopAllFlowchartsEvent.GetInvocationList();
                    for (int i = 0; i < d.Length; i++)
                    {
                        Delegate e = d[i];
                        if (e.Method == handler.Method)
                        {
                            StopAllFlowchartsEvent -= (StopAllFlowcharts)e;
                        }
                    }
                }
                StopAllFlowchartsEvent += handler;
            }
        }

        public static void UnregisterStopAllFlowchartsEvent(StopAllFlowcharts handler)
        {
            if (StopAllFlowchartsEvent != null)
            {
                Delegate[] d = StopAllFlowchartsEvent.GetInvocationList();
                for (int i = 0; i < d.Length; i++)
                {
                    Delegate e = d[i];
                    if (e.Method == handler.Method)
                    {
                        StopAllFlowchartsEvent -= (StopAllFlowcharts)e;
                    }
                }
            }
        }

        /// <summary>
        /// Replace-then-attach for the reset slot, keyed by method as in the other Register
        /// methods.
        /// </summary>
        public static void RegisterResetAssertionsEvent(ResetAssertions handler)
        {
            if (!LogicalCompiler.ValidatingApplication)
            {
                if (ResetAssertionsEvent != null)
                {
                    Delegate[] d = ResetAssertionsEvent.GetInvocationList();
                    for (int i = 0; i < d.Length; i++)
                    {
                        Delegate e = d[i];
                        if (e.Method == handler.Method)
                        {
                            ResetAssertionsEvent -= (ResetAssertions)e;
                        }
                    }
                }
                ResetAssertionsEvent += handler;
            }
        }

        public static void UnregisterResetAssertionsEvent(ResetAssertions handler)
        {
            if (ResetAssertionsEvent != null)
            {
                Delegate[] d = ResetAssertionsEvent.GetInvocationList();
                for (int i = 0; i < d.Length; i++)
                {
                    Delegate e = d[i];
                    if (e.Method == handler.Method)
                    {
                        ResetAssertionsEvent -= (ResetAssertions)e;
                    }
                }
            }
        }

        /// <summary>
        /// Replace-then-attach for the insert slot; the loop variable is named differently but the
        /// logic matches the other Register methods.
        /// </summary>
        public static void RegisterInsertAssertionsEvent(InsertAssertions handler)
        {
            if (!LogicalCompiler.ValidatingApplication)
            {
                if (InsertAssertionsEvent != null)
                {
                    Delegate[] d = InsertAssertionsEvent.GetInvocationList();
                    for (int i = 0; i < d.Length; i++)
                    {
                        Delegate f = d[i];
                        if (f.Method == handler.Method)
                        {
                            InsertAssertionsEvent -= (InsertAssertions)f;
                        }
                    }
                }
                InsertAssertionsEvent += handler;
            }
        }

        public static void UnregisterInsertAssertionsEvent(InsertAssertions handler)
        {
            if (InsertAssertionsEvent != null)
            {
                Delegate[] d = InsertAssertionsEvent.GetInvocationList();
                for (int i = 0; i < d.Length; i++)
                {
                    Delegate f = d[i];
                    if (f.Method == handler.Method)
                    {
                        InsertAssertionsEvent -= (InsertAssertions)f;
                    }
                }
            }
        }

        /// <summary>
        /// Replace-then-attach for the delete slot, whose handlers also receive the filter string.
        /// </summary>
        public static void RegisterDeleteAssertionsEvent(DeleteAssertions handler)
        {
            if (!LogicalCompiler.ValidatingApplication)
            {
                if (DeleteAssertionsEvent != null)
                {
                    Delegate[] d = DeleteAssertionsEvent.GetInvocationList();
                    for (int i = 0; i < d.Length; i++)
                    {
                        Delegate e = d[i];
                        if (e.Method == handler.Method)
                        {
                            DeleteAssertionsEvent -= (DeleteAssertions)e;
                        }
                    }
                }
                DeleteAssertionsEvent += handler;
            }
        }

        public static void UnregisterDeleteAssertionsEvent(DeleteAssertions handler)
        {
            if (DeleteAssertionsEvent != null)
            {
                Delegate[] d = DeleteAssertionsEvent.GetInvocationList();
                for (int i = 0; i < d.Length; i++)
                {
                    Delegate e = d[i];
                    if (e.Method == handler.Method)
                    {
                        DeleteAssertionsEvent -= (DeleteAssertions)e;
                    }
                }
            }
        }

        /// <summary>
        /// Replace-then-attach for the slot that returns assertion lists; with several distinct
        /// methods attached, invoking it returns only the last handler's list.
        /// </summary>
        public static void RegisterGetAssertionsEvent(GetAssertions handler)
        {
            if (!LogicalCompiler.ValidatingApplication)
            {
                if (GetAssertionsEvent != null)
                {
                    Delegate[] d = GetAssertionsEvent.GetInvocationList();
                    for (int i = 0; i < d.Length; i++)
                    {
                        Delegate e = d[i];
                        if (e.Method == handler.Method)
                        {
                            GetAssertionsEvent -= (GetAssertions)e;
                        }
                    }
                }
                GetAssertionsEvent += handler;
            }
        }

        /// <summary>
        /// Counterpart to RegisterGetAssertionsEvent; removes every entry sharing handler's method
        /// from the GetAssertions slot, even during validation.
        /// </summary>
        public static void UnregisterGetAssertionEvent(GetAssertions handler)
        {
            if (GetAssertionsEvent != null)
            {
                Delegate[] d = GetAssertionsEvent.GetInvocationList();
                for (int i = 0; i < d.Length; i++)
                {
                    Delegate e = d[i];
                    if (e.Method == handler.Method)
                    {
                        GetAssertionsEvent -= (GetAssertions)e;
                    }
                }
            }
        }
        #endregion
    }
}
