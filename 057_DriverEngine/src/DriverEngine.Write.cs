/*
 * Sends driver item values from engine tags to an external driver assembly through reflection.
 * Write collects a document's items, or wraps one item, and WriteDriver hands them to a
 * WriteContext whose RunWriteLoop runs on a new background thread. WriteThread checks the driver's
 * connection, turns each tag value into a driver value with an offset and a scale, stores the
 * values in each item's Values property and calls the driver's Write method with the document's
 * configuration. ReadDocumentItems builds the same value lists for a given method. Shared state
 * includes tagsByItem, tagOffsets, TagValues, the WriteMethod and ValuesProperty cached on each
 * DriverExternDll, and an item queue keyed by managed thread id.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using Kernel.Engine;
using Kernel.Helpers;
using Kernel.Messages;
using Kernel.Tag;
using System.Linq;
//Fim using's padrão GALNEREL.

using System.Runtime.InteropServices;
using DriverEditor;
using ConfigSuite;
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using MessageSeverity = ConfigSuite.ProjectSettings.LogLevel.MessageSeverity;

namespace DriverEngine
{
    public partial class DriverEngine : AbstractEngine
	{
        // #### Método para Escrever os itens do Driver #### --BEGIN--
        public void Write(DriverEditor.DriverDocument doc)
		{
			// Each guard returns silently: no document, a stopped engine, no driver loaded for the
			// document's key, no item list for this document or no runtime instance means nothing
			// is written.
			if ((object)doc == null)
				return;

			if (!IsRunning)
				return;

			if (externDlls == null)
				return;

			string key = doc.GetDriverKey();

			if (!externDlls.ContainsKey(key))
				return;

			DriverExternDll fieldApp = externDlls[key];

			if (fieldApp.DriverItemsDic == null)
				return;

			if (!fieldApp.DriverItemsDic.ContainsKey(doc))
				return;

			if (fieldApp.RuntimeInstance == null)
				return;

			// Passes the document's stored item list, so every item of the document is written in
			// one call.
			WriteDriver(doc, fieldApp.DriverItemsDic[doc]);

		} // -- END --

		// #### Método para Escrever os itens do Driver #### --BEGIN--
		public void Write(DriverEditor.DriverDocument doc, object driverItem)
		{
			// Wraps the single item so it takes the same write path as a full document; unlike the
			// other overload, no engine or driver checks run here before WriteDriver.
			List<object> driverItems = new List<object>();
			driverItems.Add(driverItem);

			WriteDriver(doc, driverItems);

		} // -- END --

		/// <summary>
		/// Fills each item's Values with current tag values and calls the given method with the
		/// document's configuration and the collected items. The method's second parameter type is
		/// created with its parameterless constructor and used as an IList. Any exception is
		/// swallowed, so a failure here leaves no log.
		/// </summary>
		private void ReadDocumentItems(DriverDocument doc, DriverExternDll externDll, MethodInfo method)
		{
			if (doc == null || externDll == null || method == null) return;
			try
			{
				object args = Activator.CreateInstance(method.GetParameters()[1].ParameterType);
				List<object> driverItems = externDll.DriverItemsDic[doc];
				PropertyInfo driverValuesProp = externDll.ValuesProperty;
				List<object>.Enumerator enumerator = driverItems.GetEnumerator();
				try
				{
					while (enumerator.MoveNext())
					{
						object driverItem = enumerator.Current;
						if (driverValuesProp == null)
						{
							// Values is looked up once from the first item and cached on the
							// driver, so later items are expected to share that type.
							driverValuesProp = driverItem.GetType().GetProperty("Values");
							externDll.ValuesProperty = driverValuesProp;
						}
						if (driverValuesProp != null)
						{
							List<object> values = new List<object>();
							List<string> tagNames = new List<string>();
							if (tagsByItem.ContainsKey(driverItem))
							{
								List<ITag> driverTags = tagsByItem[driverItem];
								List<ITag>.Enumerator enumerator2 = driverTags.GetEnumerator();
								try
								{
									while (enumerator2.MoveNext())
									{
										ITag driverTag = enumerator2.Current;
										object driverTagValue = driverTag.Value.Value;
										// Offset comes first, then scale: offset 5 and value 25
										// give 20; scale 2 then gives 40, scale -4 gives 20 / 4 =
										// 5, and scale 0 leaves 20. Non-numeric values skip both
										// steps.
										if (tagOffsets.TryGetValue(driverTag, out var offset) && double.TryParse(driverTagValue.ToString(), out var num))
										{
											driverTagValue = num - offset;
										}
										if (TagValues.TryGetValue(driverTag, out var scale) && double.TryParse(driverTagValue.ToString(), out var numericValue) && scale != 0.0)
										{
											if (scale > 0.0)
											{
												driverTagValue = numericValue * scale;
											}
											else
											{
												scale = Math.Abs(scale);
												driverTagValue = numericValue / scale;
											}
											// Int tags are rounded with Math.Round's default
											// to-even rule, so 20 / 8 = 2.5 becomes 2, and the
											// value stays a double.
											if (driverTag.Type == EnumTagType.Int && double.TryParse(driverTagValue.ToString(), out var num2))
											{
												driverTagValue = Math.Round(num2);
											}
										}
										tagNames.Add(((ITypeString)driverTag).AtomicName);
										values.Add(driverTagValue);
										if (IsDriverGroup(driverTag.CommUri.Group))
										{
											// A name with a slash keeps only its second segment,
											// so 'Plant/Pump1' logs as 'Pump1'; otherwise the
											// atomic name is used.
											string tagName = ((!driverTag.Name.ValueString.Contains("/")) ? ((ITypeString)driverTag).AtomicName : driverTag.Name.ValueString.Split('/')[1]);
											RuntimeLogger.Log(MessageSeverity.Debug, RuntimeSource.Driver, string.Format(StringTable.DriverExternDll_ReadWrite, doc.Name, tagName, driverTag.Value.Value));
										}
									}
								}
								finally
								{
									((IDisposable)enumerator2).Dispose();
								}
								// Values is replaced only for items that have tags; items without
								// tags still go to the driver with whatever Values they already
								// hold.
								driverValuesProp.SetValue(driverItem, values, null);
							}
							((IList)args).Add(driverItem);
						}
					}
				}
				finally
				{
					((IDisposable)enumerator).Dispose();
				}
				// The driver is called only when at least one item was collected and a
				// configuration exists under the document's name.
				if (((IList)args).Count > 0 && externDll.ConfigurationInstance.ContainsKey(doc.Name))
				{
					method.Invoke(externDll.RuntimeInstance, new object[]
					{
						externDll.ConfigurationInstance[doc.Name],
						args
					});
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Returns an item's tags; for ReadOnlyOnScreen documents only tags whose value has client
		/// subscriptions are kept. Without that flag the stored list itself is returned, not a
		/// copy. A null or unknown item gives an empty list.
		/// </summary>
		private List<ITag> GetReadableTags(object item, DriverDocument doc)
		{
			List<ITag> result = new List<ITag>();
			if (tagsByItem != null && item != null && tagsByItem.TryGetValue(item, out var tags))
			{
				if (doc.ReadOnlyOnScreen)
				{
					foreach (ITag tag in tags)
					{
						if (tag.Value.HasEventsSubscribedByClients())
						{
							result.Add(tag);
						}
					}
					return result;
				}
				return tags;
			}
			return result;
		}

		/// <summary>
		/// Each call starts its own background thread, named after the engine, unless
		/// CanWriteDocument refuses the document first. STA is set only on Windows, where apartment
		/// states apply.
		/// </summary>
		public void WriteDriver(DriverEditor.DriverDocument doc, List<object> items)
		{
			WriteContext context = new WriteContext();
			context.Engine = this;
			context.Document = doc;
			context.Items = items;
			if (!CanWriteDocument(context.Document)) return;
			Thread thread = new Thread(new ThreadStart(context.RunWriteLoop));
			thread.Name = EngineName;
			if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
			{
				thread.SetApartmentState(ApartmentState.STA);
			}
			thread.IsBackground = true;
			thread.Start();
		}

		public void WriteThread(DriverDocument doc, List<object> items)
		{
			// A finishing document or active filtering skips the write before anything is queued.
			if ((object)doc == null || doc.IsFinishing || filteringEnabled) return;
			List<object> queued = new List<object>();
			try
			{
				// This id keys the write's queue entries; the finally block reads it again on the
				// same thread to remove what is left.
				int cId = Environment.CurrentManagedThreadId;
				List<object>.Enumerator enumerator;
				// Items are enqueued under this thread's id before any early return. Items still
				// queued on an early return or failure are dequeued when the write ends.
				foreach (object obj in items)
				{
					EnqueueForKey(cId, obj);
					queued.Add(obj);
				}
				string key = doc.GetDriverKey();
				if (externDlls == null || !externDlls.ContainsKey(key)) return;
				DriverExternDll externDll = externDlls[key];
				if (externDll.RuntimeInstance == null || items == null) return;
				MethodInfo IsConnected = externDll.IsConnected;
				if (IsConnected != null)
				{
					object connected = IsConnected.Invoke(externDll.RuntimeInstance, null);
					// The answer is compared as upper-cased text, so a boolean false or the string
					// 'false' both mean disconnected; null or any other value lets the write
					// proceed.
					if (connected != null && connected.ToString().ToUpper() == "FALSE")
					{
						enumerator = items.GetEnumerator();
						try
						{
							while (enumerator.MoveNext())
							{
								object item = enumerator.Current;
								// When disconnected, every tag of every item gets quality 0 before
								// returning; an item missing from tagsByItem throws here and ends
								// in the catch below.
								List<ITag>.Enumerator enumerator2 = tagsByItem[item].GetEnumerator();
								try
								{
									while (enumerator2.MoveNext())
									{
										ITag tag = enumerator2.Current;
										SetTagQuality(tag, 0);
									}
								}
								finally
								{
									enumerator2.Dispose();
								}
							}
						}
						finally
						{
						}
						if (IsDocumentDriverConfigured(doc))
						{
							// Several items give one document-level warning; a single item gives
							// one warning per tag, named the same way as in the debug logs.
							if (items.Count > 1)
							{
								RuntimeLogger.Log(MessageSeverity.Warning, RuntimeSource.Driver, $"Document: '{doc.Name}' write error - Not Connected");
							}
							else
							{
								List<ITag>.Enumerator enumerator3 = tagsByItem[items[0]].GetEnumerator();
								try
								{
									while (enumerator3.MoveNext())
									{
										ITag tag = enumerator3.Current;
										string itemName = (tag.Name.ValueString.Contains("/") ? tag.Name.ValueString.Split('/')[1] : ((ITypeString)tag).AtomicName);
										RuntimeLogger.Log(MessageSeverity.Warning, RuntimeSource.Driver, $"Document: '{doc.Name}' | Item: '{itemName}' write error - Not Connected");
									}
								}
								finally
								{
									enumerator3.Dispose();
								}
							}
						}
						return;
					}
				}
				MethodInfo washInMethod = externDll.WriteMethod;
				if (washInMethod == null)
				{
					// The runtime's public Write method is found by name once and cached on the
					// driver.
					washInMethod = externDll.RuntimeInstance.GetType().GetMethod("Write");
					externDll.WriteMethod = washInMethod;
				}
				if (washInMethod != null)
				{
					object driverConfigArgs = Activator.CreateInstance(washInMethod.GetParameters()[1].ParameterType);
					PropertyInfo driverValuesProp = externDll.ValuesProperty;
					enumerator = items.GetEnumerator();
					try
					{
						while (enumerator.MoveNext())
						{
							object driverItem = enumerator.Current;
							bool flag2 = false;
							Dictionary<string, object> driverTagsDic = new Dictionary<string, object>();
							List<ITag> driverTags;
							if (tagsByItem.ContainsKey(driverItem))
							{
								driverTags = tagsByItem[driverItem];
								foreach (ITag driverTag in driverTags)
								{
									object driverTagValue = driverTag.Value.Value;
									if (tagOffsets.TryGetValue(driverTag, out var offset) && double.TryParse(driverTagValue.ToString(), out var num))
									{
										driverTagValue = num - offset;
									}
									if (TagValues.TryGetValue(driverTag, out var scale) && double.TryParse(driverTagValue.ToString(), out var numericValue) && scale != 0.0)
									{
										if (scale > 0.0)
										{
											driverTagValue = numericValue * scale;
										}
										else
										{
											scale = Math.Abs(scale);
											driverTagValue = numericValue / scale;
										}
										if (driverTag.Type == EnumTagType.Int && double.TryParse(driverTagValue.ToString(), out var num2))
										{
											driverTagValue = Math.Round(num2);
										}
									}
									string tagName = ((!driverTag.Name.ValueString.Contains("/")) ? ((ITypeString)driverTag).AtomicName : driverTag.Name.ValueString.Split('/')[1]);
									// Two tags of one item that reduce to the same name make Add
									// throw, which ends the whole write in the catch below.
									driverTagsDic.Add(tagName, driverTagValue);
									// Reassigned for each tag, so only the last tag's group
									// decides whether this item's values are logged.
									flag2 = IsDriverGroup(driverTag.CommUri.Group);
								}
							}
							// Polls IsQueuedAt every 10 ms until it reports false or the budget
							// runs out: with doc.Timeout 100 the budget is 110 ms, so at most 11
							// sleeps before the item is written anyway.
							int waitStep = 10;
							int timeout = doc.Timeout + waitStep;
							for (bool isWriting = IsQueuedAt(cId, driverItem); isWriting; isWriting = IsQueuedAt(cId, driverItem))
							{
								Thread.Sleep(waitStep);
								timeout -= waitStep;
								if (timeout <= 0) break;
							}
							lock (lastWriteTimes)
							{
								// Records now as the item's last write time; the same lock covers
								// removing the item from the queue and from the local list, so the
								// finally block won't dequeue it again.
								if (!lastWriteTimes.ContainsKey(driverItem))
								{
									lastWriteTimes.Add(driverItem, DateTime.Now);
								}
								else
								{
									lastWriteTimes.Remove(driverItem);
									lastWriteTimes.Add(driverItem, DateTime.Now);
								}

								DequeueForKey(cId, driverItem);
								queued.Remove(driverItem);
							}
							if (driverValuesProp == null)
							{
								driverValuesProp = driverItem.GetType().GetProperty("Values");
								externDll.ValuesProperty = driverValuesProp;
							}
							if (driverValuesProp != null)
							{
								List<object> values = new List<object>();
								if (tagsByItem.ContainsKey(driverItem))
								{
									_ = tagsByItem[driverItem];
									// Values come from the adjusted dictionary built before the
									// wait, not reread from the tags.
									foreach (KeyValuePair<string, object> driverTagPair in driverTagsDic)
									{
										values.Add(driverTagPair.Value);
										if (flag2)
										{
											RuntimeLogger.Log(MessageSeverity.Debug, RuntimeSource.Driver, string.Format(StringTable.DriverExternDll_Write, doc.Name, driverTagPair.Key, driverTagPair.Value));
										}
									}
									driverValuesProp.SetValue(driverItem, values, null);
								}
								((IList)driverConfigArgs).Add(driverItem);
							}
						}
					}
					finally
					{
					}
					if (((IList)driverConfigArgs).Count > 0 && externDll.ConfigurationInstance.ContainsKey(doc.Name))
					{
						object[] parameters = new object[2]
						{
							externDll.ConfigurationInstance[doc.Name],
							driverConfigArgs
						};
						// One driver call carries all collected items with the configuration
						// stored under the document's name.
						washInMethod.Invoke(externDll.RuntimeInstance, parameters);
					}
				}
			}
			catch (Exception ex)
			{
				// Failures are logged only when the document's driver is configured; otherwise
				// they are dropped.
				if (IsDocumentDriverConfigured(doc)) RuntimeLogger.Log(MessageSeverity.Warning, RuntimeSource.Driver, ex);
			}
			finally
			{
				// Dequeues every item not yet written, whether the write returned early or failed,
				// so nothing stays queued under this thread's id.
				int queuedId = Environment.CurrentManagedThreadId;
				lock (lastWriteTimes)
				{
					foreach (object obj in queued)
					{
						DequeueForKey(queuedId, obj);
					}
				}
			}
		}
	}
} // namespace DriverEngine
