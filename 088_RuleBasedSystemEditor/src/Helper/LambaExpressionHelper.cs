/*
 * Builds System.Linq.Expressions trees from rule-editor condition rows and compiles them into
 * boolean predicates. It also builds action lambdas that call a method chosen by name. For each
 * condition row, the private CreateExpression gets the left operand from LambdaLeft, the right
 * operand from LambdaRigth and the comparison from LambdaQuery. The callers then fold the rows
 * left to right with And, AndAlso or Or, and the parenthesised variant also handles group-marker
 * rows. While it builds left operands, LambdaLeft appends each parameter type it meets to the
 * caller's typesUsed list. The body must therefore be built before CreateLambaExpression, which
 * turns that list into a Func delegate type. Parse and comparison failures are logged and return
 * null, and a null row is left out of the combined tree.
 */
using ConfigSuite;
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using Kernel.Helpers;
using Kernel.Messages;
using Kernel.Tag;
using RuleBasedSystemEditor.Objects;
using RuleBasedSystemEditor.Properties;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Threading;

namespace RuleBasedSystemEditor.Helper
{
    /// <summary>
    /// All members are static and the class holds no fields. The only state shared between calls is
    /// the lists and dictionaries passed in, and LambdaLeft adds to typesUsed.
    /// </summary>
    public class LambaExpressionHelper
    {
        #region Static methods

        /// <summary>
        /// Create the Lambda Expression.
        /// </summary>
        /// <param name="dicParamters"></param>
        /// <param name="filterExpression"></param>
        /// <param name="types"></param>
        /// <param name="typesUsed"></param>
        /// <returns></returns>
        public static LambdaExpression CreateLambaExpression(Dictionary<string, ParameterExpression> dicParamters, Expression filterExpression, List<Type> types, List<Type> typesUsed)
        {
            // A list of 1 to 9 types yields a Func type whose last type argument is bool. An empty
            // list, or one with more than 9 types, yields null, and the method then returns null.
            Type funcType = CreateLambdaType(typesUsed);

            if (funcType != null)
            {
                var parameters = new List<ParameterExpression>();

                // Parameters are collected in typesUsed order so that they line up with the Func
                // type arguments. Each one is matched by the type's Name against the dictionary
                // keys; for example, typesUsed [Pump, Valve] with keys "Pump" and "Valve" gives
                // (Pump, Valve) => filter. If a type has no matching key, its parameter is
                // skipped, and Expression.Lambda then throws because the parameter count no longer
                // matches the delegate.
                foreach (Type type in typesUsed)
                {                
                    if (dicParamters != null)
                    {
                        // A default KeyValuePair has a null Key, so a null Key here means no entry
                        // matched.
                        var kvpFact = dicParamters.FirstOrDefault(k => k.Key == type.Name);

                        if (kvpFact.Key != null)
                            parameters.Add(kvpFact.Value);
                    }
                }

                // The filter body must be bool-typed, because every Func built by CreateLambdaType
                // returns bool.
                return Expression.Lambda(funcType, filterExpression, parameters.ToArray());
            }

            return null;
        }

        /// <summary>
        /// Create an Expression Block.
        /// </summary>
        /// <param name="dicParamters"></param>
        /// <param name="facts"></param>
        /// <param name="expressions"></param>
        /// <param name="typesUsed"></param>
        /// <param name="svConnectors"></param>
        /// <param name="aggregateFunctions"></param>
        /// <param name="isBasicRule"></param>
        /// <param name="oParam"></param>
        /// <returns></returns>
        public static Expression CreateExpressionBlock(Dictionary<string, ParameterExpression> dicParamters, List<Fact> facts, List<RuleExpression> expressions, List<Type> typesUsed, List<SvConnectorsTo> svConnectors, List<AggregateFunction> aggregateFunctions, bool isBasicRule, object[] oParam)
        {
            // This running tree grows by one row at a time. A row whose condition cannot be built
            // returns null and leaves the tree unchanged.
            Expression parentExpression = null;

            foreach (RuleExpression expression in expressions)
            {
                // The returned value already contains the previous tree combined with the new row,
                // so it replaces the accumulator rather than being added to it.
                Expression newExpression = CreateExpression(facts, parentExpression, expression, dicParamters, typesUsed, svConnectors, aggregateFunctions, isBasicRule, oParam);

                if (newExpression != null)
                    parentExpression = newExpression;
            }

            // The result is null when the list is empty or no row produced a condition.
            return parentExpression;
        }

        /// <summary>
        /// Create an Expression.
        /// </summary>
        /// <param name="facts"></param>
        /// <param name="parentExpression"></param>
        /// <param name="expression"></param>
        /// <param name="dicParamters"></param>
        /// <param name="typesUsed"></param>
        /// <param name="svConnectors"></param>
        /// <param name="aggregateFunctions"></param>
        /// <param name="isBasicRule"></param>
        /// <param name="oParam"></param>
        /// <returns></returns>
        private static Expression CreateExpression(List<Fact> facts, object parentExpression, object expression, Dictionary<string, ParameterExpression> dicParamters, List<Type> typesUsed, List<SvConnectorsTo> svConnectors, List<AggregateFunction> aggregateFunctions, bool isBasicRule, object[] oParam)
        {
			// Builds the single comparison for this row first, then folds it into the running
			// tree.
			Expression newExpression = CreateExpression(facts, expression, dicParamters, typesUsed, aggregateFunctions, isBasicRule, oParam);

            // The casts are needed because this overload receives the running tree and the row as
            // object.
            return CreateExpressionBlock(newExpression, (Expression)parentExpression, (RuleExpression)expression, svConnectors);
        }

