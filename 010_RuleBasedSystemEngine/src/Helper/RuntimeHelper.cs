/*
 * Links compiled rule actions back to the engine and builds their action lambdas. ExecuteAction
 * raises the static ExecuteActionEvent with a rule name and its fact, and does nothing when no
 * handler is attached. CreateLambaExpressionAction picks a LambaExpressionHelper method by arity,
 * closes it over IContext, the action type and the fact types, and invokes it statically to obtain
 * the lambda.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Reflection;

using NRules.RuleModel;

using Kernel.Helpers;

using RuleBasedSystemEditor.Helper;


namespace RuleBasedSystemEngine.Helper
{
    public class RuntimeHelper
    {
        public delegate void ExecuteActionHandler(String ruleName, object fact);

        /// <summary>
        /// Static, so every subscriber receives every action call, whichever object subscribed.
        /// </summary>
        public static event ExecuteActionHandler ExecuteActionEvent;

        public static void ExecuteAction(String rule, Object fact)
        {
            if (ExecuteActionEvent != null)
            {
                ExecuteActionEvent(rule, fact);
            }
        }

        /// <summary>
        /// Example: two fact types select GetActionExpression3, closed over IContext, actionType,
        /// types[0] and types[1], and invoke it with the string ExecuteAction2; the result is null
        /// when the method returns something that is not a LambdaExpression.
        /// </summary>
        public static LambdaExpression CreateLambaExpressionAction(Type actionType, List<Type> types)
        {
            return CreateGenericMethod(typeof(LambaExpressionHelper).
                GetMethod("GetActionExpression" + (types.Count + 1).ToString()), actionType, types).
                Invoke(null, new Object[] { "ExecuteAction" + types.Count.ToString() }) as LambdaExpression;
        }

        /// <summary>
        /// Handles zero to eight fact types, placing IContext and the action type ahead of the fact
        /// types in their list order; any other count returns null.
        /// </summary>
        private static MethodInfo CreateGenericMethod(MethodInfo method, Type actionType, List<Type> types)
        {
            switch (types.Count + 1)
            {
                case 1:
                    {
                        return method.MakeGenericMethod(typeof(IContext), actionType);
                    }
                case 2:
                    {
                        return method.MakeGenericMethod(typeof(IContext), actionType, types[0]);
                    }
                case 3:
                    {
                        return method.MakeGenericMethod(typeof(IContext), actionType, types[0], types[1]);
                    }
                case 4:
                    {
                        return method.MakeGenericMethod(typeof(IContext), actionType, types[0], types[1], types[2]);
                    }
                case 5:
                    {
                        return method.MakeGenericMethod(typeof(IContext), actionType, types[0], types[1], types[2], types[3]);
                    }
                case 6:
                    {
                        return method.MakeGenericMethod(typeof(IContext), actionType, types[0], types[1], types[2], types[3], types[4]);
                    }
                case 7:
                    {
                        return method.MakeGenericMethod(typeof(IContext), actionType, types[0], types[1], types[2], types[3], types[4], types[5]);
                    }
                case 8:
                    {
                        return method.MakeGenericMethod(typeof(IContext), actionType, types[0], types[1], types[2], types[3], types[4], types[5], types[6]);
                    }
                case 9:
                    {
                        return method.MakeGenericMethod(typeof(IContext), actionType, types[0], types[1], types[2], types[3], types[4], types[5], types[6], types[7]);
                    }
                default:
                    {
                        return null;
                    }
            }
        }
    }
}
