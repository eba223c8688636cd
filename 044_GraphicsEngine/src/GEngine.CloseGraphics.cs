using System;
using System.Linq;
using App.Configuration;
using System.Windows;
using ConfigSuite.Internationalization;

using Editors;

using Graphics;
using Graphics.Objects;

using Kernel;
using Kernel.Engine;
using Kernel.Helpers;
using Kernel.Logic;
using Kernel.Messages;

using Graphics.Helpers;

namespace GraphicsEngine {
	public partial class GEngine : AbstractEngine, IGraphicsEngine {
		/// <summary>
		/// Update All Screen References made by Symbol #SCREEN.
		/// </summary>
		public void UpdateScreenTagReferences() {
			foreach (var runtimeView in graphicsManager.LoadedViews) {
				runtimeView.UpdateScreenTagReference();
			}
		}

		/// <summary>
		/// Processes new tasks given to the runtime bus.
		/// </summary>
		public override void ProcessTasks() {
			base.ProcessTasks();

			// Pausable engines listed as paused skip all queued work this cycle; the base
			// processing above still runs.
			if ((s_ePause != EnginePauseState.Running) && (s_pausedEngines.Contains(EngineName)))
				return;

			if (isShuttingDown) {
				isShuttingDown = false;
				CheckIdleAndUpdate();
			}

			int index = 0;

			// Always reads Entries[0] and removes it after handling, so the queue drains front to
			// back; index counts processed tasks, and Entries.Count shrinks as index grows, so
			// only about half of the entries present at the start are handled per cycle.
			while (index < Entries.Count) {
				var pgraphic = Entries[0];

				switch (pgraphic.Target()) {
					// ClearCache resets path caching, then opens the graphic and stores the config
					// of the last loaded view, which this branch assumes is the one just opened.
					case LoadModes.CacheTaskKind.ClearCache:
						Paths.ResetCache();
						graphicsManager.OpenGraphic(pgraphic.Label(), pgraphic.Options(), pgraphic.IsEnabled());

						if (graphicsManager.LoadedViews != null && graphicsManager.LoadedViews.Count > 0) {
							StoreGraphicsConfig(graphicsManager.LoadedViews.Last());
						}

					break;
					case LoadModes.CacheTaskKind.UnCache:
						{
							// Drops the stored config of the first loaded view whose document name
							// matches the label, compared case-insensitively via ToUpper, before
							// the graphic itself is closed.
							int    loads = 0;

							while (loads < graphicsManager.LoadedViews.Count) {
								if (graphicsManager.LoadedViews[loads].Document.Name.ToUpper() == pgraphic.Label().ToUpper()
									&& viewConfigs.ContainsKey(graphicsManager.LoadedViews[loads])) {
									viewConfigs.Remove(graphicsManager.LoadedViews[loads]);

									break;
								}

								loads++;
							}
						}

						graphicsManager.CloseGraphic(pgraphic.Label());

					break;
					case LoadModes.CacheTaskKind.Cache:
						RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Debug, RuntimeSource.System,
										  string.Format(StringTable.PreCaching_Starting, pgraphic.Label()));

						{
							// Pre-cache fetches the graphic without showing it; only a non-null
							// view is registered with the cache window helper.
							GRuntimeView gView = graphicsManager.GetGraphic(pgraphic.Label(), pgraphic.Options(), true);

							if (gView != null) {
								CacheWindowsHelper.AddCachedWindow(pgraphic.Label(), gView);
							}
						}

						RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Debug, RuntimeSource.System,
										  string.Format(StringTable.PreCaching_Ending, pgraphic.Label()));

					break;
				}

				// The task is removed even for kinds not matched by the switch, so unknown kinds
				// are discarded rather than retried.
				Entries.RemoveAt(0);
				index++;
			}

			if (m_bUpdateMTVDynamic && !string.IsNullOrEmpty(m_sTagToUpdate)) {
				string sTag = m_sTagToUpdate;

				// Only the last segment of a slash-separated tag path is passed on;
				// "Area/Unit/Temp" becomes "Temp".
				if (sTag.Contains("/")) {
					var arryPath = sTag.Split('/');
					sTag = arryPath[arryPath.Length - 1];
				}

				UpdateMTVDynamic(sTag);
				m_bUpdateMTVDynamic = false;
				m_sTagToUpdate      = "";
			}