        /// <summary>
        /// Folds one row's condition into the running tree, taking the operator from the
        /// SvConnectorsTo entry that lists this row. The fold runs left to right with no
        /// precedence, so rows a, b (Or), c (And) give (a Or b) And c. A null new condition returns
        /// null, and the caller then keeps its previous tree.
        /// </summary>
        public static Expression CreateExpressionBlock(Expression newExpression, Expression parentExpression, RuleExpression expression, List<SvConnectorsTo> svConnectors)
        {
            if (newExpression != null)
            {
                // Not negates only this row's condition, before it is joined to the tree.
                if (expression.Not)
                    newExpression = Expression.Not(newExpression);
            
                if (parentExpression == null)
                    parentExpression = newExpression;

                else
                {
                    // The first connector whose ItemsConnecting contains this row decides the
                    // operator. svConnectors must be non-null once a running tree exists.
                    var svConnectorsTo = svConnectors.FirstOrDefault(c => c.ItemsConnecting.Contains(expression));

                    // The text is compared case-insensitively through ToUpper. Any other operator
                    // text, and a row with no connector, both produce Or.
                    if (svConnectorsTo != null && svConnectorsTo.NextOperator != null && svConnectorsTo.NextOperator.ToUpper() == "And".ToUpper())
                    {
                        // When the tree's root is already an And or AndAlso node, further And
                        // links use AndAlso, so a, b, c all joined by And become AndAlso(And(a,
                        // b), c). On bool operands both forms are logical AND.
                        if (parentExpression.NodeType == ExpressionType.And || parentExpression.NodeType == ExpressionType.AndAlso)
                            parentExpression = Expression.AndAlso(parentExpression, newExpression);
                        else
                            parentExpression = Expression.And(parentExpression, newExpression);
                    }

                    else
                        parentExpression = Expression.Or(parentExpression, newExpression);
                }

                // This is the combined tree, or just the new condition when there was no tree yet.
                return parentExpression;
            }

            return null;
        }

        /// <summary>
        /// Create an Expression.
        /// </summary>
        /// <param name="newExpression"></param>
        /// <param name="parentExpression"></param>
        /// <param name="expression"></param>
        /// <returns></returns>
        public static Expression CreateExpression(Expression newExpression, Expression parentExpression, RuleExpression expression)
        {
            if (newExpression != null)
            {
                if (expression.Not)
                    newExpression = Expression.Not(newExpression);

                if (parentExpression == null)
                    parentExpression = newExpression;
                else
                {
                    // The operator belongs to the incoming row and decides how that row joins what
                    // came before it.
                    string nextOperator = expression.NextOperator;

                    if (nextOperator != null && nextOperator.ToUpper() == "And".ToUpper())
                    {
                        if (parentExpression.NodeType == ExpressionType.And || parentExpression.NodeType == ExpressionType.AndAlso)
                            parentExpression = Expression.AndAlso(parentExpression, newExpression);
                        else
                            parentExpression = Expression.And(parentExpression, newExpression);
                    }
                    else
                        parentExpression = Expression.Or(parentExpression, newExpression);
                }

                // This is the tree with the new condition joined, or just the new condition if
                // there was no tree yet.
                return parentExpression;
            }

            return null;
        }

		/// <summary>
		/// Create an Expression.
		/// </summary>
		/// <param name="dicParamters"></param>
		/// <param name="facts"></param>
		/// <param name="expressions"></param>
		/// <param name="typesUsed"></param>
		/// <param name="aggregateFunctions"></param>
		/// <param name="isBasicRule"></param>
		/// <param name="oParam"></param>
		/// <returns></returns>
		public static Expression CreateExpression(Dictionary<string, ParameterExpression> dicParamters, List<Fact> facts, List<RuleExpression> expressions, List<Type> typesUsed, List<AggregateFunction> aggregateFunctions, bool isBasicRule, object[] oParam)
		{
			// Builds a predicate from rows that may contain parenthesis markers, and keeps two
			// accumulators: this one for the top level and subExpression for the innermost open
			// group. For example, rows X, "Or (", Y, Z (And), ")" give X, then a group holding
			// And(Y, Z), then Or(X, And(Y, Z)) at the close.
			Expression parentExpression = null;
			// Holds the condition being built inside the innermost open group. It is null when the
			// group has just opened.
			Expression subExpression = null;

			// When a group opens inside another group, the outer group's partial condition is
			// saved here and taken back when the inner group closes.
			Queue<Expression> queueExpression = new Queue<Expression>();

			// True while at least one group is open. It routes each condition row into
			// subExpression instead of parentExpression.
			bool expressionWithParenthesis = false;

			string parenthesisOp = "";
			// Each opening marker pushes its operator onto this stack, so each ")" pops the
			// operator of the group it closes.
			Stack<string> parenthesisOps = new Stack<string>();

			// Rows are handled in order. Marker rows whose NextOperator is "And (", "Or (" or ")"
			// carry no condition of their own and end with continue.
			foreach (RuleExpression expression in expressions)
			{
				if (expression.NextOperator != null)
				{
					if (expression.NextOperator.ToUpper() == "And (".ToUpper())
					{
						parenthesisOp = "And";
						parenthesisOps.Push(parenthesisOp);

						// For a nested opening, the current group's partial condition is saved and
						// the new group starts empty.
						if (expressionWithParenthesis)
						{
							queueExpression.Enqueue(subExpression);
							subExpression = null;
						}

						expressionWithParenthesis = true;
						// The marker row itself adds nothing to the tree.
						continue;
					}

					// "Or (" behaves like "And (". Each opening operator is kept until its
					// matching close, so every close applies the operator of its own group.
					if (expression.NextOperator.ToUpper() == "Or (".ToUpper())
					{
						parenthesisOp = "Or";
						parenthesisOps.Push(parenthesisOp);

						if (expressionWithParenthesis)
						{
							queueExpression.Enqueue(subExpression);
							subExpression = null;
						}

						expressionWithParenthesis = true;
						continue;
					}

					// A ")" row closes the innermost group and joins its condition to the
					// enclosing level.
					if (expression.NextOperator.ToUpper() == ")")
					{
						// After the close, the code treats itself as still inside a group only if
						// an outer partial condition was saved.
						expressionWithParenthesis = queueExpression.Count > 0 && queueExpression.Count > 0;

						// The closed group joins either the saved outer partial condition or the
						// top-level tree.
						Expression parExp = expressionWithParenthesis ? queueExpression.Dequeue() : parentExpression;

						// If the stack is empty, the operator is "" and the close uses the And
						// path.
						parenthesisOp = parenthesisOps.Count > 0 ? parenthesisOps.Pop() : "";

						// When nothing comes before the group, its condition is taken as it is.
						if (parExp != null)
						{
							if (parenthesisOp == "Or")
								parExp = Expression.Or(parExp, subExpression);
							else
							{
								// The same rule as for plain rows applies: an existing And or
								// AndAlso root is extended with AndAlso, and any other root is
								// joined with And.
								if (parExp.NodeType == ExpressionType.And || parExp.NodeType == ExpressionType.AndAlso)
									parExp = Expression.AndAlso(parExp, subExpression);
								else
									parExp = Expression.And(parExp, subExpression);
							}

							// A nested close feeds the outer group's accumulator. A top-level
							// close updates the main tree and clears the group accumulator.
							if (expressionWithParenthesis)
								subExpression = parExp;
							else
							{
								parentExpression = parExp;
								subExpression = null;
							}
						}
						else
						{
							// The group was the first item at this level, so it becomes the tree
							// directly.
							parentExpression = subExpression;
							subExpression = null;
						}
						continue;
					}
				}

				// Each condition row is folded into the accumulator of the level it sits in. The
				// first row of a group sees a null parent and starts that group's condition.
				Expression newExpression = CreateExpressionLambda(facts, expressionWithParenthesis ? subExpression : parentExpression, expression, dicParamters, typesUsed, aggregateFunctions, isBasicRule, oParam);

				if (newExpression != null)
				{
					if (expressionWithParenthesis)
						subExpression = newExpression;
					else
						parentExpression = newExpression;
				}
			}

			// Only the top-level tree is returned. A group that is never closed by ")" is not part
			// of the result.
			return parentExpression;
		}

