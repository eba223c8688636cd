using ConfigSuite.RuntimeConfiguration;
using Kernel.Engine;
using Kernel.Helpers;
using Kernel.Tag;
using RuleBasedSystemEditor;
using RuleBasedSystemEditor.Properties;
using Xunit;
using static Tests.TestProject;
using ZentaDex.Libs;

namespace Tests
{
	public class RbsTests
	{
		private static int Value(string tag) => Convert.ToInt32(TagManager.GetRuntimeTagPropertyFromTagName(tag).Value);

		private static void SetValue(string tag, int value) => TagManager.GetRuntimeTagPropertyFromTagName(tag).Value = value;

		private static void OpenProject(params string[] tags)
		{
			NewProject();
			CreateTags(tags);
			TagManager.Reset();
			TagManager.Init(false, true);
		}

		/// <summary>
		/// A basic rule set as the runtime starts it: the fact Level takes the value of the tag
		/// Level, and the rule "#Level > 10" sets the tag Out to 1 through its Tag action.
		/// </summary>
		[Fact]
		public void BasicRuleSetFiresARuleOnAFactFromATagAndItsActionSetsATag()
		{
			global::RuleBasedSystemEngine.RuleBasedSystemEngine engine = null;
			try
			{
				OpenProject("Level", "Out");
				string setFolder = Path.Combine(Paths.RuleBasedSystemPath, "Mixing");
				Directory.CreateDirectory(setFolder);
				var editor = new RBSEditor();
				string setPath = Path.Combine(setFolder, "Mixing.rbs");
				string factPath = Path.Combine(setFolder, "Fact.rbs");
				string rulePath = Path.Combine(setFolder, "HighLevel.rbs");
				editor.CreateRbsDocument(setPath, (int)RbsTypes.RuleSets, (int)RbsStatus.RuleSets);
				editor.CreateRbsDocument(factPath, (int)RbsTypes.Fact, (int)RbsStatus.Fact);
				editor.CreateRbsDocument(rulePath, (int)RbsTypes.Rules, (int)RbsStatus.RuleNotConfigured, 0);

				var set = (RBSDocument)editor.CreateDocument(setPath);
				set.RuleSetsConfig.Frequency = 200;
				set.Save();

				var factDoc = (RBSDocument)editor.CreateDocument(factPath);
				var columns = new List<Kernel.RuleBasedSystem.ColumnInfo>();
				var fact = new Fact { Name = "Level", Type = "Tag", Tag = "Level", Enabled = true };
				fact.ClassCode = RuleBasedSystemEditor.Helpers.RbsHelper.CreateClassTag("Level", "Level", columns);
				fact.ColumnInfos = columns;
				factDoc.FactsConfig.Facts.Add(fact);
				factDoc.Save();

				var ruleDoc = (RBSDocument)editor.CreateDocument(rulePath);
				var rule = new Rule();
				rule.Expressions.Add(new RuleExpression { Property = "#Level", Operator = ">", Value = "10", Condition = "Numeric" });
				ruleDoc.RulesConfig.Rules.Add(rule);
				var action = new RuleBasedSystemEditor.Properties.Action { Name = "SetOut", Type = "Tag" };
				action.TagsToSet.Add(new TagToSet { Tag = "Out", Value = "1" });
				action.UpdateStatus();
				ruleDoc.RulesConfig.Actions.Add(action);
				ruleDoc.RulesConfig.UpdateRuleStatus();
				Assert.Equal(RuleBasedSystemEditor.Helpers.ARuleSetStatus.RuleStatus.Ok, ruleDoc.RulesConfig.RuleStatus);
				ruleDoc.Save();

				LoadRuntime();
				engine = new global::RuleBasedSystemEngine.RuleBasedSystemEngine();
				engine.Run(EngType.Threaded);

				SetValue("Level", 3);
				Thread.Sleep(1000);
				Assert.Equal(0, Value("Out"));
				SetValue("Level", 12);
				Assert.True(SpinWait.SpinUntil(() => Value("Out") == 1, 5000));
			}
			finally
			{
				engine?.Stop();
				CloseRuntime();
			}
		}

