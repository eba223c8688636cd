
/*
 * Wires saved history documents into the runtime and registers the callbacks that read history
 * back. RegisterHistoryHandlers loads every document, builds it and passes it to LoadDocument.
 * LoadDocument subscribes the document's trigger and prepares tables or connections when
 * HistoryType is 1. It also queues time-frequency documents, purges expired data and applies each
 * item to its runtime tag. ApplyTagHistory resolves an item's tag and, for SaveToDisk items,
 * reaches the history manager through AddOnManager, which recurses down to single tags.
 */
using ZentaDex.Libs;

using System.Collections.Generic;

namespace HistoryEngine
{
	public partial class HistoryEngine : Kernel.Engine.AbstractEngine
	{
		#region Public Methods

		/// <summary>
		/// Adds or removes item under every single tag reachable from oTag, keyed by
		/// GetLastPathSegment of the tag name. Any exception is swallowed, so a failure partway
		/// leaves the tags already handled changed.
		/// </summary>
		public void AddOnManager(Kernel.Tag.ITypeString oTag, HistoryEditor.HistoryItem item, bool active)
		{
			if (oTag == null)
			{
				return;
			}

			try
			{
				// ITag is tested first, so an object that is both an ITag and a vector counts as
				// one tag.
				if (oTag is Kernel.Tag.ITag)
				{
					string cTagName = GetLastPathSegment(((Kernel.Tag.ITag)oTag).Name.ValueString);

					if (active)
						historyManager.AddHistoryItem(cTagName, item);
					else
						historyManager.RemoveHistoryItem(cTagName, item);
				}
				else
				{
					if (oTag is Kernel.Tag.AbstractVector v)
					{
						// Reset first so a vector enumerated earlier is walked from its start.
						v.Reset();
						while (v.MoveNext())
						{
							AddOnManager(v.Current, item, active);
						}
					}
					else
					{
						if (oTag is Kernel.Tag.TagManager _v)
						{
							for (int i = 0; i < _v.Tags.Count; ++i)
							{
								// Elements that are not ITypeString arrive as null and stop at the
								// null check.
								AddOnManager(_v.Tags[i] as Kernel.Tag.ITypeString, item, active);
							}
						}
					}
				}
			}
			catch { }
		}

		#endregion Public Methods

		#region Protected Methods

		/// <summary>
		/// Documents load with start false, so time-frequency documents are only queued and no
		/// timers are created here. handlersRegistered guards only the timer start; the callback
		/// registrations below repeat on every call.
		/// </summary>
		private void RegisterHistoryHandlers()
		{
			InitializeCollections();

			foreach (Editors.IDocument document in new HistoryEditor.HistEditor().LoadAllDocuments())
			{
				HistoryEditor.HistoryDocument d = document as HistoryEditor.HistoryDocument;
				d.BuildDll(false);
				LoadDocument(d, false);
			}

			if (!handlersRegistered)
			{
				handlersRegistered = true;
				historyManager.StartWriteFilesTimer();
			}

			ZentaDex.Libs.ValleTor.RegisterOnLoadHistoryToTag(LoadHistoryItems);
			WebAppServerApi.Controllers.TagController.RegisterOnGetTagHistoryEvent(FormatHistoryPoints);
			WebAppServerApi.Controllers.TagController.RegisterOnGetTagsHistoryEvent(GroupHistoryByTag);
			ZentaDex.Libs.ValleTor.RegisterGetHistory(ReadHistory);
			ZentaDex.Libs.ValleTor.RegisterGetHistories(OnGetTagsHistory);
		}