        /// <summary>
        /// Create the expression.
        /// </summary>
        /// <param name="facts"></param>
        /// <param name="parentExpression"></param>
        /// <param name="expression"></param>
        /// <param name="dicParamters"></param>
        /// <param name="typesUsed"></param>
        /// <param name="aggregateFunctions"></param>
        /// <param name="isBasicRule"></param>
        /// <param name="oParam"></param>
        /// <returns></returns>
        private static Expression CreateExpressionLambda(List<Fact> facts, object parentExpression, object expression, Dictionary<string, ParameterExpression> dicParamters, List<Type> typesUsed, List<AggregateFunction> aggregateFunctions, bool isBasicRule, object[] oParam)
        {
			// A closing marker carries no condition, so it yields null and the caller keeps its
			// tree.
			if (((RuleExpression)expression).NextOperator == ")")
				return null;

			// Builds the single comparison for this row. A null result means the row is left out
			// of the tree.
			Expression newExpression = CreateExpression(facts, expression, dicParamters, typesUsed, aggregateFunctions, isBasicRule, oParam);

			if (newExpression != null)
			{
				// Negation applies to this row's comparison alone, before it is joined to the
				// tree.
				if (((RuleExpression)expression).Not)
					newExpression = Expression.Not(newExpression);

				// With no previous tree, the row's comparison becomes the tree.
				if (parentExpression == null)
					parentExpression = newExpression;

				else if (((RuleExpression)expression).NextOperator != null && ((RuleExpression)expression).NextOperator.ToUpper() == "And".ToUpper())
				{
					// An existing And or AndAlso root is extended with AndAlso, and any other root
					// is joined with And. Any NextOperator other than "And" produces Or.
					if (((Expression)parentExpression).NodeType == ExpressionType.And || ((Expression)parentExpression).NodeType == ExpressionType.AndAlso)
						parentExpression = Expression.AndAlso((Expression)parentExpression, newExpression);
					else
						parentExpression = Expression.And((Expression)parentExpression, newExpression);
				}

				else
					parentExpression = Expression.Or((Expression)parentExpression, newExpression);

				// The result is cast back because the parameter is typed object.
				return (Expression)parentExpression;
			}

			return null;
		}

		/// <summary>
		/// Create An Expression.
		/// </summary>
		/// <param name="facts"></param>
		/// <param name="expression"></param>
		/// <param name="dicParamters"></param>
		/// <param name="typesUsed"></param>
		/// <param name="aggregateFunctions"></param>
		/// <param name="isBasicRule"></param>
		/// <param name="oParam"></param>
		/// <returns></returns>
		private static Expression CreateExpression(List<Fact> facts, object expression, Dictionary<string, ParameterExpression> dicParamters, List<Type> typesUsed, List<AggregateFunction> aggregateFunctions, bool isBasicRule, object[] oParam)
		{
			// LambdaLeft fills this through ref with a type name such as "Integer". LambdaRigth
			// then uses it to choose how to parse the value text.
			string typeToBeParsed = null;

			// Building the left side may add the fact's parameter type to typesUsed, which
			// CreateLambaExpression later relies on.
			Expression lambaLeftExpression = LambdaLeft(facts, expression, dicParamters, typesUsed, ref typeToBeParsed);

			// The value text comes from RuntimeHelper.ConvertExpressionValue. isBasicRule selects
			// the RuntimeSource that is passed along.
			string value = RuntimeHelper.ConvertExpressionValue((RuleExpression)expression, aggregateFunctions, oParam, isBasicRule ? RuntimeSource.RuleBasedSystemBasic : RuntimeSource.System);

			// Create the Rigth expression
			Expression rigthExpression = LambdaRigth(value, lambaLeftExpression, typeToBeParsed, isBasicRule);

			// Create the query
			Expression query = LambdaQuery(((RuleExpression)expression).Operator, lambaLeftExpression, rigthExpression, isBasicRule);

			// If no comparison could be built, the value is tried as the name of another fact
			// parameter. A match gives an equality between the left operand and that parameter;
			// otherwise the row yields null.
			if (query == null)
			{
				if (dicParamters.TryGetValue(value, out ParameterExpression p))
					query = Expression.Equal(lambaLeftExpression, p);
				else
					return null;
			}

			// A between condition adds a second bound that uses the same left operand.
			if (((RuleExpression)expression).ConditionExpression is IConditionBetween conditionBetween)
			{
				Expression lambaLeftExpressionBetween = LambdaRigth(conditionBetween.ValueBefore, lambaLeftExpression, typeToBeParsed, isBasicRule);

				string op = conditionBetween.OperatorBefore;

				// The lower-bound operator is written as if the value were on the left, so it is
				// mirrored: ValueBefore 10 with "<" becomes left > 10, and "<=" becomes left >=
				// 10. Any other operator is passed through unchanged.
				if (op == "<")
					op = ">";
				else if (op == "<=")
					op = ">=";

				Expression subQuery = LambdaQuery(op, lambaLeftExpression, lambaLeftExpressionBetween, isBasicRule);

				// If subQuery is null because the before-value failed to parse, the condition is
				// dropped.
				if (subQuery == null)
					return null;

				// Both bounds must hold, so the lower-bound comparison and the main comparison are
				// joined with And.
				query = Expression.And(subQuery, query);
			}

			return query;
		}

