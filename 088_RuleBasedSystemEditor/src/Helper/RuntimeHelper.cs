/*
 * Static helpers for the rule-based system editor's runtime. They resolve the type of a fact tag,
 * put live tag values into expression text, turn alarm conditions into numeric state strings or
 * aggregate results, filter log messages, and rebuild a diagram item's assertion results.
 * GetFactTagType, ConvertTagValue and GetAlarmType read runtime tags through TagManager. Log and
 * ConvertTagValue read ProjectSettingsHandler. ExecuteAssertionsExpressions writes only to the
 * item passed in. The class keeps no state of its own, so the methods can be called in any order.
 */
using Kernel;
using System;
using Kernel.Tag;
using Kernel.Alarm;
using Kernel.Messages;
using ConfigSuite;
using RuleBasedSystemEditor.Properties;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using RuleBasedSystemEditor.Objects;
using RuleBasedSystemAdvancedEngine.Classes;

namespace RuleBasedSystemEditor.Helper
{
    /// <summary>
    /// Declared abstract with only static members, so it cannot be instantiated directly and just
    /// groups these helpers.
    /// </summary>
    public abstract class RuntimeHelper
    {
        /// <summary>
        /// Determine the type of the given fact tag (based on the name).
        /// </summary>
        /// <param name="tagName">The name of the tag.</param>
        /// <param name="retry">Indicates whether the conversion should be retried.</param>
        /// <returns>A human readable string with the name of the type of the tag if found, otherwise null.</returns>
        public static string GetFactTagType(string tagName, bool retry)
        {
            // A null or empty name returns null without any TagManager lookup.
            if (string.IsNullOrEmpty(tagName)) { return null; }

            var tag = TagManager.GetRuntimeTagFromTagName(tagName);
            // A dummy tag means the full name did not resolve. The method returns null unless a
            // retry is requested and the name is a dotted path that can be rebuilt.
            if (TagManager.IsDummyTag(tag))
            {
                // The recursive call below passes false, so the rebuild is tried at most once.
                if ((retry) && (tagName.Contains('.')))
                {
                    var splittedExpr = tagName.Split('.');
                    string expr = "";
                    // The lookup key is the path built so far, or the current segment while
                    // nothing has been built. For "a.b.c" the lookups are "a", then "a", then
                    // "a.b". Each lookup that resolves appends the current segment, giving
                    // "a.b.c".
                    foreach (var item in splittedExpr)
                    {
                        string check = expr;
                        if (string.IsNullOrEmpty(check)) { check = item.ToString(); }
                        var testTag = TagManager.GetRuntimeTagFromTagName(check);
                        // A segment whose lookup is null or dummy is skipped and adds nothing to
                        // the path.
                        if ((testTag == null) || (TagManager.IsDummyTag(testTag)))
                        {
                            continue;
                        }

                        string part = "";
                        // For a vector tag, the vector's sample AtomicName is used in place of the
                        // typed segment. If there is no sample, an empty part is appended.
                        var vectTag = testTag as AbstractVector;
                        if (vectTag != null)
                        {
                            var vectSample = vectTag.getSample();
                            if (vectSample != null)
                            {
                                part = vectSample.AtomicName;
                            }
                        }
                        else
                        {
                            part = item.ToString();
                        }
                        // Segments are joined with '.', and no separator goes before the first
                        // one.
                        expr = expr + (string.IsNullOrEmpty(expr) ? "" : ".") + part;
                    }
                    if (!string.IsNullOrEmpty(expr))
                    {
                        // The rebuilt path is looked up again with retry off, which prevents
                        // endless recursion. If no segment resolved, the path is empty and the
                        // method returns null.
                        return GetFactTagType(expr, false);
                    }
                }
                return null;
            }

            // A plain tag reports its own StringType.
            var typeTag = tag as ITag;
            if (typeTag != null)
            {
                return typeTag.StringType;
            }

            // A vector has no type of its own here, so the type is taken from its sample when that
            // sample is an ITag.
            if (tag is AbstractVector)
            {
                var vectSample2 = (((AbstractVector) tag).getSample() as ITag);
                if (vectSample2 != null)
                {
                    return vectSample2.StringType;
                }
            }

            // Any other tag kind gives null.
            return null;
        }

