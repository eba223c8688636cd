using GrpcProto.Protos;
using GrpcService.Services;
using Kernel.Engine;
using Kernel.Helpers;
using Kernel.Tag;
using ScriptEditor;
using ScriptEngine;
using Xunit;
using static Tests.TestProject;

namespace Tests
{
	public class ScriptTests
	{
		/// <summary>
		/// Service document made and saved as the editor does (saving compiles every service into
		/// the project's service library). HasFile as after the editor's Save As dialog.
		/// </summary>
		internal static SDocument SaveService(string name, SDocument.ExprType type, string logic, string tag = "", string condition = "true", int interval = 1000, string enable = "TRUE")
		{
			var document = new SDocument { Editor = new SEditor(), Path = Path.Combine(Paths.ServicePath, name + ".script") };
			document.STypeIndex = type == SDocument.ExprType.Trigger ? 1 : 0;
			document.Tag = tag;
			document.Expression = condition;
			document.Interval = interval;
			document.Logic = logic;
			document.Enable = enable;
			document.HasFile = true;
			document.Save();
			return document;
		}

		private static object Value(string tag) => TagManager.GetRuntimeTagPropertyFromTagName(tag).Value;

		[Fact]
		public void ServicesRunOnTheirTriggerIntervalAndNameAndABrokenOneDoesNotRun()
		{
			SEngine engine = null;
			try
			{
				NewProject();
				CreateTags("Trig", "Out", "Level", "Named", "Bad");

				SaveService("OnTrig", SDocument.ExprType.Trigger, "@Out = @Trig * 2;", tag: "Trig");
				SaveService("Every", SDocument.ExprType.Condition, "@Level = @Level + 1;", interval: 300);
				SaveService("ByName", SDocument.ExprType.Condition, "@Named = 5;", condition: "false");
				SDocument broken = SaveService("Broken", SDocument.ExprType.Condition, "@Bad = 9 +;", interval: 100);
				Assert.True(broken.HasError);
				var errors = new List<Kernel.Messages.MessageData>();
				Assert.False(broken.Validate(ref errors, false));
				Assert.NotEmpty(errors);
				// A loop of calls that does not pass through the service checked ends its check;
				// a loop through it is reported.
				SaveService("LoopA", SDocument.ExprType.Condition, "LoopB();", condition: "false");
				SDocument loopB = SaveService("LoopB", SDocument.ExprType.Condition, "LoopA();", condition: "false");
				SDocument caller = SaveService("Caller", SDocument.ExprType.Condition, "LoopA();", condition: "false");
				Kernel.Messages.MessageData crossError = null;
				Assert.True(caller.ValidateCrossReference(ref crossError));
				Assert.False(loopB.ValidateCrossReference(ref crossError));

				LoadRuntime();
				engine = new SEngine();
				engine.Run(EngType.Passive);

				// Trigger: a change of @Trig runs OnTrig.
				TagManager.GetRuntimeTagPropertyFromTagName("Trig").Value = 3;
				engine.ProcessEvents();
				Assert.Equal(6, Convert.ToInt32(Value("Out")));

				// Condition: Every runs at once, then again only once its interval has passed.
				engine.ProcessTasks();
				Assert.Equal(1, Convert.ToInt32(Value("Level")));
				engine.ProcessTasks();
				Assert.Equal(1, Convert.ToInt32(Value("Level")));
				Thread.Sleep(400);
				engine.ProcessTasks();
				Assert.Equal(2, Convert.ToInt32(Value("Level")));

				// By name: the gRPC rpc RunService runs ByName, whose condition never holds.
				Assert.Equal(0, Convert.ToInt32(Value("Named")));
				new ServicesService().RunService(new RunServiceRequest { SServiceName = "ByName" }, null);
				engine.ProcessTasks();
				Assert.Equal(5, Convert.ToInt32(Value("Named")));

				// The service that does not compile never sets its tag.
				Assert.Equal(0, Convert.ToInt32(Value("Bad")));
			}
			finally
			{
				engine?.Stop();
				CloseRuntime();
			}
		}

		[Fact]
		public void TwoTriggerServicesOnOneTagBothRunAndAnEnableExpressionOnATagGatesItsService()
		{
			SEngine engine = null;
			try
			{
				NewProject();
				CreateTags("PumpIn", "PumpOut", "Gate", "GateOut");
				SaveService("Pump", SDocument.ExprType.Trigger, "@PumpOut = @PumpIn + 1000;", tag: "PumpIn");
				SaveService("Gated", SDocument.ExprType.Trigger, "@GateOut = @PumpIn;", tag: "PumpIn", enable: "@Gate > 0");

				LoadRuntime();
				engine = new SEngine();
				engine.Run(EngType.Passive);

				void Write(int gate, int pumpIn)
				{
					TagManager.GetRuntimeTagPropertyFromTagName("Gate").Value = gate;
					engine.ProcessEvents();
					TagManager.GetRuntimeTagPropertyFromTagName("PumpIn").Value = pumpIn;
					engine.ProcessEvents();
				}

				// Both services run on a change of @PumpIn; Gated only while @Gate > 0 holds.
				Write(0, 23);
				Assert.Equal(1023, Convert.ToInt32(Value("PumpOut")));
				Assert.Equal(0, Convert.ToInt32(Value("GateOut")));
				Write(1, 40);
				Assert.Equal(1040, Convert.ToInt32(Value("PumpOut")));
				Assert.Equal(40, Convert.ToInt32(Value("GateOut")));
				Write(0, 42);
				Assert.Equal(1042, Convert.ToInt32(Value("PumpOut")));
				Assert.Equal(40, Convert.ToInt32(Value("GateOut")));
			}
			finally
			{
				engine?.Stop();
				CloseRuntime();
			}
		}
	}
}