		/// <summary>
		/// Get the left expression.
		/// </summary>
		/// <param name="facts"></param>
		/// <param name="expression"></param>
		/// <param name="dicParamters"></param>
		/// <param name="typesUsed"></param>
		/// <param name="property"></param>
		/// <returns></returns>
		private static Expression LambdaLeft(List<Fact> facts, object expression, Dictionary<string, ParameterExpression> dicParamters, List<Type> typesUsed, ref string property)
		{
			// Resolves the row's Property text to a member access on a fact parameter or, when no
			// parameter matches, to a constant. It reports the expected value type through the ref
			// argument.
			string prop = ((RuleExpression)expression).Property;

			// Text containing '@' is treated as a tag reference and rewritten before the name is
			// looked up.
			if (prop.Contains('@'))
			{
				// A "Tag Quality" condition compares an integer. The property text becomes the
				// tag's Quality.ValueString whenever the lookup returns an ITag.
				if (((RuleExpression)expression).Condition == "Tag Quality")
				{
					property = "Integer";
					if (TagManager.GetRuntimeTagFromTagName(prop) is ITag tg)
						prop = tg.Quality.ValueString;
				}
				else if (((RuleExpression)expression).Condition == "Tag Alarmed")
				{
					property = "Integer";

					// A "Tag Alarmed" condition compares an integer. The property text is replaced
					// by RuntimeHelper.GetAlarmType's result when that result is not null.
					string alarmType = RuntimeHelper.GetAlarmType((RuleExpression)expression);

					if (alarmType != null)
						prop = alarmType;
				}
				else
				{
					// For other tag conditions, the value type and the rewritten text both come
					// from RuntimeHelper.
					property = RuntimeHelper.GetFactTagType(prop, true);
					prop = RuntimeHelper.ConvertTagValue(prop);
				}
			}

			string name = prop;

			string subField = "";

			bool isTag = false;

			// A leading '#' marks a tag fact. It is removed before the name and member are split.
			if (prop.StartsWith('#'))
			{
				prop = prop.Substring(1);

				isTag = true;
			}

			string[] spltNameAndProp = null;

			// Only the first two dot-separated segments become the fact name and member; any
			// further segments are handled for tag facts below. For example, "#Motor.Speed" gives
			// name "Motor", subField "Speed" and isTag true.
			if (prop.Contains('.'))
			{
				spltNameAndProp = prop.Split('.');

				if (name.Length > 0)
				{
					name = spltNameAndProp[0];
					subField = spltNameAndProp[1];
				}
			}
			else
				name = prop;

			// A failed lookup leaves param null, and the left side then becomes a constant.
			dicParamters.TryGetValue(name, out ParameterExpression param);

			Expression left;

			if (param != null)
			{
				Type type = param.Type;

				// Each parameter type is added at most once, so typesUsed lists types in the order
				// they are first used. That order sets the parameter order in
				// CreateLambaExpression.
				if (typesUsed != null)
				{
					if (!typesUsed.Contains(type))
						typesUsed.Add(type);
				}

				bool tagWithValueAndQuality = false;

				if (isTag)
				{
					// Tag handling applies only when the fact exists and its Type is "Tag".
					var fact = facts.FirstOrDefault(f => f.Name == name);

					if (fact != null && fact.Type == "Tag")
					{
						string tagName = fact.Tag;

						// The tag path is the fact's Tag plus everything from the first '.'
						// onwards. For example, Tag "T1" with "Motor.Speed" gives "T1.Speed".
						var index = prop.IndexOf('.');

						if (index >= 0)
							tagName += prop.Substring(index);

						property = RuntimeHelper.GetFactTagType(tagName, true);

						// A bare tag fact such as "#Motor" compares its Value member.
						if (string.IsNullOrEmpty(subField))
							subField = "Value";

						tagWithValueAndQuality = true;
					}
				}

				// Reads subField on the parameter. Expression.Property throws if the type has no
				// such member.
				left = Expression.Property(param, subField);

				// Follows the rest of the dotted path. The last segment gets ".Value" appended
				// unless it is Name, Value, Quality or Timestamp. "Motor.Speed" becomes
				// param.Speed.Value, and "Motor.Speed.Quality" becomes param.Speed.Quality.
				if (tagWithValueAndQuality && spltNameAndProp != null && spltNameAndProp.Length > 1)
				{
					for (int i = 1; i < spltNameAndProp.Length; i++)
					{
						if (spltNameAndProp.Length > i + 1)
						{
							string subProperty = spltNameAndProp[i + 1];
							left = Expression.Property(left, subProperty);
						}
						else
						{
							string sub = spltNameAndProp[i];

							if (sub != "Name" && sub != "Value" && sub != "Quality" && sub != "Timestamp")
								left = Expression.Property(left, "Value");
						}
					}
				}

				// A "String Length" condition compares the member's Length. Because Length is
				// Int32, LambdaRigth parses the value through its Int32 branch.
				if (((RuleExpression)expression).Condition == "String Length")
				{
					left = Expression.Property(left, "Length");
					property = "integer";
				}
			}
			else
			{
				// With no matching parameter, the property text itself is the left operand.
				left = ExpressionIsConstant(ref property, prop, ((RuleExpression)expression).Condition);
			}

			return left;
		}

