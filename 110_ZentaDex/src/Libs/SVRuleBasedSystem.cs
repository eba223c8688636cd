using Kernel;
using Kernel.Tag;
using System;
using Newtonsoft.Json;
using System.Collections.Generic;
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using Kernel.Messages;
using Kernel.AppClient;
using Kernel.Helpers;

namespace ZentaDex.Libs
{
    /// <summary>
    /// Methods for the rule based systems.
    /// </summary>
    [PhiSystemLibrary]
    public abstract class SVRuleBasedSystem
    {
        /// <summary>
        /// Run a rule based system.<br/>
        /// <b>Returns:</b><br/>
        /// -1: The function fail.<br/>
        /// 0: Flowchart has reach his endpoint and stops.<br/>
        /// 1: A stop tag is triggered.<br/>
        /// 2: A user request a stop from the interface.<br/>
        /// 3: Overlap with another flowchart execution 
        /// </summary>
        /// <param name="flowchartName">Name of the flowchart.</param>
        /// <returns>Function result</returns>
        [PhiFunctionComments("int RunFlowchart(string flowchartName)", "SVFunctionLibrary_SVRuleBasedSystem_Run")]
        public static int RunFlowchart(string flowchartName)
        {
            string warningMessage;
            if (Kernel.Tag.ViewerTagManager.IsRunning)
            {
                // In a remote viewer the call goes straight to the client, outside any try block.
                // An exception from the client reaches the script without being logged, and the
                // client's result is returned as it is.
                return RuleBasedSystemClient.RunFlowchart(flowchartName);
            }

            // The local handler is set from outside this class. While it is null the function
            // cannot run, so it falls through to -1 without writing any log entry.
            if (RuleBasedSystemHelper.RunFlowchartEvent != null)
            {
                try
                {
                    return RuleBasedSystemHelper.RunFlowchartEvent(flowchartName);
                }
                catch (Exception ex)
                {
                    // Only the exception message is logged, under the function name given here.
                    // The script sees just -1 and cannot tell a thrown exception from a handler
                    // that returned -1 itself.
                    warningMessage = string.Format(StringTable.SVRuleBasedSystem_Run_UnexpectedException, "RunFlowchart", ex.Message);
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, RuntimeSource.FunctionLibrary, warningMessage);
                    return -1;
                }
            }

            // The same -1 is returned when no handler is registered, so a script cannot
            // distinguish "not available" from "failed".
            return -1;
        }
        
        /// <summary>
        /// Run all flowcharts of the provided rule set.<br/>
        /// <b>Returns:</b><br/>
        /// -1: A general fail.<br/>
        /// </summary>
        /// <param name="ruleSetName">Rule set name</param>
        /// <returns>Function status result.</returns>
        [PhiFunctionComments("int RunAllFlowcharts(ruleSetName)", "SVFunctionLibrary_SVRuleBasedSystem_RunAllFlowcharts")]
        public static int RunAllFlowcharts(string ruleSetName)
        {
            string warningMessage;
            if (Kernel.Tag.ViewerTagManager.IsRunning)
            {
                // The viewer path is chosen before the handler is checked. Inside a viewer the
                // local handler is never used, even if it is set.
                return RuleBasedSystemClient.RunAllFlowcharts(ruleSetName);
            }

            if (RuleBasedSystemHelper.RunAllFlowchartsEvent != null)
            {
                try
                {
                    // The handler's return value is passed through unchanged. Only -1 is defined
                    // for this function, and any other value has whatever meaning the handler
                    // gives it.
                    return RuleBasedSystemHelper.RunAllFlowchartsEvent(ruleSetName);
                }
                catch (Exception ex)
                {
                    warningMessage = string.Format(StringTable.SVRuleBasedSystem_Run_UnexpectedException, "RunAllFlowcharts", ex.Message);
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, RuntimeSource.FunctionLibrary, warningMessage);
                    return -1;
                }
            }