			// Set by SendUpdateMTV; the deferred refresh runs on the next cycle, references first,
			// then the dynamic update.
			if (isLoadingState) {
				UpdateScreenTagReferences();
				isLoadingState = false;
				UpdateMTVDynamic(true);
			}
		}

		/// <summary>
		/// Send UpdateScreenTagReferences and UpdateMTVDynamic
		/// </summary>
		public static void SendUpdateMTV() {
			isLoadingState = true;
		}

		/// <summary>
		/// Close the unit's opened graphic.
		/// </summary>
		public static void closeGraphic() {
			if (graphicsManager == null)
				return;

			// When called from a running logic unit, the graphic owning the triggering element is
			// closed in preference to the active one.
			if (LogicalUnit.CurrentExecutingUnit != null) {
				// Get graphic reference to close
				GViewElement gdocument = LogicalUnit.CurrentExecutingUnit.Event.Info as GViewElement;

				if (gdocument != null) {
					// Close active graphic and exit
					graphicsManager.CloseRuntimeView(gdocument);
					return;
				}

				object objectInfo = LogicalUnit.CurrentExecutingUnit.Event.Info;

				// If object went from graphic view, close that graphic and exit
				if (objectInfo is AbstractGObject gobject) {
					// Get Graphic Control
					FrameworkElement gcontrol = gobject.Component;

					// Search graphic that is opened and close it
					while (gcontrol != null) {
						if (gcontrol is GRuntimeView) {
							// Close active graphic and exit
							graphicsManager.CloseRuntimeView(gcontrol as GRuntimeView);
							return;
						}

						// Walks up the visual parents until the enclosing runtime view is found.
						gcontrol = gcontrol.Parent as FrameworkElement;
					}
				}
			}

			string sActualDocument = "";

			if (((GEngine) graphicsManager.GetEngine).actualView is {}) {
				sActualDocument = ((GEngine) graphicsManager.GetEngine).actualView.Document != null
									  ? ((GEngine) graphicsManager.GetEngine).actualView.Document.FullNameDocument
									  : "";
			}

			// Among active views with a document, the last one in the loaded list wins over the
			// engine's current view.
			foreach (GRuntimeView view in graphicsManager.LoadedViews) {
				// No document in graphic
				if (!view.IsActive || view.Document == null) {
					continue;
				}

				if (view.Document.FullNameDocument != sActualDocument) {
					sActualDocument = view.Document.FullNameDocument;
				}
			}

			closeGraphic(sActualDocument);
		}

		/// <summary>
		/// Close a specific graphic.
		/// </summary>
		/// <param name="sGraphic">The name of the graphic.</param>
		public static void closeGraphic(string sGraphic) {
			// Empty names and an unset handler are silently ignored.
			if ((string.IsNullOrEmpty(sGraphic)) || closeGraphicHandler == null)
				return;

			closeGraphicHandler(sGraphic);
		}

		/// <summary>
		/// Close a group screen's graphic.
		/// </summary>
		/// <param name="groupscreen">The GroupScreen to close.</param>
		public static void closeGraphicInScreen(GGroupScreen groupscreen) {
			if (groupscreen == null || closeGroupScreenHandler == null)
				return;

			closeGroupScreenHandler(groupscreen);
		}

		/// <summary>
		/// Close all graphics of the application.
		/// </summary>
		public static void closeAllGraphics() {
			if (graphicsManager == null)
				return;

			foreach (GRuntimeView grview in graphicsManager.LoadedViews) {
				closeGraphic(((GDocument) grview.Document).Name);
			}
		}

		/// <summary>
		/// Disables all graphics.
		/// </summary>
		public static void disableAllGraphics() {
			if (graphicsManager == null)
				return;

			foreach (GRuntimeView grview in graphicsManager.LoadedViews) {
				grview.IsEnabled = false;
			}
		}
	}
}