		/// <summary>
		/// Expression is a constant.
		/// </summary>
		/// <param name="property"></param>
		/// <param name="value"></param>
		/// <param name="condition"></param>
		/// <returns></returns>
		private static Expression ExpressionIsConstant(ref string property, object value, object condition)
		{
			// Builds a constant from literal text. The type hint is tried first, and a general
			// parse chain runs whenever the hint gives no result.
			Expression expression = null;

			// For "String Length", the literal's character count is used. For example, "abc"
			// becomes the constant 3.
			if ((string)condition == "String Length")
			{
				expression = Expression.Constant(((string)value).Length);
				property = "integer";
			}

			else if (!string.IsNullOrEmpty(property))
			{
				// A String hint keeps the text exactly as written.
				if (property == EnumTagType.String.ToString())
					expression = Expression.Constant(value);

				else if (property == EnumTagType.Boolean.ToString())
				{
					// The digits "0" and "1" are accepted as false and true. Other text must parse
					// with bool.TryParse.
					switch ((string)value)
					{
						case "0":
							value = "false";
							break;
						case "1":
							value = "true";
							break;
					}

					if (bool.TryParse((string)value, out bool a))
						expression = Expression.Constant(a);
				}

				else if (property == EnumTagType.Integer.ToString())
				{
					// The Integer hint parses without separator normalisation. "3.5" fails here
					// and is handled by the fallback chain.
					if (int.TryParse((string)value, out int i))
						expression = Expression.Constant(i);
				}

				else if (property == EnumTagType.Float.ToString())
				{
					if (double.TryParse((string)value, out double d))
						expression = Expression.Constant(d);
				}

				else if (property == EnumTagType.DateTime.ToString())
				{
					// Dates must match the project date format, a space and the time format, in
					// the current thread culture.
					if (DateTime.TryParseExact((string)value, ProjectSettingsHandler.DateFormat + " " + ProjectSettingsHandler.TimeFormat, Thread.CurrentThread.CurrentCulture, System.Globalization.DateTimeStyles.None, out var dateTime))
						expression = Expression.Constant(dateTime);
				}
			}

			// Runs when there is no hint or the hinted parse failed. The order is int, then double
			// after separator normalisation, then bool, then date, and finally the raw text. For
			// example, "3,5" in a culture that uses '.' becomes the double 3.5.
			if (expression == null)
			{
				if (int.TryParse((string)value, out int intValue))
					expression = Expression.Constant(intValue);

				else if (double.TryParse(ConvertStringToNumberFormat(value), out double doubleValue))
					expression = Expression.Constant(doubleValue);

				else if (bool.TryParse((string)value, out bool boolValue))
					expression = Expression.Constant(boolValue);

				else if (DateTime.TryParseExact((string)value, ProjectSettingsHandler.DateFormat + " " + ProjectSettingsHandler.TimeFormat, Thread.CurrentThread.CurrentCulture, System.Globalization.DateTimeStyles.None, out var dateTimeValue))
					expression = Expression.Constant(dateTimeValue);

				else
					expression = Expression.Constant(value);
			}

			// This is never null. At worst it is a constant holding the raw value.
			return expression;
		}

		/// <summary>
		/// Create the right expression.
		/// </summary>
		/// <param name="value"></param>
		/// <param name="left"></param>
		/// <param name="property"></param>
		/// <param name="isBasicRule"></param>
		/// <returns></returns>
		private static Expression LambdaRigth(object value, object left, object property, bool isBasicRule)
		{
			// Parses the value text into a constant matching the left operand. The checks run in
			// order, so the left type wins for Guid and Int16 before any hint is looked at.
			Expression res = null;

			// A tag reference in the value is rewritten by RuntimeHelper before parsing.
			if (((string)value).Contains('@'))
				value = RuntimeHelper.ConvertTagValue((string)value);

			try
			{
				if (((Expression)left).Type == typeof(System.Guid))
				{
					res = Expression.Constant(Guid.Parse((string)value));
				}

				else if (((Expression)left).Type == typeof(System.Int16))
				{
					res = Expression.Constant(Convert.ToInt16((string)value));
				}

				else if ((string)property == EnumTagType.String.ToString() || ((Expression)left).Type == typeof(System.String))
				{
					// String comparisons keep the text unchanged.
					res = Expression.Constant(value);
				}

                else if ((string)property == EnumTagType.Boolean.ToString() || ((Expression)left).Type == typeof(System.Boolean))
                {
                    // "0" and "FALSE" in any case become false, and "1" becomes true. Text that
                    // still fails bool.TryParse becomes true.
                    value = (string)value == "0" ? "false" : (((string)value).ToUpper() == "FALSE" ? "false" : ((string)value == "1" ? "true" : value));

                    if (!bool.TryParse((string)value, out bool b))
                        b = true;

                    res = Expression.Constant(b);
                }

				else if ((string)property == EnumTagType.Integer.ToString() || ((Expression)left).Type == typeof(System.Int32))
				{
					try
					{
						// Convert.ToInt32 on text uses the current culture. Text with a fraction
						// makes it throw, which leads to the double retry below.
						res = Expression.Constant(Convert.ToInt32(value));
					}
					catch (Exception)
					{
						// The retry normalises the separator and rounds with Convert.ToInt32,
						// which rounds halves to even. "12.5" becomes 12 and "13.5" becomes 14.
						// Text that is still not a number is rethrown to the outer handler.
						value = ConvertStringToNumberFormat((string)value);
						if (double.TryParse((string)value, out double d))
							res = Expression.Constant(Convert.ToInt32(d));
						else
							throw;
                    }
                }

				else if (((Expression)left).Type == typeof(System.Decimal))
				{
					// The separator is normalised first so that "1.5" and "1,5" both parse in the
					// current culture.
					value = ConvertStringToNumberFormat((string)value);

					res = Expression.Constant(Convert.ToDecimal((string)value));
				}

                else if ((string)property == EnumTagType.Float.ToString() || ((Expression)left).Type == typeof(System.Single) || ((Expression)left).Type == typeof(System.Double))
                {
                    value = ConvertStringToNumberFormat((string)value);

                    // The left type picks float or double. A Float hint on any other left type
                    // produces a double.
                    if (((Expression)left).Type == typeof(System.Single))
                        res = Expression.Constant(Convert.ToSingle((string)value));
                    else
                        res = Expression.Constant(Convert.ToDouble((string)value));
                }

				else if (((Expression)left).Type == typeof(System.DateTimeOffset))
				{
					// "Now" is read once while the tree is built, so the constant keeps that
					// moment for every later evaluation.
					if ((string)value == "Now")
						res = Expression.Constant(DateTimeOffset.Now);

					else
						res = Expression.Constant(DateTimeOffset.ParseExact((string)value, ProjectSettingsHandler.DateFormat + " " + ProjectSettingsHandler.TimeFormat, Thread.CurrentThread.CurrentCulture));
				}

                else if ((string)property == EnumTagType.DateTime.ToString() || ((Expression)left).Type == typeof(System.DateTime))
                {
					// The same "Now" rule and project date-time format apply as for
					// DateTimeOffset.
					if ((string)value == "Now")
						res = Expression.Constant(DateTime.Now);

					else
						res = Expression.Constant(DateTime.ParseExact((string)value, ProjectSettingsHandler.DateFormat + " " + ProjectSettingsHandler.TimeFormat, Thread.CurrentThread.CurrentCulture));
                }
			}
			catch (Exception exc)
			{
				// Any parse failure is logged through StringTable.Rbs_Parse_Error together with
				// the value and the left type. res stays null, and LambdaQuery then returns null.
				string msg = string.Format(StringTable.Rbs_Parse_Error, value, ((Expression)left).Type, exc.Message);

				RuntimeLogger.Log(LogLevel.MessageSeverity.Error, isBasicRule ? RuntimeSource.RuleBasedSystemBasic : RuntimeSource.System, msg);
			}

			// This is also null when no branch matched the left type or hint.
			return res;
		}