            return -1;
        }

        /// <summary>
        /// Stop a running rule based system.<br/>
        /// -1: General fail<br/>
        /// 0: Flowchart has reach his endpoint and stops.<br/>
        /// 1: A stop tag is triggered.<br/>
        /// 2: A user request a stop from the interface.<br/>
        /// 3: Overlap with another flowchart execution 
        /// </summary>
        /// <param name="flowchartName">Flowchart to stop</param>
        /// <returns>Function result</returns>
        [PhiFunctionComments("int StopFlowchart(string flowchartName)", "SVFunctionLibrary_SVRuleBasedSystem_StopFlowchart")]
        public static int StopFlowchart(string flowchartName)
        {
            string warningMessage;
            if (Kernel.Tag.ViewerTagManager.IsRunning)
            {
                // Stopping follows the same routing as RunFlowchart: the client in a viewer,
                // otherwise the local handler, with -1 on exception or when no handler is set.
                return RuleBasedSystemClient.StopFlowchart(flowchartName);
            }

            if (RuleBasedSystemHelper.StopFlowchartEvent != null)
            {
                try
                {
                    return RuleBasedSystemHelper.StopFlowchartEvent(flowchartName);
                }
                catch (Exception ex)
                {
                    warningMessage = string.Format(StringTable.SVRuleBasedSystem_Run_UnexpectedException, "StopFlowchart", ex.Message);
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, RuntimeSource.FunctionLibrary, warningMessage);
                    return -1;
                }
            }

            return -1;
        }

        /// <summary>
        /// Stop all running flowcharts of the provided rule set.<br/>
        /// <b>Returns:</b><br/>
        /// -1: General fail.<br/>
        /// </summary>
        /// <param name="ruleSetName">Rule set name</param>
        /// <returns>Function status result.</returns>
        [PhiFunctionComments("int StopAll(ruleSetName)", "SVFunctionLibrary_SVRuleBasedSystem_StopAllFlowcharts")]
        public static int StopAllFlowcharts(string ruleSetName)
        {
            string warningMessage;
            if (Kernel.Tag.ViewerTagManager.IsRunning)
            {
                // Stops every flowchart of the rule set through the client, with no local fallback
                // when running inside a viewer.
                return RuleBasedSystemClient.StopAllFlowcharts(ruleSetName);
            }

            if (RuleBasedSystemHelper.StopAllFlowchartsEvent != null)
            {
                try
                {
                    return RuleBasedSystemHelper.StopAllFlowchartsEvent(ruleSetName);
                }
                catch (Exception ex)
                {
                    warningMessage = string.Format(StringTable.SVRuleBasedSystem_Run_UnexpectedException, "StopAllFlowcharts", ex.Message);
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, RuntimeSource.FunctionLibrary, warningMessage);
                    return -1;
                }
            }

            return -1;
        }

        /// <summary>
        /// Reset the assertion list for the given rule.<br/>
        /// -1: General fail<br/>
        /// </summary>
        /// <param name="ruleSetName">Name of the rule where the assertion is inserting.</param>
        /// <returns>Function status.</returns>
        [PhiFunctionComments("int ResetAssertionList(string ruleSetName)", "SVFunctionLibrary_SVRuleBasedSystem_ResetAssertionList")]
        public static int ResetAssertionList(string ruleSetName)
        {
            string warningMessage;
            if (Kernel.Tag.ViewerTagManager.IsRunning)
            {
                // The script name is ResetAssertionList, but both the client call and the local
                // handler are the "ResetAssertions" pair.
                return RuleBasedSystemClient.ResetAssertions(ruleSetName);
            }

            if (RuleBasedSystemHelper.ResetAssertionsEvent != null)
            {
                try
                {
                    return RuleBasedSystemHelper.ResetAssertionsEvent(ruleSetName);
                }
                catch (Exception ex)
                {
                    warningMessage = string.Format(StringTable.SVRuleBasedSystem_Run_UnexpectedException, "ResetAssertionList", ex.Message);
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, RuntimeSource.FunctionLibrary, warningMessage);
                    return -1;
                }
            }

            return -1;
        }

        /// <summary>
        /// Insert an assertion in the assertion list for the given rule<br/>
        /// -1: General fail<br/>
        /// </summary>
        /// <param name="ruleSetName">Name of the rule where the assertion is going to be inserted.</param>
        /// <param name="assertion">The assertion to insert.</param>
        /// <returns>Function status.</returns>
        [PhiFunctionComments("int InsertNewAssertion(string ruleSetName, string assertion)", "SVFunctionLibrary_SVRuleBasedSystem_InsertNewAssertion")]
        public static int InsertNewAssertion(string ruleSetName, string assertion)
        {
            string warningMessage;
            if (Kernel.Tag.ViewerTagManager.IsRunning)
            {
                // The single assertion is wrapped in a one-element list so it shares the
                // list-based insert with InsertNewAssertions. A null assertion is still sent, as a
                // list holding one null entry.
                return RuleBasedSystemClient.InsertAssertions(ruleSetName, new List<string> { assertion });
            }

            if (RuleBasedSystemHelper.InsertAssertionsEvent != null)
            {
                try
                {
                    // Both insert functions use the same InsertAssertionsEvent. For example,
                    // InsertNewAssertion("RS", "a") and InsertNewAssertions("RS", new List<string>
                    // { "a" }) reach the handler with the same arguments.
                    return RuleBasedSystemHelper.InsertAssertionsEvent(ruleSetName, new List<string> { assertion });
                }
                catch (Exception ex)
                {
                    warningMessage = string.Format(StringTable.SVRuleBasedSystem_Run_UnexpectedException, "InsertNewAssertion", ex.Message);
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, RuntimeSource.FunctionLibrary, warningMessage);
                    return -1;
                }
            }

            return -1;
        }


        /// <summary>
        /// Insert an assertion in the assertion list for the given rule <br/>
        /// -1: General fail
        /// </summary>
        /// <param name="ruleSetName">Name of the rule where the assertions is going to be inserted.</param>
        /// <param name="assertions">List of assertions to insert.</param>
        /// <returns>Function status.</returns>
        [PhiFunctionComments("int InsertNewAssertions(string ruleSetName, List<string> assertions)", "SVFunctionLibrary_SVRuleBasedSystem_InsertNewAssertions")]
        public static int InsertNewAssertions(string ruleSetName, List<string> assertions)
        {
            if (Kernel.Tag.ViewerTagManager.IsRunning)
            {
                // The list is passed as given, including null. Unlike DeleteAssertions, null is
                // not replaced with an empty list on either path.
                return RuleBasedSystemClient.InsertAssertions(ruleSetName, assertions);
            }

            if (RuleBasedSystemHelper.InsertAssertionsEvent != null)
            {
                try
                {
                    return RuleBasedSystemHelper.InsertAssertionsEvent(ruleSetName, assertions);
                }
                catch (Exception ex)
                {
                    string warningMessage = string.Format(StringTable.SVRuleBasedSystem_Run_UnexpectedException, "InsertNewAssertions", ex.Message);
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, RuntimeSource.FunctionLibrary, warningMessage);
                    return -1;
                }
            }

            return -1;
        }

        /// <summary>
        /// Delete an assertion in the assertion list for the given rule <br/>
        /// -1: General fail
        /// </summary>
        /// <param name="ruleSetName">Name of the rule where the assertion belongs.</param>
        /// <param name="assertion">Assertion to check and delete if it is in the list.</param>
        /// <returns>Function status.</returns>
        [PhiFunctionComments("int DeleteAssertion(string ruleSetName, string assertion)", "SVFunctionLibrary_SVRuleBasedSystem_DeleteAssertion")]
        public static int DeleteAssertion(string ruleSetName, string assertion)
        {
            string warningMessage;
            if (Kernel.Tag.ViewerTagManager.IsRunning)
            {
                // The client has a separate call for filtered deletes, so this one carries only
                // the one-element list.
                return RuleBasedSystemClient.DeleteAssertions(ruleSetName, new List<string> { assertion });
            }

            if (RuleBasedSystemHelper.DeleteAssertionsEvent != null)
            {
                try
                {
                    // Locally, one DeleteAssertionsEvent serves both list and filter deletes. Here
                    // the list holds the single assertion and the filter is null.
                    // DeleteAssertionsContaining uses the opposite shape.
                    return RuleBasedSystemHelper.DeleteAssertionsEvent(ruleSetName, new List<string> { assertion }, null);
                }
                catch (Exception ex)
                {
                    warningMessage = string.Format(StringTable.SVRuleBasedSystem_Run_UnexpectedException, "DeleteAssertion", ex.Message);
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, RuntimeSource.FunctionLibrary, warningMessage);
                    return -1;
                }
            }

            return -1;
        }

        /// <summary>
        /// Delete a list of assertions in a rule set.<br/>
        /// <br/>
        /// -1: A general fail.<br/>
        /// </summary>
        /// <param name="ruleSetName">Rule set name</param>
        /// <param name="assertions">Assertions to delete</param>
        /// <returns>Function status.</returns>
        [PhiFunctionComments("int DeleteAssertions(string ruleSetName, List<string> assertions)", "SVFunctionLibrary_SVRuleBasedSystem_DeleteAssertions")]
        public static int DeleteAssertions(string ruleSetName, List<string> assertions)
        {
            string warningMessage;
            if (Kernel.Tag.ViewerTagManager.IsRunning)
            {
                return RuleBasedSystemClient.DeleteAssertions(ruleSetName, assertions);
            }

            if (RuleBasedSystemHelper.DeleteAssertionsEvent != null)
            {
                try
                {
                    // On the local path, a null list becomes an empty list before the handler
                    // runs. That way this call never has the null list that the filtered delete
                    // sends. The viewer path above forwards assertions as given, including null.
                    if (assertions == null)
                    {
                        assertions = new List<string>();
                    }

                    // The filter is null, so only the listed assertions are targeted. With an
                    // empty list, the outcome is decided by the handler.
                    return RuleBasedSystemHelper.DeleteAssertionsEvent(ruleSetName, assertions, null);
                }
                catch (Exception ex)
                {
                    warningMessage = string.Format(StringTable.SVRuleBasedSystem_Run_UnexpectedException, "DeleteAssertions", ex.Message);
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, RuntimeSource.FunctionLibrary, warningMessage);
                    return -1;
                }
            }

            return -1;
        }

        /// <summary>
        /// Delete a list of assertions in a rule set containing a text.<br/>
        /// <br/>
        /// -1: A general fail.<br/>
        /// </summary>
        /// <param name="ruleSetName">Rule set name</param>
        /// <param name="filter">text to serch in the assertions list</param>
        /// <returns>Function status.</returns>
        [PhiFunctionComments("int DeleteAssertionsContaining(string ruleSetName, string filter)", "SVFunctionLibrary_SVRuleBasedSystem_DeleteAssertionsContaining")]
        public static int DeleteAssertionsContaining(string ruleSetName, string filter)
        {
            string warningMessage;
            if (Kernel.Tag.ViewerTagManager.IsRunning)
            {
                // Inside a viewer the filtered delete has its own client call. Locally it goes
                // through the same handler as the list deletes.
                return RuleBasedSystemClient.DeleteAssertionsContaining(ruleSetName, filter);
            }

            if (RuleBasedSystemHelper.DeleteAssertionsEvent != null)
            {
                try
                {
                    // The list argument is null and the filter text is set. This is the shape that
                    // separates a filtered delete from DeleteAssertions and DeleteAssertion, which
                    // always send a non-null list and a null filter.
                    return RuleBasedSystemHelper.DeleteAssertionsEvent(ruleSetName, null, filter);
                }
                catch (Exception ex)
                {
                    warningMessage = string.Format(StringTable.SVRuleBasedSystem_Run_UnexpectedException, "DeleteAssertions", ex.Message);
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, RuntimeSource.FunctionLibrary, warningMessage);
                    return -1;
                }
            }

            return -1;
        }

        /// <summary>
        /// Get the list of assertions in the given rule set<br/>
        /// <br/>
        /// Null in case of fail
        /// </summary>
        /// <param name="ruleSetName">The name of the rule set.</param>
        /// <returns>List of strings with the list of the assertions.</returns>
        [PhiFunctionComments("List<string> GetAssertions(string ruleSetName)", "SVFunctionLibrary_SVRuleBasedSystem_GetAssertions")]
        public static List<string> GetAssertions(string ruleSetName)
        {
            if (Kernel.Tag.ViewerTagManager.IsRunning)
            {
                // Whatever list the client returns goes to the script as it is, without being
                // checked on this side.
                return RuleBasedSystemClient.GetAssertions(ruleSetName);
            }

            // Failure here is shown as null, not -1. Scripts must test for null before using the
            // result.
            if (RuleBasedSystemHelper.GetAssertionsEvent != null)
            {
                try
                {
                    return RuleBasedSystemHelper.GetAssertionsEvent(ruleSetName);
                }
                catch (Exception ex)
                {
                    string warningMessage = string.Format(StringTable.SVRuleBasedSystem_Run_UnexpectedException, "GetAssertions", ex.Message);
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, RuntimeSource.FunctionLibrary, warningMessage);
                    // On an exception the warning is logged and null is returned. An empty list
                    // therefore comes only from the handler and is a valid result.
                    return null;
                }
            }

            return null;
        }
    }
}
