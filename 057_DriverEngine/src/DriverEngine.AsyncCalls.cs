/*
 * Runs the engine's auto-read polling, driver reads and driver writes on thread-pool tasks so
 * callers can await them.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using DriverEditor;

namespace DriverEngine
{
	public partial class DriverEngine : Kernel.Engine.AbstractEngine
	{
		public async Task AutoReadAsync(DriverDocument doc)
		{
			await Task.Run(() =>
			{
				bool done = false;
				while (!done)
				{
					// The loop ends once the map is null or no longer holds this document, so
					// removing the document stops the polling.
					if (this.AutoReadItemsByDocument != null && this.AutoReadItemsByDocument.TryGetValue(doc, out var autoReadItemList))
					{
						foreach (var autoReadItem in autoReadItemList)
						{
							if (autoReadItem.Tag != null)
							{
								var canRead = autoReadItem.Tag.Value.HasEventsSubscribedByClients();
								// UpdateAutoRead runs only when the flag changes, not on every
								// pass.
								if (canRead != autoReadItem.CanRead)
								{
									autoReadItem.CanRead = canRead;
									this.UpdateAutoRead(doc, autoReadItem);
								}
							}
						}

						// Checks again about once a second, blocking a pool thread in between.
						Thread.Sleep(1000);
					}
					else
					{
						done = true;
					}
				}
			});
		}


		public override async Task ReadDriverAsync(DriverDocument doc)
		{
			await Task.Run(() => this.ReadThread(doc));
		}

		public override async Task WriteDriverAsync(DriverDocument doc, List<object> objs)
		{
			await Task.Run(() => this.WriteThread(doc, objs));
		}
	}
}