		/// <summary>
		///  Convert the separators of a number value to the system decimal separator.
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		private static string ConvertStringToNumberFormat(object value)
		{
			// Replaces the separator that is not the current culture's decimal separator: in a ','
			// culture "1.5" becomes "1,5". Cultures with any other separator get the text back
			// unchanged.
			string exp = ((string)value);

			// Null or empty input returns an empty string instead of throwing.
			if (string.IsNullOrEmpty(exp))
				return "";

			if (CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator == ".")
			{
				if (exp.Contains(','))
					exp = exp.Replace(',', '.');
			}
			else
			{
				if (CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator == ",")
				{
					if (exp.Contains('.'))
						exp = exp.Replace('.', ',');
				}
			}

			return exp;
		}

		/// <summary>
		/// Create a comparison.
		/// </summary>
		/// <param name="op"></param>
		/// <param name="left"></param>
		/// <param name="right"></param>
		/// <returns></returns>
		private static Expression LambdaQuery(object op, object left, object right, bool isBasicRule)
		{
			// Builds one comparison between the two operands. It returns null when either operand
			// is null, the operator text is empty, or Expression throws.
			Expression queryResult = null;

			try
			{
				if (left != null && right != null)
				{
					if (!string.IsNullOrEmpty((string)op))
					{
						// Each operator is accepted as words or as a symbol. Operand types must
						// match exactly, otherwise Expression.Equal and the other builders throw;
						// for example, an int compared with a double ends in the handler below.
						if ((string)op == "Equals To" || (string)op == "=")
							queryResult = Expression.Equal((Expression)left, (Expression)right);

						else if ((string)op == "Different Than" || (string)op == "!=")
							queryResult = Expression.NotEqual((Expression)left, (Expression)right);

						else if ((string)op == "Greater Than" || (string)op == ">")
						{
							// Expression.GreaterThan is not defined for strings, so string
							// ordering goes through string.Compare(a, b) compared against 0. The
							// same pattern is used for each ordering operator below.
							if (((Expression)left).Type.Name == "String" && ((Expression)right).Type.Name == "String")
							{
								var methodInfo = typeof(string).GetMethod("Compare", new[] { typeof(string), typeof(string) });

								queryResult = Expression.GreaterThan(Expression.Call(null, methodInfo, (Expression)left, (Expression)right), Expression.Constant(0));
							}
							else
								queryResult = Expression.GreaterThan((Expression)left, (Expression)right);
						}

						else if ((string)op == "Greater or Equals To" || (string)op == ">=")
						{
							if (((Expression)left).Type.Name == "String" && ((Expression)right).Type.Name == "String")
							{
								var methodInfo = typeof(string).GetMethod("Compare", new[] { typeof(string), typeof(string) });

								queryResult = Expression.GreaterThanOrEqual(Expression.Call(null, methodInfo, (Expression)left, (Expression)right), Expression.Constant(0));
							}
							else
								queryResult = Expression.GreaterThanOrEqual((Expression)left, (Expression)right);
						}

						else if ((string)op == "Less Than" || (string)op == "<")
						{
							if (((Expression)left).Type.Name == "String" && ((Expression)right).Type.Name == "String")
							{
								var methodInfo = typeof(string).GetMethod("Compare", new[] { typeof(string), typeof(string) });

								queryResult = Expression.LessThan(Expression.Call(null, methodInfo, (Expression)left, (Expression)right), Expression.Constant(0));
							}
							else
								queryResult = Expression.LessThan((Expression)left, (Expression)right);
						}

						else if ((string)op == "Less or Equals To" || (string)op == "<=")
						{
							if (((Expression)left).Type.Name == "String" && ((Expression)right).Type.Name == "String")
							{
								var methodInfo = typeof(string).GetMethod("Compare", new[] { typeof(string), typeof(string) });

								queryResult = Expression.LessThanOrEqual(Expression.Call(null, methodInfo, (Expression)left, (Expression)right), Expression.Constant(0));
							}
							else
								queryResult = Expression.LessThanOrEqual((Expression)left, (Expression)right);
						}

						else if ((string)op == "Contains")
						{
							// Resolves a public instance method named Contains on the left
							// operand's type that takes the right operand, for example
							// string.Contains(string).
							queryResult = Expression.Call((Expression)left, "Contains", Type.EmptyTypes, (Expression)right);
						}

						else if ((string)op == "Does not Contain")
						{
							queryResult = Expression.Not(Expression.Call((Expression)left, "Contains", Type.EmptyTypes, (Expression)right));
						}

						else
						{
							// Unrecognised operator text falls back to equality.
							queryResult = Expression.Equal((Expression)left, (Expression)right);
						}
					}
				}
			}
			catch (Exception exc)
			{
				// The message embeds the left expression's text form, which helps identify which
				// property failed.
				string msg = string.Format("Error creating comparison of property '{0}': '{1}'", left, exc.Message);

				RuntimeLogger.Log(LogLevel.MessageSeverity.Error, isBasicRule ? RuntimeSource.RuleBasedSystemBasic : RuntimeSource.System, msg);
			}

			return queryResult;
		}

