using Kernel.Engine;
using Kernel.Helpers;
using Kernel.Tag;
using SimulationEngine;
using Xunit;
using static Tests.TestProject;

namespace Tests
{
	public class SimulationEngineTests
	{
		/// <summary>
		/// A tag simulated as a linear ramp of 3 samples over 1500 ms between its limits 0 and 100
		/// takes 0, 50 and 100 in turn while the engine runs, and keeps its value once its
		/// simulation is stopped.
		/// </summary>
		[Fact]
		public void SimulatedTagFollowsItsLinearRampUntilStopped()
		{
			var engine = new SimEngine();
			try
			{
				StartRuntime("Level");

				var level = (ITagNumeric)TagManager.GetRuntimeTagFromTagName("Level");
				level.MinValue.Value = 0;
				level.MaxValue.Value = 100;
				level.Comm.ValueString = "Simulation\tLinear:3\t1500:0:0";

				engine.Run(EngType.Passive);
				var seen = new List<int>();
				for (int i = 0; i < 3; i++)
				{
					Thread.Sleep(i == 0 ? 250 : 500);
					engine.ProcessTasks();
					seen.Add(level.Value.ValueInt);
				}
				Assert.Equal(new[] { 0, 50, 100 }, seen);

				TagManager.StartStopTagSimulation("Level", false);
				Thread.Sleep(500);
				engine.ProcessTasks();
				Assert.Equal(100, level.Value.ValueInt);
			}
			finally
			{
				engine.Stop();
				CloseRuntime();
			}
		}
	}
}