		/// <summary>
		/// An advanced rule set as the runtime starts it: its assertions file is written from the
		/// assertions document, and the engine answers the RuleBasedSystem rpcs' calls (the system
		/// library's SVRuleBasedSystem functions, which the rpcs call): assertions
		/// inserted, read back, deleted and reset, and a flowchart run.
		/// </summary>
		[Fact]
		public void AdvancedRuleSetKeepsItsAssertionsAndRefusesAnUnknownRuleSet()
		{
			RuleBasedSystemAdvancedEngine.RuleBasedSystemAdvancedEngine engine = null;
			try
			{
				OpenProject("Out");
				string setFolder = Path.Combine(Paths.RuleBasedSystemPath, "Mixing");
				Directory.CreateDirectory(setFolder);
				var editor = new RBSEditor();
				editor.CreateRbsDocument(Path.Combine(setFolder, "Mixing.rbs"), (int)RbsTypes.RuleSets, (int)RbsStatus.RuleSets, 1, true);
				string assertionsDocPath = Path.Combine(setFolder, "Assertions.rbs");
				editor.CreateRbsDocument(assertionsDocPath, (int)RbsTypes.Assertions, (int)RbsStatus.Assertion);
				var assertionsDoc = (RBSDocument)editor.CreateDocument(assertionsDocPath);
				assertionsDoc.AssertionsConfig.Assertions.Add(new Assertion { Statement = "Pump(On)" });
				assertionsDoc.Save();
				// A flowchart of one block: a Tag action that sets Out.
				string flowchartPath = Path.Combine(setFolder, "Fill.rbs");
				editor.CreateRbsDocument(flowchartPath, (int)RbsTypes.Rules, (int)RbsStatus.Flowchart, 1, true);
				var flowchart = (RBSDocument)editor.CreateDocument(flowchartPath);
				var action = new RuleBasedSystemEditor.Properties.Action { Name = "SetOut", Type = "Tag" };
				action.TagsToSet.Add(new TagToSet { Tag = "Out", Value = "1" });
				action.UpdateStatus();
				flowchart.RulesConfig.Actions.Add(action);
				flowchart.Save();
				TagManager.Reset();
				TagManager.Init(false, true);

				Program.IsRuntime = true;
				engine = new RuleBasedSystemAdvancedEngine.RuleBasedSystemAdvancedEngine();
				engine.Run(EngType.Threaded);
				Assert.True(SpinWait.SpinUntil(() => RuleBasedSystemHelper.GetAssertionsEvent != null, 5000));

				Assert.Equal(new List<string> { "Pump(On)" }, SVRuleBasedSystem.GetAssertions("Mixing"));
				Assert.Equal(0, SVRuleBasedSystem.InsertNewAssertions("Mixing", new List<string> { "Valve(Open)", "Pump(On)" }));
				Assert.Equal(new List<string> { "Pump(On)", "Valve(Open)" }, SVRuleBasedSystem.GetAssertions("Mixing"));
				Assert.Equal(0, SVRuleBasedSystem.DeleteAssertionsContaining("Mixing", "Valve"));
				Assert.Equal(new List<string> { "Pump(On)" }, SVRuleBasedSystem.GetAssertions("Mixing"));
				Assert.Equal(0, SVRuleBasedSystem.ResetAssertionList("Mixing"));
				Assert.Equal(new List<string> { "Pump(On)" }, SVRuleBasedSystem.GetAssertions("Mixing"));

				// The flowchart runs to its end (0) and its action sets the tag.
				Assert.Equal(0, SVRuleBasedSystem.RunFlowchart("Fill"));
				Assert.Equal(1, Value("Out"));

				// Error path: an unknown rule set or flowchart is refused.
				Assert.Equal(-1, SVRuleBasedSystem.InsertNewAssertions("NoSuchSet", new List<string> { "X" }));
				Assert.Null(SVRuleBasedSystem.GetAssertions("NoSuchSet"));
				Assert.Equal(-1, SVRuleBasedSystem.RunFlowchart("NoSuchFlowchart"));
			}
			finally
			{
				engine?.Stop();
				CloseRuntime();
			}
		}