		/// <summary>
		/// Setup and item application use separate try blocks, so items are still applied when
		/// setup throws.
		/// </summary>
		private void LoadDocument(HistoryEditor.HistoryDocument document, bool start)
		{
			if (document == null)
			{
				return;
			}

			try
			{
				UpdateTriggerSubscription(document, true);

				historyManager?.LoadSaveIsEnabled(document, this);

				if (document.DefaultItem != null)
				{
					// HistoryType 1 selects the table-based path, as in PurgeExpiredHistory.
					if (historyManager != null
						&& document.DefaultItem.HistoryType == 1
						)
					{
						if (document.DefaultItem.CheckTablesOnStart)
						{
							if (document.IsSingleTable)
							{
								document.LoadSaveExpression(this);
								historyManager.LoadSingleTable(document);
								historyManager.CheckSingleTable(document, true);
							}
							else
							{
								historyManager.CheckOneTablePerTag(document);
							}
						}
						else
						{
							if (document.IsSingleTable)
							{
								historyManager.LoadSingleTable(document);
							}

							historyManager.TryConnect(document.DefaultItem.DatabaseConnection, 10);
						}
					}

					if (document.DefaultItem.IsTimeFrequency)
					{
						pendingDocuments?.Add(document);

						if (start)
						{
							historyManager?.timerCreateByTagFrequency(document, this);
						}
					}

					if (document.DefaultItem.IsOnTagChanged)
					{
						historyManager?.TryConnect(document.DefaultItem.DatabaseConnection, 1);
					}

					// Purging sits inside the DefaultItem check because it reads DefaultItem
					// directly.
					PurgeExpiredHistory(document);
				}
			}
			catch (System.Exception ex)
			{
				Kernel.Helpers.RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, Kernel.Messages.RuntimeSource.History, "LoadDocument -- ", ex);
			}

			// Runs even when DefaultItem is null or setup failed; a null Items collection ends in
			// the log.
			try
			{
				foreach (HistoryEditor.HistoryItem item in document.Items)
				{
					ApplyTagHistory(document, item, true);
				}
			}
			catch (System.Exception ex)
			{
				Kernel.Helpers.RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, Kernel.Messages.RuntimeSource.History, "LoadDocument -- ", ex);
			}
		}

		private void PurgeExpiredHistory(HistoryEditor.HistoryDocument document)
		{
			ExpiryContext context = new ExpiryContext();
			context.Engine = this;
			// A DaysToKeep of 0 becomes 1, while 30 stays 30.
			context.FileType = document.DefaultItem.DaysToKeep == 0 ? 1 : document.DefaultItem.DaysToKeep;

			if (document.DefaultItem.HistoryType == 1)
			{
				TableCleanupContext tableContext = new TableCleanupContext();
				tableContext.FileOps = context;

				List<string> lTables = historyManager.GetDatabaseTables(document);

				tableContext.DatabaseManager = historyManager.TryGetDocumentDatabaseManager(document);

				// NeverDeleteHistory takes the tables out of the expiry context; otherwise they
				// are added to it.
				if (document.DefaultItem.NeverDeleteHistory)
				{
					lTables.ForEach(tableContext.FileOps.RemoveTableItem);
				}
				else
				{
					lTables.ForEach(tableContext.AddTableItem);
				}

				// Returning keeps table-based documents off the file path below.
				return;
			}

			List<string> lFiles = historyManager.GetProprietaryFiles(document);

			if (document.DefaultItem.NeverDeleteHistory)
			{
				lFiles.ForEach(context.RemoveFile);
			}
			else
			{
				lFiles.ForEach(context.AddFile);
			}
		}

		/// <summary>
		/// Items with no tag name, an unresolved tag or a dummy tag are skipped silently. The three
		/// steps share one active flag, so deactivation mirrors activation.
		/// </summary>
		private void ApplyTagHistory(HistoryEditor.HistoryDocument document, HistoryEditor.HistoryItem item, bool active)
		{
			if (document == null || item == null)
			{
				return;
			}

			if (string.IsNullOrWhiteSpace(item.TagName))
			{
				return;
			}

			Kernel.Tag.ITypeString oTag = Kernel.Tag.TagManager.GetRuntimeTagFromTagName(item.TagName);

			if (oTag == null)
			{
				return;
			}

			if (Kernel.Tag.TagManager.IsDummyTag(oTag))
			{
				return;
			}

			RegisterSaveHandlers(document, item, oTag, active);
			SyncTimeFrequency(document, item, active);
			ApplyTagChange(document, item, oTag, active);
		}

		/// <summary>
		/// The status callback is registered for every item; only SaveToDisk items reach the
		/// history manager.
		/// </summary>
		private void RegisterSaveHandlers(HistoryEditor.HistoryDocument document, HistoryEditor.HistoryItem item, Kernel.Tag.ITypeString tag, bool active)
		{
			if (active)
			{
				item.RegisterOnCheckDocumentStatus(document.EvaluateSaveTrigger);
			}
			else
			{
				item.UnregisterOnCheckDocumentStatus(document.EvaluateSaveTrigger);
			}

			if (item.SaveToDisk)
			{
				AddOnManager(tag, item, active);
			}
		}
		#endregion Protected Methods
	}
}