        /// <summary>
        /// Convert expression like tag1%tagvalue%:2 in a number using current tag value
        /// </summary>
        /// <param name="expression">
        /// A expression string like: tag1%tagvalue%:2
        /// Or multiple expressions like: tag1%tagvalue%:2*SIN0.25*3.14159265
        /// This can be mixed with fixed numbers like: tag1%tagvalue%:2*SIN0.25*3.14159265 +10.55
        /// </param>
        /// <returns>
        /// Return the atual evaluation based on tagname = current value
        /// </returns>
        public static string ConvertTagValue(string expression)
        {
            // A null or empty expression comes back unchanged.
            if (string.IsNullOrEmpty(expression)) { return expression; }
            // Collects the full text of every tag reference the enumerator finds and ignores null
            // entries. Duplicates stay in the list, but a second Replace for the same name changes
            // nothing.
            var tagenum = new TagEnumerator(expression, null);
            var listTags = new List<string>();
            while (tagenum.MoveNext())
            {
                if (tagenum.Current != null)
                {
                    listTags.Add(tagenum.Current.TagFull);
                }
            }
            // After the ascending sort, the loop runs from the end. A longer name that starts with
            // a shorter one is therefore replaced first. With "tag1" and "tag10", "tag10" is
            // handled before "tag1" can damage it.
            listTags.Sort();
            for (int i = listTags.Count-1; i >= 0; i--)
            {
                string tagName = listTags[i];
                string atualTagName = tagName;
                // A leading '@' is removed only for the lookup. Replace uses the original text, so
                // the '@' also disappears from the expression.
                if (atualTagName.StartsWith('@'))
                {
                    atualTagName = atualTagName.Substring(1, atualTagName.Length - 1);
                }
                // Names that do not resolve to an ITag stay in the expression as written.
                var tag = TagManager.GetRuntimeTagFromTagName(atualTagName) as ITag;
                if (tag != null)
                {
                    string fmt;
                    int decimals;
                    var tagvalue = tag.Value;
                    // A tag with no value keeps its reference in the text.
                    if (tagvalue == null)
                    {
                        continue;
                    }
                    // Floats use the project's Decimals setting. With Decimals = 2 the format is
                    // "{0:f2}", and 3.14159 becomes "3.14". The decimal separator comes from the
                    // current culture.
                    if (tagvalue.Type == EnumTagType.Float)
                    {
                        decimals = ProjectSettings.ProjectSettingsHandler.Decimals;
                        fmt = $"{{0:f{decimals.ToString()}}}";
                        fmt = string.Format(fmt, tagvalue.ValueReal);
                    }
                    else
                    {
                        // Non-float tags insert their ValueString as is.
                        fmt = tagvalue.ValueString;
                    }
                    // Replaces every occurrence of the reference, not just the first.
                    expression = expression.Replace(listTags[i], fmt);
                }

            }
            return expression;
        }