		public class Tank { public int X { get; set; } }

		/// <summary>
		/// A basic rule's grouped conditions: a group closes with the operator that opened it, and
		/// a group that follows another starts empty.
		/// </summary>
		[Fact]
		public void GroupedConditionsJoinWithTheirOwnOperator()
		{
			RuleExpression Cond(string op, string value) => new RuleExpression { Property = "Tank.X", Operator = op, Value = value, NextOperator = "Or" };
			RuleExpression Mark(string next) => new RuleExpression { NextOperator = next };
			Func<int, bool> Build(params RuleExpression[] expressions)
			{
				var tank = System.Linq.Expressions.Expression.Parameter(typeof(Tank), "Tank");
				var body = RuleBasedSystemEditor.Helper.LambaExpressionHelper.CreateExpression(new Dictionary<string, System.Linq.Expressions.ParameterExpression> { ["Tank"] = tank }, new List<Fact>(), expressions.ToList(), new List<Type>(), null, true, null);
				var rule = System.Linq.Expressions.Expression.Lambda<Func<Tank, bool>>(body, tank).Compile();
				return x => rule(new Tank { X = x });
			}

			// X > 5 And (X < 4 Or (X > 100))
			var nested = Build(Cond(">", "5"), Mark("And ("), Cond("<", "4"), Mark("Or ("), Cond(">", "100"), Mark(")"), Mark(")"));
			Assert.False(nested(3));
			Assert.True(nested(200));
			// (X > 5) And (X < 0)
			Assert.False(Build(Mark("And ("), Cond(">", "5"), Mark(")"), Mark("And ("), Cond("<", "0"), Mark(")"))(10));
		}

		/// <summary>
		/// Renaming a tag in a fact document renames the facts bound to it and no other.
		/// </summary>
		[Fact]
		public void RenamingATagInAFactDocumentLeavesTheOtherFacts()
		{
			try
			{
				OpenProject("Level", "Temp");
				Directory.CreateDirectory(Paths.RuleBasedSystemPath);
				string factPath = Path.Combine(Paths.RuleBasedSystemPath, "Fact.rbs");
				var editor = new RBSEditor();
				editor.CreateRbsDocument(factPath, (int)RbsTypes.Fact, (int)RbsStatus.Fact);
				var factDoc = (RBSDocument)editor.CreateDocument(factPath);
				factDoc.FactsConfig.Facts.Add(new Fact { Name = "Level", Type = "Tag", Tag = "Level" });
				factDoc.FactsConfig.Facts.Add(new Fact { Name = "Temp", Type = "Tag", Tag = "Temp" });

				factDoc.GetTagReferences("Level", false, true, true, "Height");
				Assert.Equal(new[] { "Height", "Temp" }, factDoc.FactsConfig.Facts.Select(f => f.Tag));
			}
			finally
			{
				CloseRuntime();
			}
		}

		/// <summary>
		/// A CSV fact whose file is missing gives no rows, so the rule set still fires.
		/// </summary>
		[Fact]
		public void ACsvFactWithoutItsFileGivesNoRows()
		{
			var fact = new Fact { Name = "Recipe", Type = "CSV", CsvRelativePath = false, CsvPath = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".csv") };
			Assert.Empty(fact.GetValues());
		}

		/// <summary>
		/// A condition's assertion values group by position: a value after an empty one stays in
		/// the group of its own position.
		/// </summary>
		[Fact]
		public void AnAssertionValueAfterAnEmptyOneKeepsItsPosition()
		{
			var condition = new RuleExpression { AssertionVariables = new Dictionary<string, List<object>> { ["A"] = new List<object> { null, "a2" }, ["B"] = new List<object> { "b1", "b2" } } };
			condition.ExecuteAssertionsExpressions(null);
			var ids = condition.AssertionsResult.ToDictionary(p => p.Value, p => p.Guid);
			Assert.Equal(ids["b2"], ids["a2"]);
		}
	}
}
