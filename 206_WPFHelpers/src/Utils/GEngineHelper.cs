/*
 * Keeps a static queue of named actions, which ExecutePendingActions runs once and then empties.
 * Adding a name replaces any earlier action under that name. Removing a name while a run is under
 * way only marks it to be skipped. If an action throws, its name is remembered. Any later run
 * whose queue holds a remembered name drops the whole queue and writes debug log entries instead
 * of running anything.
 */
using ConfigSuite;
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using Kernel.Helpers;
using Kernel.Messages;
using System;
using System.Collections.Generic;
using System.Linq;

namespace WPFHelpers.Utils
{
    public class GEngineHelper
    {
        /// <summary>
        /// Pending actions keyed by name. Each name holds at most one action, the most recently
        /// added.
        /// </summary>
        static Dictionary<String, Action> DicOpenActionsToExecute = new Dictionary<String, Action>();
        /// <summary>
        /// Set while ExecutePendingActions runs, so that RemoveOnOpenActionToExecute marks names
        /// instead of changing the dictionary during the loop.
        /// </summary>
        static Boolean bExecutingActions = false;
        /// <summary>
        /// Names to skip in the current run: ones removed during the run, plus ones already
        /// started. Cleared whenever the queue is cleared.
        /// </summary>
        static List<String> listActionsToIgnore = new List<String>();
        /// <summary>
        /// Names whose action threw. In this code they are only ever added, so such a name blocks
        /// every later run that has it queued.
        /// </summary>
        static List<String> listNoGraphicDLLs = new List<String>();

        public static void AddOnOpenActionToExecute(String name, Action oAction)
        {
            if (DicOpenActionsToExecute == null)
            {
                DicOpenActionsToExecute = new Dictionary<string, Action>();
            }
            lock (DicOpenActionsToExecute)
            {
                // Removing first lets Add replace the action, since Add would throw on a duplicate
                // key.
                if (DicOpenActionsToExecute.ContainsKey(name))
                {
                    DicOpenActionsToExecute.Remove(name);
                }
                DicOpenActionsToExecute.Add(name, oAction);
            }
        }

        public static void RemoveOnOpenActionToExecute(String name, Action oAction)
        {
            if (DicOpenActionsToExecute != null)
            {
                lock (DicOpenActionsToExecute)
                {
                    if (DicOpenActionsToExecute.ContainsKey(name))
                    {
                        // Mid-run, removal is deferred by marking the name as ignored, and the
                        // end-of-run Clear discards it.
                        if (bExecutingActions)
                        {
                            if (!listActionsToIgnore.Contains(name))
                            {
                                listActionsToIgnore.Add(name);
                            }
                        }
                        else
                        {
                            DicOpenActionsToExecute.Remove(name);
                        }
                    }
                }
            }
        }

        public static void ExecutePendingActions()
        {
            bExecutingActions = true;
            if (DicOpenActionsToExecute != null && DicOpenActionsToExecute.Count > 0)
            {
                // A queued name that failed before causes the whole queue to be discarded without
                // running anything.
                if (listNoGraphicDLLs.FirstOrDefault(sAction => DicOpenActionsToExecute.ContainsKey(sAction)) != null)
                {
                    for (int i = 0; i < listNoGraphicDLLs.Count; i++)
                    {
                        DicOpenActionsToExecute.Clear();
                        listActionsToIgnore.Clear();
                        RuntimeLogger.Log(LogLevel.MessageSeverity.Debug, new MessageData(String.Format(StringTable.MsgError_GraphicDllDoesntExist, listNoGraphicDLLs[i], NetworkHelper.LocalMachineName, NetworkHelper.LocalIPAddress, RuntimeConfiguration.Program.RemotePort), listNoGraphicDLLs[i]));
                    }
                }
                else
                {
                    String sActionwithError = "";
                    lock (DicOpenActionsToExecute)
                    {
                        try
                        {
                            for (int n = 0; n < DicOpenActionsToExecute.Count; n++)
                            {
                                // Skips names removed during this run or already started in it.
                                if (listActionsToIgnore.Contains(DicOpenActionsToExecute.Keys.ElementAt(n)))
                                {
                                    continue;
                                }

                                // The name is recorded before the call, so the catch block knows
                                // which action threw, and it is marked as started.
                                sActionwithError = DicOpenActionsToExecute.Keys.ElementAt(n);
                                listActionsToIgnore.Add(sActionwithError);
                                // Keys and Values are read at the same index n, so the action is
                                // the one stored under the key just recorded.
                                DicOpenActionsToExecute.Values.ElementAt(n)();
                            }

                            DicOpenActionsToExecute.Clear();
                            listActionsToIgnore.Clear();
                        }
                        catch (Exception ex)
                        {
                            // The failing name is remembered, and the rest of the queue is dropped
                            // rather than retried.
                            listNoGraphicDLLs.Add(sActionwithError);
                            DicOpenActionsToExecute.Clear();
                            listActionsToIgnore.Clear();

                            RuntimeLogger.Log(LogLevel.MessageSeverity.Debug, new MessageData(String.Format(StringTable.MsgError_GraphicDllDoesntExist, sActionwithError, NetworkHelper.LocalMachineName, NetworkHelper.LocalIPAddress, RuntimeConfiguration.Program.RemotePort), sActionwithError, ex));
                        }
                    }
                }
            }
            // Reached on both the normal and the failed path, because the catch block does not
            // rethrow.
            bExecutingActions = false;
        }
    }
}