		/// <summary>
		/// Create and action expression.
		/// </summary>
		/// <param name="methodName"></param>
		/// <returns></returns>
		public static Expression<Action<T, T1>> GetActionExpression1<T, T1>(string methodName)
        {
            // Builds (ctx, p) => p.Method(p): the named public method of T1 is called on the T1
            // argument with that same argument passed to it. ctx is part of the signature, but the
            // body never reads it.
            var contextParameter = Expression.Parameter(typeof(T), "ctx");

            var producedParam = Expression.Parameter(typeof(T1), typeof(T1).Name);

            // GetMethod looks up public methods by name only. The method must exist and accept the
            // arguments given, otherwise Expression.Call throws.
            MethodInfo publication = typeof(T1).GetMethod(methodName);

            var expArguments = new Expression[] { producedParam };

            var expr = Expression.Call(producedParam, publication, expArguments);

            return Expression.Lambda<Action<T, T1>>(expr, contextParameter, producedParam);
        }

        /// <summary>
        /// Create and action expression.
        /// </summary>
        /// <param name="methodName"></param>
        /// <returns></returns>
        public static Expression<Action<T, T1, T2>> GetActionExpression2<T, T1, T2>(string methodName)
        {
            // Builds (ctx, a, b) => a.Method(b): T1 is the instance and T2 is the only argument.
            // ctx appears only in the signature.
            var contextParameter = Expression.Parameter(typeof(T), "ctx");
            var producedParam = Expression.Parameter(typeof(T1), typeof(T1).Name);
            var producedParam1 = Expression.Parameter(typeof(T2), typeof(T2).Name);

            MethodInfo publication = typeof(T1).GetMethod(methodName);

            var expArguments = new Expression[] { producedParam1 };

            var expr = Expression.Call(producedParam, publication, expArguments);

            return Expression.Lambda<Action<T, T1, T2>>(expr, contextParameter, producedParam,producedParam1);
        }

        /// <summary>
        /// Create and action expression.
        /// </summary>
        /// <param name="methodName"></param>
        /// <returns></returns>
        public static Expression<Action<T, T1, T2, T3>> GetActionExpression3<T, T1, T2, T3>(string methodName)
        {
            // Builds (ctx, a, b, c) => a.Method(b, c). The pattern continues in the higher
            // arities: T1 is always the instance, and T2 onwards are passed in order.
            var contextParameter = Expression.Parameter(typeof(T), "ctx");
            var producedParam = Expression.Parameter(typeof(T1), typeof(T1).Name);
            var producedParam1 = Expression.Parameter(typeof(T2), typeof(T2).Name);
            var producedParam2 = Expression.Parameter(typeof(T3), typeof(T3).Name);

            MethodInfo publication = typeof(T1).GetMethod(methodName);

            var expArguments = new Expression[] { producedParam1, producedParam2 };

            var expr = Expression.Call(producedParam, publication, expArguments);

            return Expression.Lambda<Action<T, T1, T2, T3>>(expr, contextParameter, producedParam, producedParam1, producedParam2);
        }

        /// <summary>
        /// Create and action expression.
        /// </summary>
        /// <param name="methodName"></param>
        /// <returns></returns>
        public static Expression<Action<T, T1, T2, T3, T4>> GetActionExpression4<T, T1, T2, T3, T4>(string methodName)
        {
            // This is the four-argument form of the same pattern: T1 receives the call with T2 to
            // T4 as arguments. Each parameter is named after its type.
            var contextParameter = Expression.Parameter(typeof(T), "ctx");
            var producedParam = Expression.Parameter(typeof(T1), typeof(T1).Name);
            var producedParam1 = Expression.Parameter(typeof(T2), typeof(T2).Name);
            var producedParam2 = Expression.Parameter(typeof(T3), typeof(T3).Name);
            var producedParam3 = Expression.Parameter(typeof(T4), typeof(T4).Name);

            MethodInfo publication = typeof(T1).GetMethod(methodName);

            var expArguments = new Expression[] { producedParam1, producedParam2, producedParam3 };

            var expr = Expression.Call(producedParam, publication, expArguments);

            return Expression.Lambda<Action<T, T1, T2, T3, T4>>(expr, contextParameter, producedParam, producedParam1, producedParam2, producedParam3);
        }

        /// <summary>
        /// Create and action expression.
        /// </summary>
        /// <param name="methodName"></param>
        /// <returns></returns>
        public static Expression<Action<T, T1, T2, T3, T4, T5>> GetActionExpression5<T, T1, T2, T3, T4, T5>(string methodName)
        {
            // This is the five-argument form: T1 receives the call with T2 to T5 as arguments.
            var contextParameter = Expression.Parameter(typeof(T), "ctx");
            var producedParam = Expression.Parameter(typeof(T1), typeof(T1).Name);
            var producedParam1 = Expression.Parameter(typeof(T2), typeof(T2).Name);
            var producedParam2 = Expression.Parameter(typeof(T3), typeof(T3).Name);
            var producedParam3 = Expression.Parameter(typeof(T4), typeof(T4).Name);
            var producedParam4 = Expression.Parameter(typeof(T5), typeof(T5).Name);

            MethodInfo publication = typeof(T1).GetMethod(methodName);

            var expArguments = new Expression[] { producedParam1, producedParam2, producedParam3, producedParam4 };

            var expr = Expression.Call(producedParam, publication, expArguments);

            return Expression.Lambda<Action<T, T1, T2, T3, T4, T5>>(expr, contextParameter, producedParam, producedParam1, producedParam2, producedParam3, producedParam4);
        }

