using Kernel.Engine;
using Kernel.Helpers;
using Kernel.Tag;
using TunnelingEditor;
using TunnelingEditor.Utils;
using TunnelingEngine;
using Xunit;
using static Tests.TestProject;
using static Tests.Poll;

namespace Tests
{
	public class TunnelingTests
	{
		/// <summary>
		/// A tunneling document (made as TunUtil makes it) links @Source to @Target: the engine the
		/// runtime starts copies the source's value to the target at start and on each change.
		/// </summary>
		[Fact]
		public void TunEngineCopiesTheSourceTagToItsTargetTag()
		{
			var engine = new TunEngine();
			try
			{
				StartRuntime("Source", "Target");

				var item = new TunItem { TagLeft = "@Source", TagRight = "@Target", Direction = TunDirection.FromTo };
				Assert.True(TunUtil.CreateTunneling("Link", "TRUE", new[] { item }));

				ITagProperty source = TagManager.GetRuntimeTagPropertyFromTagName("Source");
				ITagProperty target = TagManager.GetRuntimeTagPropertyFromTagName("Target");
				source.Value = 7;

				engine.Run(EngType.Threaded);
				Assert.True(WaitFor(() => Convert.ToInt32(target.Value) == 7));

				source.Value = 42;
				Assert.True(WaitFor(() => Convert.ToInt32(target.Value) == 42));
			}
			finally
			{
				engine.Stop();
				CloseRuntime();
			}
		}

		/// <summary>
		/// An item added to a tunneling document through AddItem reports its later edits to the
		/// document.
		/// </summary>
		[Fact]
		public void TunDocumentHearsTheEditsOfAnAddedItem()
		{
			var document = new TunDocument();
			var changes = new List<string>();
			document.RegisterOnPropertyChanged((sender, e) => changes.Add(e.PropertyName));
			var item = new TunItem();
			document.AddItem(item);

			item.TagLeft = "@Source";
			Assert.Contains("TagLeft", changes);
		}

		/// <summary>
		/// A direction that the item's handler refuses is not kept: the item keeps its direction.
		/// </summary>
		[Fact]
		public void ARefusedDirectionIsRolledBack()
		{
			var item = new TunItem { TagLeft = "@Source", TagRight = "@Target", Direction = TunDirection.FromTo };
			item.RegisterOnCanConfigureDirection((sender, direction) => false);

			item.Direction = TunDirection.ToFrom;
			Assert.Equal(TunDirection.FromTo, item.Direction);
		}
	}
}
