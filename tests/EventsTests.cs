using EventsEditor.Utils;
using EventsEngine;
using Kernel.Engine;
using Kernel.Helpers;
using Kernel.Tag;
using Xunit;
using static Tests.TestProject;
using static Tests.Poll;

namespace Tests
{
	public class EventsTests
	{
		private static int Value(string tag) => Convert.ToInt32(TagManager.GetRuntimeTagPropertyFromTagName(tag).Value);

		private static void SetValue(string tag, int value) => TagManager.GetRuntimeTagPropertyFromTagName(tag).Value = value;

		[Fact]
		public void TriggersOnATagAConditionAndAnIntervalRunTheirActionsAndABadOneIsRefused()
		{
			EvEngine engine = null;
			try
			{
				NewProject();
				CreateTags("Level", "Out", "High", "Ticks");
				TagManager.Reset();
				TagManager.Init(false, true);

				// Events made as the gRPC EventsService (CreateTrigger, SaveEvent) makes them; saving
				// compiles every event into the project's trigger library.
				Assert.True(EventsUtil.CreateTrigger("Plant"));
				Assert.True(EventsUtil.SaveEvent("Plant", "OnLevel", 0, 0, "@Out = @Level * 2;", "Level"));
				Assert.True(EventsUtil.SaveEvent("Plant", "High", 1, 0, "@High = 1;", "@Level > 10"));
				Assert.True(EventsUtil.SaveEvent("Plant", "Tick", 2, 0, "@Ticks = @Ticks + 1;", "00:00:00.300"));

				// Error path: a trigger on a tag that does not exist is refused and not stored.
				Assert.False(EventsUtil.SaveEvent("Plant", "Bad", 0, 0, "@Out = 1;", "NoSuchTag"));
				Assert.Empty(EventsUtil.GetTriggerInfo("Plant", "Bad"));
				Assert.NotEmpty(EventsUtil.GetTriggerInfo("Plant", "OnLevel"));
				Assert.False(EventsUtil.CreateTrigger("Plant"));

				LoadRuntime();
				engine = new EvEngine();
				engine.Run(EngType.Threaded);

				// Tag trigger: a change of @Level runs OnLevel.
				SetValue("Level", 3);
				Assert.True(WaitFor(() => Value("Out") == 6));
				Assert.Equal(0, Value("High"));

				// Condition: High runs when @Level > 10 turns true.
				SetValue("Level", 12);
				Assert.True(WaitFor(() => Value("High") == 1));
				Assert.True(WaitFor(() => Value("Out") == 24));

				// Interval: Tick runs every 300 ms.
				Assert.True(WaitFor(() => Value("Ticks") >= 2));
			}
			finally
			{
				engine?.Stop();
				CloseRuntime();
			}
		}

		[Fact]
		public void ATagTriggerFiresOnceItsTagHasMovedPastTheDeadBandInSmallSteps()
		{
			EvEngine engine = null;
			try
			{
				NewProject();
				CreateTags("Level", "Out", "Seen");
				TagManager.Reset();
				TagManager.Init(false, true);

				// Steps of 3 against a dead band of 5: the second step has moved the tag 6 from where
				// the trigger last passed (0), so the action runs once. "Seen" counts every change.
				var banded = new EventsEditor.EventKernel.EventTagTrigger { TagTrigger = "Level" };
				banded.Alias = "Banded";
				banded.ActionType = EventActionTypes.Expressions.ToString();
				banded.ActionTypeIndex = 0;
				banded.Expression = "@Out = @Out + 1;";
				banded.DeadBand = 5;
				Assert.True(EventsUtil.CreateTrigger("Plant"));
				Assert.True(EventsUtil.SaveEvent("Plant", banded));
				Assert.True(EventsUtil.SaveEvent("Plant", "Every", 0, 0, "@Seen = @Seen + 1;", "Level"));

				LoadRuntime();
				engine = new EvEngine();
				engine.Run(EngType.Threaded);

				for (int step = 1; step <= 3; step++)
				{
					SetValue("Level", 3 * step);
					Assert.True(WaitFor(() => Value("Seen") == step));
				}
				Assert.True(WaitFor(() => Value("Out") == 1, 5000));
			}
			finally
			{
				engine?.Stop();
				CloseRuntime();
			}
		}

		[Fact]
		public void AWeeklyCalendarIsNotDueBeforeItsStartDate()
		{
			var due = typeof(EvEngine).Assembly.GetType("CalendarScheduling.CalendarTriggerScheduler")
				.GetMethod("IsWeeklyRecurrenceDue");
			for (int days = 1; days <= 13; days++)
				Assert.False((bool)due.Invoke(null, new object[] { 1, DateTime.Today.AddDays(days) }), "start in " + days + " days");
		}

		[Fact]
		public void TagReferencesOnTwoIdenticalExpressionLinesPointAtEachLine()
		{
			try
			{
				NewProject();
				var found = new List<Kernel.Messages.MessageData>();
				new EventsEditor.EventsDocument().SearchTags("Pump", "@Pump = 1;\n@Pump = 1;", found, new Kernel.Messages.EventsEditorReference(), false, true);
				Assert.Equal(new[] { 1, 2 }, found.Select(m => ((Kernel.Messages.EventsEditorReference)m.m_Reference).Line));
			}
			finally
			{
				CloseRuntime();
			}
		}
	}
}