        /// <summary>
        /// Create and action expression.
        /// </summary>
        /// <param name="methodName"></param>
        /// <returns></returns>
        public static Expression<Action<T, T1, T2, T3, T4, T5, T6>> GetActionExpression6<T, T1, T2, T3, T4, T5, T6>(string methodName)
        {
            // This is the six-argument form: T1 receives the call with T2 to T6 as arguments.
            var contextParameter = Expression.Parameter(typeof(T), "ctx");
            var producedParam = Expression.Parameter(typeof(T1), typeof(T1).Name);
            var producedParam1 = Expression.Parameter(typeof(T2), typeof(T2).Name);
            var producedParam2 = Expression.Parameter(typeof(T3), typeof(T3).Name);
            var producedParam3 = Expression.Parameter(typeof(T4), typeof(T4).Name);
            var producedParam4 = Expression.Parameter(typeof(T5), typeof(T5).Name);
            var producedParam5 = Expression.Parameter(typeof(T6), typeof(T6).Name);

            MethodInfo publication = typeof(T1).GetMethod(methodName);

            var expArguments = new Expression[] { producedParam1, producedParam2, producedParam3, producedParam4, producedParam5 };

            var expr = Expression.Call(producedParam, publication, expArguments);

            return Expression.Lambda<Action<T, T1, T2, T3, T4, T5, T6>>(expr, contextParameter, producedParam, producedParam1, producedParam2, producedParam3, producedParam4, producedParam5);
        }

        /// <summary>
        /// Create and action expression.
        /// </summary>
        /// <param name="methodName"></param>
        /// <returns></returns>
        public static Expression<Action<T, T1, T2, T3, T4, T5, T6, T7>> GetActionExpression7<T, T1, T2, T3, T4, T5, T6, T7>(string methodName)
        {
            // This is the seven-argument form: T1 receives the call with T2 to T7 as arguments.
            var contextParameter = Expression.Parameter(typeof(T), "ctx");
            var producedParam = Expression.Parameter(typeof(T1), typeof(T1).Name);
            var producedParam1 = Expression.Parameter(typeof(T2), typeof(T2).Name);
            var producedParam2 = Expression.Parameter(typeof(T3), typeof(T3).Name);
            var producedParam3 = Expression.Parameter(typeof(T4), typeof(T4).Name);
            var producedParam4 = Expression.Parameter(typeof(T5), typeof(T5).Name);
            var producedParam5 = Expression.Parameter(typeof(T6), typeof(T6).Name);
            var producedParam6 = Expression.Parameter(typeof(T7), typeof(T7).Name);

            MethodInfo publication = typeof(T1).GetMethod(methodName);

            var expArguments = new Expression[] { producedParam1, producedParam2, producedParam3, producedParam4, producedParam5, producedParam6 };

            var expr = Expression.Call(producedParam, publication, expArguments);

            return Expression.Lambda<Action<T, T1, T2, T3, T4, T5, T6, T7>>(expr, contextParameter, producedParam, producedParam1, producedParam2, producedParam3, producedParam4, producedParam5, producedParam6);
        }

        /// <summary>
        /// Create and action expression.
        /// </summary>
        /// <param name="methodName"></param>
        /// <returns></returns>
        public static Expression<Action<T, T1, T2, T3, T4, T5, T6, T7, T8>> GetActionExpression8<T, T1, T2, T3, T4, T5, T6, T7, T8>(string methodName)
        {
            // This is the eight-argument form: T1 receives the call with T2 to T8 as arguments,
            // which fills the nine-parameter Action together with ctx.
            var contextParameter = Expression.Parameter(typeof(T), "ctx");
            var producedParam = Expression.Parameter(typeof(T1), typeof(T1).Name);
            var producedParam1 = Expression.Parameter(typeof(T2), typeof(T2).Name);
            var producedParam2 = Expression.Parameter(typeof(T3), typeof(T3).Name);
            var producedParam3 = Expression.Parameter(typeof(T4), typeof(T4).Name);
            var producedParam4 = Expression.Parameter(typeof(T5), typeof(T5).Name);
            var producedParam5 = Expression.Parameter(typeof(T6), typeof(T6).Name);
            var producedParam6 = Expression.Parameter(typeof(T7), typeof(T7).Name);
            var producedParam7 = Expression.Parameter(typeof(T8), typeof(T8).Name);

            MethodInfo publication = typeof(T1).GetMethod(methodName);

            var expArguments = new Expression[] { producedParam1, producedParam2, producedParam3, producedParam4, producedParam5, producedParam6, producedParam7 };

            var expr = Expression.Call(producedParam, publication, expArguments);

            return Expression.Lambda<Action<T, T1, T2, T3, T4, T5, T6, T7, T8>>(expr, contextParameter, producedParam, producedParam1, producedParam2, producedParam3, producedParam4, producedParam5, producedParam6, producedParam7);
        }

        /// <summary>
        /// Create LambdaExpression Type.
        /// </summary>
        /// <param name="types"></param>
        /// <returns></returns>
        private static Type CreateLambdaType(List<Type> types)
        {
            // The list count picks the open Func type with one more slot than the count, and bool
            // fills that last slot. For example, [Pump, Valve] gives Func<Pump, Valve, bool>.
            switch (types.Count)
            {
                case 1:
                    return typeof(Func<,>).MakeGenericType(types[0], typeof(bool));
                case 2:
                    return typeof(Func<,,>).MakeGenericType(types[0], types[1], typeof(bool));
                case 3:
                    return typeof(Func<,,,>).MakeGenericType(types[0], types[1], types[2], typeof(bool));
                case 4:
                    return typeof(Func<,,,,>).MakeGenericType(types[0], types[1], types[2], types[3], typeof(bool));
                case 5:
                    return typeof(Func<,,,,,>).MakeGenericType(types[0], types[1], types[2], types[3], types[4], typeof(bool));
                case 6:
                    return typeof(Func<,,,,,,>).MakeGenericType(types[0], types[1], types[2], types[3], types[4], types[5], typeof(bool));
                case 7:
                    return typeof(Func<,,,,,,,>).MakeGenericType(types[0], types[1], types[2], types[3], types[4], types[5], types[6], typeof(bool));
                case 8:
                    return typeof(Func<,,,,,,,,>).MakeGenericType(types[0], types[1], types[2], types[3], types[4], types[5], types[6], types[7], typeof(bool));
                case 9:
                    return typeof(Func<,,,,,,,,,>).MakeGenericType(types[0], types[1], types[2], types[3], types[4], types[5], types[6], types[7], types[8], typeof(bool));
            }
            // Any other count, including zero, has no matching Func type here and gives null.
            return null;
        }

        #endregion
    }
}