        /// <summary>
        /// Reads the alarm state of the tag named by expression.Property, for the alarm kind set in
        /// the condition's Type. Any missing piece along the way gives "-1".
        /// </summary>
        public static string GetAlarmType(RuleExpression expression)
        {
            string result = null;
            // Only TagAlarmed condition expressions are read. Any other condition returns "-1".
            var alarmedExpression = expression.ConditionExpression as RuleBasedSystemEditor.Properties.ConditionExpression.TagAlarmedConditionExpression;
            if (alarmedExpression != null)
            {
                var tag = TagManager.GetRuntimeTagFromTagName(expression.Property) as ITag;
                if (tag != null)
                {
                    string type = alarmedExpression.Type;
                    // Numeric tags pick an alarm by exact, case-sensitive Type name. An unknown
                    // name leaves the result null.
                    var numTag = tag as ITagNumeric;
                    if (numTag != null)
                    {
                        switch (type)
                        {
                            case "Hi":
                                if (numTag.LimitAlarmHi != null)
                                {
                                    if (numTag.LimitAlarmHi.AlarmState != null)
                                    {
                                        result = numTag.LimitAlarmHi.AlarmState.ValueString;
                                    }
                                }
                                break;
                            case "Lo":
                                if (numTag.LimitAlarmLo != null)
                                {
                                    if (numTag.LimitAlarmLo.AlarmState != null)
                                    {
                                        result = numTag.LimitAlarmLo.AlarmState.ValueString;
                                    }
                                }
                                break;
                            case "HiHi":
                                if (numTag.LimitAlarmHiHi != null)
                                {
                                    if (numTag.LimitAlarmHiHi.AlarmState != null)
                                    {
                                        result = numTag.LimitAlarmHiHi.AlarmState.ValueString;
                                    }
                                }
                                break;
                            case "LoLo":
                                if (numTag.LimitAlarmLoLo != null)
                                {
                                    if (numTag.LimitAlarmLoLo.AlarmState != null)
                                    {
                                        result = numTag.LimitAlarmLoLo.AlarmState.ValueString;
                                    }
                                }
                                break;
                            case "Freeze":
                                if (numTag.FreezeAlarm != null)
                                {
                                    if (numTag.FreezeAlarm.AlarmState != null)
                                    {
                                        result = numTag.FreezeAlarm.AlarmState.ValueString;
                                    }
                                }
                                break;
                            case "WatchDog":
                                if (numTag.WatchDogAlarm != null)
                                {
                                    if (numTag.WatchDogAlarm.AlarmState != null)
                                    {
                                        result = numTag.WatchDogAlarm.AlarmState.ValueString;
                                    }
                                }
                                break;
                            case "Deviation":
                                if (numTag.DeviationAlarm != null)
                                {
                                    if (numTag.DeviationAlarm.AlarmState != null)
                                    {
                                        result = numTag.DeviationAlarm.AlarmState.ValueString;
                                    }
                                }
                                break;
                        }
                    }
                    else
                    {
                        // Boolean tags support only "True" and "False", which read BooleanAlarm
                        // and BooleanAlarmFalse.
                        var boolTag = tag as ITagBool;
                        if (boolTag != null)
                        {
                            if (type == "True")
                            {
                                if (boolTag.BooleanAlarm != null)
                                {
                                    if (boolTag.BooleanAlarm.AlarmState != null)
                                    {
                                        result = boolTag.BooleanAlarm.AlarmState.ValueString;
                                    }
                                }
                            }
                            else if (type == "False")
                            {
                                if (boolTag.BooleanAlarmFalse != null)
                                {
                                    if (boolTag.BooleanAlarmFalse.AlarmState != null)
                                    {
                                        result = boolTag.BooleanAlarmFalse.AlarmState.ValueString;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Null or empty results become "-1", a value outside the 0–4 codes produced by
            // ConvertExpressionValue.
            if (string.IsNullOrEmpty(result))
            {
                return "-1";
            }
            return result;
        }

        /// <summary>
        /// Convert alarm state names to their numeric codes or evaluate aggregate functions
        /// </summary>
        /// <param name="expression">The rule expression</param>
        /// <returns>A string with the modified expression</returns>
        public static string ConvertExpressionValue(RuleExpression expression, List<AggregateFunction> aggregateFunctions, object[] oParam, Kernel.Messages.RuntimeSource runtime)
        {
            // A null expression returns an empty string. Otherwise the result starts as the
            // expression's own Value.
            string value = "";
            if (expression != null)
            {
                value = expression.Value;
                var condition = expression.Condition;

                // Only the two conditions below change the value. Every other condition returns
                // Value unchanged.
                switch (condition)
                {
                    case "Tag Alarmed":
                        // Alarm state names map to codes 0 to 4; for example "Active Ack" gives
                        // "3". Any other text passes through unchanged.
                        switch (value)
                        {
                            case "None":
                                value = "0";
                                break;
                            case "Active Unack":
                                value = "1";
                                break;
                            case "Returned Unack":
                                value = "2";
                                break;
                            case "Active Ack":
                                value = "3";
                                break;
                            case "Returned Ack":
                                value = "4";
                                break;
                        }
                        break;
                    case "Aggregate Functions":
                        if(aggregateFunctions != null)
                        {
                            if(value != null)
                            {
                                var rule = value;
                                // Matches a function by Description, ignoring case through
                                // ToUpper, and takes the first match. With no match, the function
                                // name itself is returned.
                                var func = aggregateFunctions.FirstOrDefault(a => a.Description != null && a.Description.ToUpper() == rule.ToUpper());
                                if(func != null)
                                {
                                    // The function's result replaces the value. Its inputs are
                                    // oParam and the runtime source given by the caller.
                                    value = func.Execute(oParam, runtime);
                                }
                            }
                            
                        }
                        break;
                }

            }
            return value;
        }

        /// <summary>
        /// Drops the message unless both the source-kind setting and the configured name/alias
        /// filter allow it. Otherwise it goes to the kernel runtime logger.
        /// </summary>
        public static void Log(string docFullName, bool isBasicRule, ProjectSettings.LogLevel.MessageSeverity severity, string message)
        {
            string RBSName = null;
            string RBSAlias = null;
            
            if (!string.IsNullOrEmpty(docFullName))
            {
                // Only a name containing a backslash gives a name and alias. For "Plant\Line1\x"
                // the name is "Plant" and the alias is "Line1", and later parts are ignored.
                if (docFullName.Contains('\\'))
                {
                    var split = docFullName.Split('\\');
                    if (split.Length > 1)
                    {
                        // Rule-Based System name is the first item
                        RBSName = split[0];

                        // Rule-Based System alias is the second item
                        RBSAlias = split[1];
                    }
                }
            }

            // The RuntimeLoggerSourceAll setting enables both basic and advanced sources.
            if (isBasicRule)
            {
                // Log messages only if the source is RBS itself.
                if ((!ProjectSettings.ProjectSettingsHandler.RuntimeLoggerSourceRuleBasedSystem)
                 && (!ProjectSettings.ProjectSettingsHandler.RuntimeLoggerSourceAll))
                {
                    return;
                }
            }
            else
            {
                // Log messages related to Advanced RBS only if setting enabled
                if ((!ProjectSettings.ProjectSettingsHandler.RuntimeLoggerSourceRuleBasedSystemAdvanced)
                 && (!ProjectSettings.ProjectSettingsHandler.RuntimeLoggerSourceAll))
                {
                    return;
                }
            }

            // Now search for configured rule-based systems in settings file
            bool exists = false;
            // Without a configured map, every system passes. With a map, the name must be a key
            // whose value contains the alias. A missing name or alias blocks the message.
            if (ProjectSettings.ProjectSettingsHandler.RuntimeLoggerSourceRbsConfigured != null)
            {
                if ((!string.IsNullOrEmpty(RBSName)) && (!string.IsNullOrEmpty(RBSAlias)))
                {
                    if (ProjectSettings.ProjectSettingsHandler.RuntimeLoggerSourceRbsConfigured.TryGetValue(RBSName, out var foundAlias))
                    {
                        // We found the rule-based system name
                        if (foundAlias != null)
                        {
                            // We found the rule-based system name AND the alias for it
                            exists = foundAlias.IndexOf(RBSAlias) >= 0;
                        }
                    }
                }
            }
            else
            {
                exists = true;
            }

            // Did not find the rule-based system and/or alias
            if (!exists)
            {
                return;
            }

            // The runtime source depends only on isBasicRule.
            RuntimeSource runtimeSource;
            if (isBasicRule)
            {
                runtimeSource = RuntimeSource.RuleBasedSystemBasic;
            }
            else
            {
                // Advanced RBS as runtime source
                runtimeSource = RuntimeSource.RuleBasedSystemAdvanced;
            }

            Kernel.Helpers.RuntimeLogger.Log(severity, runtimeSource, message);
        }
        
        /// <summary>
        /// Rebuilds item.AssertionsResult from oParam. oParam is either a dictionary of expressions
        /// with assertion values or a list of ready-made parameter groups. Any other value leaves
        /// only the unknown-parameter handling at the end.
        /// </summary>
        public static void ExecuteAssertionsExpressions(IDiagramItem item, object oParam)
        {
            if (item == null) { return; }
            // Clearing first makes the results reflect only this call.
            item.AssertionsResult.Clear();
            var knownparameters = new List<string>();

            var c = oParam as Dictionary<string, Tuple<Expression, List<object>>>;
            if (c != null)
            {
                foreach (var entry in c)
                {
                    Expression expr = entry.Value.Item1;
                    var values = entry.Value.Item2;
                    if ((entry.Key == null) || (expr == null))
                    {
                        continue;
                    }

                    // Each expression is wrapped in a lambda with no parameters, compiled and
                    // invoked every time. It must not refer to lambda parameters. A result that is
                    // not bool skips the entry.
                    var obj = Expression.Lambda(expr).Compile().DynamicInvoke();
                    if (!(obj is bool))
                    {
                        continue;
                    }
                    bool val = (bool)obj;

                    foreach (var assertionValue in values.OfType<AssertionValue>())
                    {
                        // One new Guid per assertion value groups all of its variables.
                        var guid = Guid.NewGuid();
                        foreach (var keyValue in assertionValue.Variables)
                        {
                            var keyString = keyValue.Key;
                            var keyVal = keyValue.Value;

                            // If a (Name, Value) pair already exists, its Result is overwritten
                            // and its first Guid kept. Later entries therefore win.
                            AssertionParam param = item.AssertionsResult.FirstOrDefault(a => (a.Name == keyString) && (a.Value == keyVal));
                            if (param == null)
                            {
                                var assertionExp = new AssertionParam(guid, keyString, keyVal, val);
                                item.AssertionsResult.Add(assertionExp);
                            }
                            else
                            {
                                param.Result = val;
                            }

                            // The names recorded here decide which configured parameters count as
                            // unknown below.
                            if (!knownparameters.Contains(keyString))
                            {
                                knownparameters.Add(keyString);
                            }
                        }
                    }
                }
            }
            else
            {
                // Each inner list becomes a group of clones that share one new Guid. They are
                // added without a duplicate check.
                var advancedParam = oParam as List<List<AssertionParam>>;
                if (advancedParam != null)
                {
                    foreach (var paramGroup in advancedParam)
                    {
                        var guid = Guid.NewGuid();
                        foreach (var assertionParam in paramGroup)
                        {
                            var assertionExp = assertionParam.Clone();
                            assertionExp.Guid = guid;
                            item.AssertionsResult.Add(assertionExp);
                            if (!knownparameters.Contains(assertionParam.Name))
                            {
                                knownparameters.Add(assertionParam.Name);
                            }
                        }
                    }
                }
            }

            // These are configured parameters whose name never appeared in this call's input.
            var unknownParams = item.AssertionParams.Where(ap => !knownparameters.Contains(ap.Name)).ToList();
            foreach (var unknownParam in unknownParams)
            {
                // A pair already present in the results is not added again.
                if (item.AssertionsResult.FirstOrDefault(a => (a.Name == unknownParam.Name) && (a.Value == unknownParam.Value)) != null)
                {
                    continue;
                }

                bool addParam = false;
                // A parameter with group partners of other names is added only if at least one
                // partner already appears in the results.
                var sameGroup = item.AssertionParams.Where(ap => (ap.Guid == unknownParam.Guid) && (ap.Name != unknownParam.Name)).ToList();
                if (sameGroup.Count != 0)
                {
                    foreach (var other in sameGroup)
                    {
                        if (item.AssertionsResult.FirstOrDefault(a => (a.Name == other.Name) && (a.Value == other.Value)) != null)
                        {
                            addParam = true;
                            break;
                        }
                    }
                }
                else
                {
                    // A lone parameter under an assertion condition gets one clone for each result
                    // of another name, taking that result's Guid. Any other lone parameter is
                    // added once.
                    var ruleexpression = item as RuleExpression;
                    if ((ruleexpression != null) && (ruleexpression.ConditionExpression is RuleBasedSystemEditor.Properties.ConditionExpression.AssertionConditionalExpression))
                    {
                        foreach (var result in item.AssertionsResult.Where(a => a.Name != unknownParam.Name).ToList())
                        {
                            var assertionExp = unknownParam.Clone();
                            assertionExp.Guid = result.Guid;
                            item.AssertionsResult.Add(assertionExp);
                        }
                    }
                    else
                    {
                        addParam = true;
                    }
                }

                if (addParam)
                {
                    // This clone keeps the configured parameter's own Guid.
                    item.AssertionsResult.Add(unknownParam.Clone());
                }
            }
        }
        
    }


}
