/*
 * Provides static script-callable operations that open and close graphics in the view, load a
 * graphic into a group screen, report the mouse position inside the current view, and export
 * graphics or templates to HTML. The open, close and screen methods forward to
 * GraphicsEngine.GEngine. Each SetScreen overload runs GGroupScreen.CanSetScreen first, then
 * either swaps the screen's content or logs a warning and shows a cross-reference grid. The four
 * export methods share one lock, a queue of (path, tag, isTemplate) entries and a single STA
 * worker thread that drains that queue, using two "save all" flags and the path being saved to
 * refuse duplicate requests. When ViewerTagManager.IsRunning, an export request is passed to the
 * graphics client instead, and results reach an optional tag through SetTagResult.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using Graphics.Objects;
using Graphics.Objects.ScriptObjects;
using Kernel.Messages;
using Kernel.Tag;
using WPFHelpers.Utils;
using Kernel.Helpers;
using System.IO;
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using Editors;
using System.Windows;
using System.Windows.Controls;
using Graphics.Objects.Properties;
using Graphics;

namespace ZentaDex.Libs
{
    /// <summary>
    /// The class is static so the ClearScreen and SetScreen overloads can be extension methods on
    /// IGroupScreen. The mouse and export state lives in static fields that the static constructor
    /// sets up.
    /// </summary>
    [PhiSystemLibrary]
    public static class JalsaTia
    {
        #region OpenGraphic
        /// <summary>
        /// Same engine call as Open(string). Every open overload in this class passes false as the
        /// final argument to the engine unchanged.
        /// </summary>
        public static void OpenGraphic(string graphicName)
        {
            GraphicsEngine.GEngine.openGraphic(graphicName, false);
        }
        /// <summary>
        /// Opens graphics in the View
        /// </summary>
        /// <param name="graphicName">Graphic name</param>            
        [PhiFunctionComments("void Open(string graphicName)", "PHIFunctionLibrary_PHIScreen_OpenGraphics")]
        public static void Open(string graphicName)
        {
            GraphicsEngine.GEngine.openGraphic(graphicName, false);
        }


        #endregion OpenGraphic
        #region OpenGraphic Tag
        /// <summary>
        /// Tag overload: a single tag name is handed to the engine's tag-aware open together with
        /// the graphic name.
        /// </summary>
        public static void OpenGraphic(string graphicName, string tagName)
        {
            GraphicsEngine.GEngine.openGraphic(graphicName, tagName, false);
        }

        /// <summary>
        /// Opens a graphic in View and sets the tag for it.
        /// </summary>                
        /// <param name="graphicName">Graphic name</param>
        /// <param name="tagName">Tag name</param>                    
        [PhiFunctionComments("void Open(string graphicName, string tag)", "PHIFunctionLibrary_PHIScreen_OpenGraphicsScreenTag")]
        public static void Open(string graphicName, string tagName)
        {
            GraphicsEngine.GEngine.openGraphic(graphicName, tagName, false);
        }
        #endregion OpenGraphic Tag
        #region OpenGraphic Tags
        /// <summary>
        /// The dictionary is passed to the engine as it is, with no null or empty check here. Its
        /// structure is described in the Open doc comment below.
        /// </summary>
        public static void OpenGraphic(string graphicName, Dictionary<string, string> tags)
        {
            GraphicsEngine.GEngine.openGraphic(graphicName, tags, false);
        }

        /// <summary>
        /// Opens a graphic in View and sets a set of tag related to that graphic.
        /// </summary>                
        /// <param name="graphicName">Graphic name</param>
        /// <param name="tags">Dictionary containing the structure {screen_tag, tag_to_link}</param>        
        [PhiFunctionComments("void Open(string graphicName, Dictionary<string, string> tags)", "PHIFunctionLibrary_PHIScreen_OpenGraphicsScreenTagDic")]
        public static void Open(string graphicName, Dictionary<string, string> tags)
        {
            GraphicsEngine.GEngine.openGraphic(graphicName, tags, false);
        }
        #endregion OpenGraphic Tags
        #region CloseGraphic
        /// <summary>
        /// No name is given, so closeGraphic() decides which graphic closes. Close() below makes
        /// the same call.
        /// </summary>
        public static void CloseGraphic()
        {
            GraphicsEngine.GEngine.closeGraphic();
        }

        [PhiFunctionComments("void Close()", "PHIFunctionLibrary_PHIScreen_CloseGraphics_NoParameters")]
        public static void Close()
        {
            GraphicsEngine.GEngine.closeGraphic();
        }
        #endregion CloseGraphic
        #region CloseGraphic graphicName
        /// <summary>
        /// Named form of CloseGraphic, identical to Close(string).
        /// </summary>
        public static void CloseGraphic(string graphicName)
        {
            GraphicsEngine.GEngine.closeGraphic(graphicName);
        }

        /// <summary>
        /// Closing a graphic in View by specifying its name.
        /// </summary>                
        /// <param name="graphicName">Graphic name</param>            
        [PhiFunctionComments("void Close(string graphicName)", "PHIFunctionLibrary_PHIScreen_CloseGraphics")]
        public static void Close(string graphicName)
        {
            GraphicsEngine.GEngine.closeGraphic(graphicName);
        }

        #endregion CloseGraphic graphicName

        /// <summary>
        /// Only closes whatever the screen holds. No CanSetScreen check is needed because nothing
        /// is opened.
        /// </summary>
        public static void ClearScreen(this IGroupScreen instance)
        {
            Logger.DebugLog(4, "JalsaTia ClearScreen");

            // Close the current graph
            GraphicsEngine.GEngine.closeGraphicInScreen(instance.Screen);
        }

        /// <summary>
        /// Loads graphicName into the group screen, or empties the screen when the name is null or
        /// empty. This is the only overload that shows the wait cursor. It sets the cursor before
        /// any work and resets it to the arrow as its last step.
        /// </summary>
        public static void SetScreen(this IGroupScreen instance, string graphicName)
        {
            System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;

            Logger.DebugLog(4, "JalsaTia OpenScreen");

            // It a valid graph, set it. Otherwise leave it empty.
            if (!string.IsNullOrEmpty(graphicName))
            {
                // get full path
                string parentpath = Paths.GetDocumentFullNameFromPath(instance.Screen.ParentDocument.Path, instance.Screen.ParentDocument.Editor.Path, instance.Screen.ParentDocument.Editor.Extention);


                //Test for recursion
                string reason = string.Empty;
                // CanSetScreen receives the target name, the full path of the document that owns
                // this screen, and that document. It fills reason when it refuses. The current
                // content is replaced only when the check passes.
                if (GGroupScreen.CanSetScreen(graphicName,
                                                parentpath,
                                                instance.Screen.ParentDocument,
                                                ref reason))
                {
                    // Close the current graph
                    GraphicsEngine.GEngine.closeGraphicInScreen(instance.Screen);
                    // The close runs before the open so the screen never holds two graphics.
                    // ExecutePendingActions then runs any pending engine actions straight after
                    // the swap.
                    GraphicsEngine.GEngine.openGraphicInScreen(instance.Screen, graphicName);
                    GEngineHelper.ExecutePendingActions();
                }
                else
                {
                    // On refusal nothing is closed, so the screen keeps its current content. A
                    // warning naming graphicName is logged, and the screen shows a cross-reference
                    // grid built from the name and the reason.
                    RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Warning, RuntimeSource.Graphics, string.Format(StringTable.DisplayCrossReference_GGroupScreen, graphicName));
                    instance.Screen.SetCrossReferenceGrid(graphicName, reason);
                }
            }
            else
            {
                // A null or empty name clears the screen instead of opening anything.
                GraphicsEngine.GEngine.closeGraphicInScreen(instance.Screen);
            }

            System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Arrow;
        }

        /// <summary>
        /// Same flow as the two-argument overload, but the graphic opens with one tag, and the
        /// mouse cursor is not switched.
        /// </summary>
        public static void SetScreen(this IGroupScreen instance, string graphicName, string tag)
        {
            Logger.DebugLog(4, "JalsaTia OpenScreen");

            // It a valid graph, set it. Otherwise leave it empty.
            if (!string.IsNullOrEmpty(graphicName))
            {
                // get full path
                string parentpath = Paths.GetDocumentFullNameFromPath(instance.Screen.ParentDocument.Path, instance.Screen.ParentDocument.Editor.Path, instance.Screen.ParentDocument.Editor.Extention);

                //Test for recursion
                string reason = string.Empty;
                if (GGroupScreen.CanSetScreen(graphicName,
                                                parentpath,
                                                instance.Screen.ParentDocument,
                                                ref reason))
                {
                    // Close the current graph
                    GraphicsEngine.GEngine.closeGraphicInScreen(instance.Screen);
                    GraphicsEngine.GEngine.openGraphicInScreen(instance.Screen, graphicName, tag);
                    GEngineHelper.ExecutePendingActions();
                }
                else
                {
                    RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Warning, RuntimeSource.Graphics, string.Format(StringTable.DisplayCrossReference_GGroupScreen, graphicName));
                    instance.Screen.SetCrossReferenceGrid(graphicName, reason);
                }
            }
            else
            {
                GraphicsEngine.GEngine.closeGraphicInScreen(instance.Screen);
            }
        }

        /// <summary>
        /// Same flow again, with both a screen tag and a tag forwarded to openGraphicInScreen.
        /// </summary>
        public static void SetScreen(this IGroupScreen instance, string graphicName, string screenTag, string tag)
        {
            Logger.DebugLog(4, "JalsaTia OpenScreen");
            // It a valid graph, set it. Otherwise leave it empty.		
            if (!string.IsNullOrEmpty(graphicName))
            {
                // get full path
                string parentpath = Paths.GetDocumentFullNameFromPath(instance.Screen.ParentDocument.Path, instance.Screen.ParentDocument.Editor.Path, instance.Screen.ParentDocument.Editor.Extention);

                //Test for recursion
                string reason = string.Empty;
                if (GGroupScreen.CanSetScreen(graphicName,
                                                parentpath,
                                                instance.Screen.ParentDocument,
                                                ref reason))
                {
                    // Close the current graph
                    GraphicsEngine.GEngine.closeGraphicInScreen(instance.Screen);
                    GraphicsEngine.GEngine.openGraphicInScreen(instance.Screen, graphicName, screenTag, tag);
                    GEngineHelper.ExecutePendingActions();
                }
                else
                {
                    RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Warning, RuntimeSource.Graphics, string.Format(StringTable.DisplayCrossReference_GGroupScreen, graphicName));
                    instance.Screen.SetCrossReferenceGrid(graphicName, reason);
                }
            }
            else
            {
                GraphicsEngine.GEngine.closeGraphicInScreen(instance.Screen);
            }
        }

        /// <summary>
        /// Dictionary overload. It returns early on an empty name instead of nesting the open path
        /// in an if, which gives the same result as the other overloads.
        /// </summary>
        public static void SetScreen(this IGroupScreen instance, string graphicName, Dictionary<string, string> tags)
        {
            Logger.DebugLog(4, "JalsaTia OpenScreen");


            if (string.IsNullOrEmpty(graphicName))
            {
                // Closes the current graph
                GraphicsEngine.GEngine.closeGraphicInScreen(instance.Screen);
                return;
            }

            // build full path
            string parentpath = Paths.GetDocumentFullNameFromPath(instance.Screen.ParentDocument.Path, instance.Screen.ParentDocument.Editor.Path, instance.Screen.ParentDocument.Editor.Extention);

            //Test for recursion
            string reason = string.Empty;
            if (GGroupScreen.CanSetScreen(graphicName,
                                            parentpath,
                                            instance.Screen.ParentDocument,
                                            ref reason))
            {
                // Close the current graph
                GraphicsEngine.GEngine.closeGraphicInScreen(instance.Screen);

                // The tag dictionary reaches the screen only after the check passed and the old
                // content was closed.
                GraphicsEngine.GEngine.openGraphicInScreen(instance.Screen, graphicName, tags);
                GEngineHelper.ExecutePendingActions();
            }
            else
            {
                RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Warning, RuntimeSource.Graphics, string.Format(StringTable.DisplayCrossReference_GGroupScreen, graphicName));
                instance.Screen.SetCrossReferenceGrid(graphicName, reason);
            }
        }
        #region GetMousePosition
        /// <summary>
        /// Get the mouse position
        /// </summary>
        /// <returns>Return mouse position relative to main window of the actual view. Actual views has (0,0) point in top left corner</returns>                            
        [PhiFunctionComments("double[] GetMousePosition(bool isRelativeToCurrentWindow)", "PHIFunctionLibrary_PHIScreen_GetMousePosition")]
        public static double[] GetMousePosition(bool bIsRelativeToCurrentWindow)
        {
            // Converts the engine's mouse point into document coordinates in three steps. It
            // removes the centering offset of a window larger than the document, adds the window's
            // scroll offsets, and then adds corrections for nested group screens. It returns the
            // static _mousePosition array itself, so a caller keeping the array sees the values
            // the next call writes.
            System.Windows.Window wnd = GraphicsEngine.GEngine.ActualView();
            //Align mouse position on main window
            double widthDistanceViewcurrentWindow = 0;
            double heightDistanceViewcurrentWindow = 0;
            double widthNotClient = 0;
            double heightNotClient = 0;
            // The document of the current view's runtime view model. Its FullScreen flag,
            // WindowSize, scroll flags and Items drive every correction below.
            GDocument _doc = (GraphicsEngine.GEngine.ActualView().DataContext as GRuntimeView).Document as GDocument;
            object _pointMouse;

            // For a windowed document, a non-client width of 10 and the system caption height are
            // allowed for. A full-screen document keeps both at zero.
            if (!_doc.FullScreen)
            {
                widthNotClient = 10;
                heightNotClient = System.Windows.Forms.SystemInformation.CaptionHeight;
            }

            // Centering offset. Example: window width 1300, document width 1000, not full screen,
            // so widthNotClient is 10. Since 1300 > 1010, the offset is (1300 - 1000) / 2 - 10 =
            // 140, and a mouse X of 500 becomes 360.
            if (wnd.ActualWidth > _doc.WindowSize.Width.Value.Value + widthNotClient)
                widthDistanceViewcurrentWindow = (wnd.ActualWidth - _doc.WindowSize.Width.Value.Value) / 2 - widthNotClient;

            if (wnd.ActualHeight > _doc.WindowSize.Height.Value.Value + heightNotClient)
                heightDistanceViewcurrentWindow = (wnd.ActualHeight - _doc.WindowSize.Height.Value.Value) / 2 - heightNotClient;

            // When the engine returns anything other than a Point, both entries from the previous
            // call are returned unchanged.
            _pointMouse = GraphicsEngine.GEngine.GetMousePosition();
            if (!(_pointMouse is System.Windows.Point))
                return _mousePosition;

            System.Windows.Point point = (System.Windows.Point)_pointMouse;

            // A maximized window gets only the centering offset. It returns before the scroll and
            // nested-screen corrections. A coordinate at or below zero leaves its entry unchanged.
            if (wnd.WindowState == WindowState.Maximized)
            {
                if (point.X > 0)
                    _mousePosition[0] = point.X - widthDistanceViewcurrentWindow;

                if (point.Y > 0)
                    _mousePosition[1] = point.Y - heightDistanceViewcurrentWindow;

                return _mousePosition;
            }

            if (point.X > 0)
            {
                if (wnd.ActualWidth <= _doc.WindowSize.Width.Value.Value)
                    _mousePosition[0] = point.X;
                else
                    _mousePosition[0] = point.X - widthDistanceViewcurrentWindow;
            }

            if (point.Y > 0)
            {
                if (wnd.ActualHeight <= _doc.WindowSize.Height.Value.Value)
                    _mousePosition[1] = point.Y;
                else
                    _mousePosition[1] = point.Y - heightDistanceViewcurrentWindow;
            }

            // The window's content is a ScrollViewer only for some documents. Its offsets are
            // added only in directions where the document enables scrolling and the raw coordinate
            // is positive.
            System.Windows.Controls.ScrollViewer sv = wnd.Content as System.Windows.Controls.ScrollViewer;
            if (sv != null)
            {
                if (_doc.VerticalScroll && point.Y > 0)
                {
                    _mousePosition[1] += sv.VerticalOffset;
                }
                if (_doc.HorizontalScroll && point.X > 0)
                {
                    _mousePosition[0] += sv.HorizontalOffset;
                }
            }

            // Only top-level group screens are visited here. IsScreen recurses into nested ones,
            // and each one is tested against the raw point, not the corrected position.
            for (int i = 0; i < _doc.Items.Count; i++)
            {
                if (_doc.Items[i] is GGroupScreen)
                    IsScreen(point, _doc.Items[i] as GGroupScreen);
            }

            return _mousePosition;
        }


        /// <summary>
        /// Depth-first walk. The screen's own correction is applied first, then every group screen
        /// in its Items is handled the same way. A point inside several nested screens therefore
        /// accumulates one correction from each.
        /// </summary>
        public static void IsScreen(System.Windows.Point p, GGroupScreen doc)
        {
            ScreemOffset(p, doc);

            int i;
            for (i = 0; i < doc.Items.Count; i++)
            {
                if (doc.Items[i] is GGroupScreen)
                {
                    IsScreen(p, doc.Items[i] as GGroupScreen);
                }
            }
        }

        /// <summary>
        /// Strict hit test of the raw point against the screen's Location and its content control's
        /// DesiredSize, so a point exactly on an edge is outside. Example: Left 100, Top 50 and
        /// size 200x100 contain (150, 80). With vertical scrolling enabled and VerticalOffset 30,
        /// entry 1 changes by 30 - 50 = -20.
        /// </summary>
        public static void ScreemOffset(System.Windows.Point p, GGroupScreen gs)
        {
            if (
                p.X > gs.Location._Left
                &&
                p.Y > gs.Location._Top
                &&
                p.X < (gs.Location._Left + gs.ContentControl.DesiredSize.Width)
                &&
                p.Y < (gs.Location._Top + gs.ContentControl.DesiredSize.Height)
                )
            {
                // When scrolling is enabled, the screen's content is cast straight to
                // ScrollViewer, so that content must be one.
                if (gs.VerticalScroll.IsEnable)
                    _mousePosition[1] += ((ScrollViewer)gs.ContentControl.Content).VerticalOffset - gs.Location._Top;

                if (gs.HorizontalScroll.IsEnable)
                    _mousePosition[0] += ((ScrollViewer)gs.ContentControl.Content).HorizontalOffset - gs.Location._Left;
            }


        }
        #endregion
        #region SaveAsHTML
        /// <summary>
        /// Save a graphic document as HTML file
        /// </summary>
        /// <param name="pathGraphic">The path of the graphic</param>
        /// <param name="tag">The tag context string</param> 

        [PhiFunctionComments("void SaveGraphicAsHTML(string pathGraphic, string tag = null);", "PHIFunctionLibrary_PHIGraphics_SaveGraphicAsHTML")]
        public static void SaveGraphicAsHTML(string pathGraphic, string tag = null)
        {
            // A null path becomes empty because SaveWorker treats a null path as a "save all"
            // marker.
            if (pathGraphic == null)
                pathGraphic = string.Empty;

            // In the viewer runtime the request goes to the graphics client, and nothing is queued
            // locally.
            if (Kernel.Tag.ViewerTagManager.IsRunning)
            {
                Kernel.AppClient.GraphicsClient.SaveGraphicAsHTML(pathGraphic, tag);
                return;
            }

            // Monitor.Enter with a ref flag plus the finally block releases the lock only if it
            // was actually taken. temp keeps the entered object so the same one is exited.
            bool lockWasTaken = false;
            var temp = _syncSaveObj;
            try
            {
                Monitor.Enter(temp, ref lockWasTaken);

                // While a save-all of graphics is queued or running, single-graphic requests are
                // refused and their tag is set to false.
                if (_isSavingAllGraphics)
                {
                    string strError = string.Format(StringTable.JalsaTia_SaveAllAsHTML_MultipleCalls, "JalsaTia.SaveGraphicAsHTML");
                    Kernel.Helpers.RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Warning, Kernel.Messages.RuntimeSource.Graphics, strError);
                    SetTagResult(tag, false);
                    return;
                }

                // Images are copied only when no worker is alive, which means by the request that
                // is about to start the worker. Requests joining a running worker skip the copy.
                if (_saveThread == null || !_saveThread.IsAlive)
                {
                    Kernel.Helpers.RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Info, Kernel.Messages.RuntimeSource.Graphics, StringTable.JalsaTia_SaveAsHTML_StartingSavingImages);
                    Graphics.GDocument.CopyAllImages();
                    Kernel.Helpers.RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Info, Kernel.Messages.RuntimeSource.Graphics, StringTable.JalsaTia_SaveAsHTML_FinishedSavingImages);
                }
                else
                {
                    // Enumerating a ConcurrentQueue walks a snapshot. A graphic entry with the
                    // same path is already pending, so the request is refused.
                    foreach (var h in _saveQueue)
                    {
                        if (!h.Item3 && h.Item1 == pathGraphic)
                        {
                            string strError = string.Format(StringTable.JalsaTia_SaveGraphicAsHTML_AlreadyQueued, "JalsaTia.SaveGraphicAsHTML", pathGraphic);
                            Kernel.Helpers.RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Warning, Kernel.Messages.RuntimeSource.Graphics, strError);
                            SetTagResult(tag, false);
                            return;
                        }
                    }

                    // The same path is refused only when a graphic, not a template, is being
                    // saved. _isSavingTemplate keeps graphics and templates with equal paths
                    // apart.
                    if (_currentSavingPath != null && _currentSavingPath == pathGraphic && !_isSavingTemplate)
                    {
                        string strError = string.Format(StringTable.JalsaTia_SaveGraphicAsHTML_AlreadySaving, "JalsaTia.SaveGraphicAsHTML", pathGraphic);
                        Kernel.Helpers.RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Warning, Kernel.Messages.RuntimeSource.Graphics, strError);
                        SetTagResult(tag, false);
                        return;
                    }

                    var strText = string.Format(StringTable.JalsaTia_SaveGraphicAsHTML_Queueing, pathGraphic);
                    Kernel.Helpers.RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Info, Kernel.Messages.RuntimeSource.Graphics, strText);
                }

                // Item3 false marks the entry as a graphic for SaveWorker.
                _saveQueue.Enqueue((pathGraphic, tag, false));

                // A worker is started only when none is alive. It runs in a single-threaded
                // apartment so WPF objects can be created on it during the save.
                if ((_saveThread == null || !_saveThread.IsAlive) && !_saveQueue.IsEmpty)
                {
                    _saveThread = new Thread(new ThreadStart(SaveWorker));
                    _saveThread.SetApartmentState(ApartmentState.STA);
                    _saveThread.Start();
                }
            }
            finally
            {
                if (lockWasTaken) Monitor.Exit(temp);
            }


        }
        #endregion SaveAsHTML for a graphic
        #region SaveTemplateAsHTML

        /// <summary>
        /// Save a template document as HTML file
        /// </summary>
        /// <param name="path">The path of the template</param>
        /// <param name="tag">The tag context string</param> 

        [PhiFunctionComments("void SaveTemplateAsHTML(string path string tag = null);", "PHIFunctionLibrary_PHIGraphics_SaveTemplateAsHTML")]
        public static void SaveTemplateAsHTML(string path, string tag = null)
        {
            // Template counterpart of SaveGraphicAsHTML. The null path becomes empty for the same
            // reason.
            if (path == null)
                path = string.Empty;

            if (Kernel.Tag.ViewerTagManager.IsRunning)
            {
                Kernel.AppClient.GraphicsClient.SaveTemplateAsHTML(path, tag);
                return;
            }

            bool lockWasTaken = false;
            var temp = _syncSaveObj;
            try
            {
                Monitor.Enter(temp, ref lockWasTaken);

                // Refused while a save-all of templates is pending or running. A graphics save-all
                // does not block template requests.
                if (_isSavingAllTemplates)
                {
                    string strError = string.Format(StringTable.JalsaTia_SaveAllAsHTML_MultipleCalls, "JalsaTia.SaveTemplateAsHTML");
                    Kernel.Helpers.RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Warning, Kernel.Messages.RuntimeSource.Graphics, strError);
                    SetTagResult(tag, false);
                    return;
                }

                if (_saveThread == null || !_saveThread.IsAlive)
                {
                    Kernel.Helpers.RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Info, Kernel.Messages.RuntimeSource.Graphics, StringTable.JalsaTia_SaveAsHTML_StartingSavingImages);
                    Graphics.GDocument.CopyAllImages();
                    Kernel.Helpers.RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Info, Kernel.Messages.RuntimeSource.Graphics, StringTable.JalsaTia_SaveAsHTML_FinishedSavingImages);
                }
                else
                {
                    foreach (var h in _saveQueue)
                    {
                        // Only template entries (Item3 true) with the same path count as
                        // duplicates.
                        if (h.Item3 && h.Item1 == path)
                        {
                            string strError = string.Format(StringTable.JalsaTia_SaveTemplateAsHTML_AlreadyQueued, "JalsaTia.SaveTemplateAsHTML", path);
                            Kernel.Helpers.RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Warning, Kernel.Messages.RuntimeSource.Graphics, strError);
                            SetTagResult(tag, false);
                            return;
                        }
                    }

                    // Refused when this exact template is the one being saved right now.
                    if (_currentSavingPath != null && _currentSavingPath == path && _isSavingTemplate)
                    {
                        string strError = string.Format(StringTable.JalsaTia_SaveTemplateAsHTML_AlreadySaving, "JalsaTia.SaveTemplateAsHTML", path);
                        Kernel.Helpers.RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Warning, Kernel.Messages.RuntimeSource.Graphics, strError);
                        SetTagResult(tag, false);
                        return;
                    }

                    var strText = string.Format(StringTable.JalsaTia_SaveTemplateAsHTML_Queueing, path);
                    Kernel.Helpers.RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Info, Kernel.Messages.RuntimeSource.Graphics, strText);
                }

                // Item3 true routes the entry to the template folder in SaveAsHTML.
                _saveQueue.Enqueue((path, tag, true));

                if ((_saveThread == null || !_saveThread.IsAlive) && !_saveQueue.IsEmpty)
                {
                    _saveThread = new Thread(new ThreadStart(SaveWorker));
                    _saveThread.SetApartmentState(ApartmentState.STA);
                    _saveThread.Start();
                }
            }
            finally
            {
                if (lockWasTaken) Monitor.Exit(temp);
            }
        }
        #endregion SaveAsHTML for a template
        #region SaveAllGraphicAsHTML
        /// <summary>
        /// Create a queue of HTML calls for all of the graphics
        /// </summary>
        /// <param name="tag">The tag context string</param> 

        [PhiFunctionComments("void SaveAllGraphicsAsHTML(string tag = null)", "PHIFunctionLibrary_PHIGraphics_SaveAllGraphicsAsHTML")]
        public static void SaveAllGraphicsAsHTML(string tag = null)
        {
            // Queues one request to save every graphic. Only one such request is accepted until
            // SaveAllAsHTML clears the flag.
            if (Kernel.Tag.ViewerTagManager.IsRunning)
            {
                Kernel.AppClient.GraphicsClient.SaveAllGraphicsAsHTML(tag);
                return;
            }

            bool lockWasTaken = false;
            var temp = _syncSaveObj;

            try
            {
                Monitor.Enter(temp, ref lockWasTaken);
                if (_isSavingAllGraphics)
                {
                    string strError = string.Format(StringTable.JalsaTia_SaveAllAsHTML_MultipleCalls, "JalsaTia.SaveAllGraphicsAsHTML");
                    Kernel.Helpers.RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Warning, Kernel.Messages.RuntimeSource.Graphics, strError);
                    SetTagResult(tag, false);
                    return;
                }

                // The flag is set inside the lock, so single-graphic requests made from now on are
                // refused.
                _isSavingAllGraphics = true;

                // With a worker running, queued single graphics are dropped because the full run
                // covers them, while templates are kept. Example: [(A, t1, false), (T, t2, true)]
                // becomes [(T, t2, true)].
                if (_saveThread != null && _saveThread.IsAlive)
                {
                    // keep only the queued templates
                    if (!_saveQueue.IsEmpty)
                    {
                        ConcurrentQueue<(string, string, bool)> newQueue = new ConcurrentQueue<(string, string, bool)>();
                        while (_saveQueue.TryDequeue(out var item))
                        {
                            if (item.Item3)
                                newQueue.Enqueue(item);
                        }
                        // The field is reassigned rather than cleared. SaveWorker reads _saveQueue
                        // on every loop test, so it continues with the filtered queue.
                        _saveQueue = newQueue;
                    }

                    Kernel.Helpers.RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Info, Kernel.Messages.RuntimeSource.Graphics, StringTable.JalsaTia_SaveAllGraphicsAsHTML_Queueing);
                }
                else
                {
                    Kernel.Helpers.RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Info, Kernel.Messages.RuntimeSource.Graphics, StringTable.JalsaTia_SaveAsHTML_StartingSavingImages);
                    Graphics.GDocument.CopyAllImages();
                    Kernel.Helpers.RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Info, Kernel.Messages.RuntimeSource.Graphics, StringTable.JalsaTia_SaveAsHTML_FinishedSavingImages);
                }

                // The null path tells SaveWorker to call SaveAllAsHTML, and false selects
                // graphics.
                _saveQueue.Enqueue((null, tag, false));

                if ((_saveThread == null || !_saveThread.IsAlive) && !_saveQueue.IsEmpty)
                {
                    _saveThread = new System.Threading.Thread(new System.Threading.ThreadStart(SaveWorker));
                    _saveThread.SetApartmentState(ApartmentState.STA);
                    _saveThread.Start();
                }
            }
            finally
            {
                if (lockWasTaken) Monitor.Exit(temp);
            }

        }
        #endregion SaveAllAsHTML for graphics
        #region SaveAllTemplateAsHTML
        /// <summary>
        /// Create a queue of HTML calls for all of the templates
        /// </summary>
        /// <param name="tag">The tag context string</param> 

        [PhiFunctionComments("void SaveAllTemplatesAsHTML(string tag = null)", "PHIFunctionLibrary_PHIGraphics_SaveAllTemplatesAsHTML")]
        public static void SaveAllTemplatesAsHTML(string tag = null)
        {
            // Template counterpart of SaveAllGraphicsAsHTML, guarded by _isSavingAllTemplates.
            if (Kernel.Tag.ViewerTagManager.IsRunning)
            {
                Kernel.AppClient.GraphicsClient.SaveAllTemplatesAsHTML(tag);
                return;
            }

            bool lockWasTaken = false;
            var temp = _syncSaveObj;
            try
            {
                Monitor.Enter(temp, ref lockWasTaken);
                if (_isSavingAllTemplates)
                {
                    string strError = string.Format(StringTable.JalsaTia_SaveAllAsHTML_MultipleCalls, "JalsaTia.SaveAllTemplatesAsHTML");
                    Kernel.Helpers.RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Warning, Kernel.Messages.RuntimeSource.Graphics, strError);
                    SetTagResult(tag, false);
                    return;
                }

                _isSavingAllTemplates = true;

                // Mirror of the graphics case: queued templates are dropped and queued graphics
                // are kept.
                if (_saveThread != null && _saveThread.IsAlive)
                {
                    // keep only the queued graphics
                    if (!_saveQueue.IsEmpty)
                    {
                        ConcurrentQueue<(string, string, bool)> newQueue = new ConcurrentQueue<(string, string, bool)>();
                        while (_saveQueue.TryDequeue(out var item))
                        {
                            if (!item.Item3)
                                newQueue.Enqueue(item);
                        }
                        _saveQueue = newQueue;
                    }

                    Kernel.Helpers.RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Info, Kernel.Messages.RuntimeSource.Graphics, StringTable.JalsaTia_SaveAllTemplatesAsHTML_Queueing);
                }
                else
                {
                    Kernel.Helpers.RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Info, Kernel.Messages.RuntimeSource.Graphics, StringTable.JalsaTia_SaveAsHTML_StartingSavingImages);
                    Graphics.GDocument.CopyAllImages();
                    Kernel.Helpers.RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Info, Kernel.Messages.RuntimeSource.Graphics, StringTable.JalsaTia_SaveAsHTML_FinishedSavingImages);
                }

                // A null path with true means "save every template".
                _saveQueue.Enqueue((null, tag, true));

                if ((_saveThread == null || !_saveThread.IsAlive) && !_saveQueue.IsEmpty)
                {
                    _saveThread = new Thread(new ThreadStart(SaveWorker));
                    _saveThread.SetApartmentState(ApartmentState.STA);
                    _saveThread.Start();
                }

            }
            finally
            {
                if (lockWasTaken) Monitor.Exit(temp);
            }

        }
        #endregion SaveAllAsHTML for templates

        #region Logical Private Functions
        /// <summary>
        /// The lock shared by the four request methods around their checks, queue edits and thread
        /// start. SaveWorker and the save routines do not take it.
        /// </summary>
        static object _syncSaveObj;
        /// <summary>
        /// The single export worker. A request replaces it when it is null or has finished.
        /// </summary>
        static Thread _saveThread;
        /// <summary>
        /// Set by SaveAllGraphicsAsHTML and cleared by SaveAllAsHTML once the graphics run ends.
        /// </summary>
        static bool _isSavingAllGraphics;
        /// <summary>
        /// Set by SaveAllTemplatesAsHTML and cleared by SaveAllAsHTML once the templates run ends.
        /// </summary>
        static bool _isSavingAllTemplates;
        /// <summary>
        /// The request path of the single save in progress, before folder and extension are added.
        /// It is null between single saves.
        /// </summary>
        static string _currentSavingPath;
        /// <summary>
        /// Whether the single save in progress is a template. It is paired with _currentSavingPath
        /// for duplicate checks.
        /// </summary>
        static bool _isSavingTemplate;
        /// <summary>
        /// Pending entries of (path, tag, isTemplate). A null path means "save all" of that kind.
        /// </summary>
        static ConcurrentQueue<(string, string, bool)> _saveQueue;
        /// <summary>
        /// Two-element array of X and Y, reused and returned by every GetMousePosition call.
        /// </summary>
        static double[] _mousePosition;
        /// <summary>
        /// Worker routine for save graphic thread
        /// </summary>
        private static void SaveWorker()
        {
            // Drains the queue until it is empty, then lets the thread end. A later request sees
            // IsAlive as false and starts a new worker.
            while (_saveQueue.TryDequeue(out (string pathGraphic, string tag, bool isTemplate) x))
            {
                if (x.pathGraphic == null)
                    SaveAllAsHTML(x.tag, x.isTemplate);
                else
                    SaveAsHTML(x.pathGraphic, x.tag, x.isTemplate);
            }
        }
        /// <summary>
        /// Saves every graphic or every template, then writes the combined result to the tag.
        /// </summary>
        private static void SaveAllAsHTML(object tag, bool isTemplate = false)
        {
            string strText;
            if (!isTemplate)
                strText = StringTable.JalsaTia_SaveAllGraphicsAsHTML_Saving;
            else
                strText = StringTable.JalsaTia_SaveAllTemplatesAsHTML_Saving;

            Kernel.Helpers.RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Info, Kernel.Messages.RuntimeSource.Graphics, strText);

            // The result stays true only if every document saves without error and loading raises
            // no exception.
            bool bFlag = true;

            try
            {
            // The isTemplate flag given to the editor selects whether graphics or templates are
            // loaded.
            GEditor _inst = new Graphics.GEditor(isTemplate);
            var docs = _inst.LoadAllDocuments().GetEnumerator();

            GDocument temp = null;

            try
            {
                while (docs.MoveNext())
                {
                    // Loaded items that are not GDocument are skipped and do not affect the
                    // result.
                    temp = docs.Current as GDocument;
                    if (temp == null)
                        continue;

                    // A failed document only clears the flag. The loop continues with the
                    // remaining documents.
                    if (!SaveDocumentHTML(temp, isTemplate))
                        bFlag = false;
                }
            }
            finally
            {
                // The enumerator is disposed even when loading or saving throws. The exception
                // then reaches the catch below.
                if (docs != null) docs.Dispose();
            }
            }
            catch (System.Exception ex)
            {
                bFlag = false;
                Kernel.Helpers.RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, Kernel.Messages.RuntimeSource.Graphics, ex.Message);
            }

            // The tag is written before the flags are cleared.
            SetTagResult(tag, bFlag);

            // XOR with true clears the flag that matches this request and leaves the other flag
            // unchanged. Both "save all" requests set their flag to true before enqueueing, so
            // this returns it to false. For example, a graphics run with isTemplate false clears
            // _isSavingAllGraphics (true ^ true = false), while _isSavingAllTemplates ^ false
            // keeps its value. If the flag were already false, XOR would set it to true, so it
            // must stay paired with the set in the public method. A document loading failure is
            // caught above, so this line is still reached.
            _isSavingAllGraphics ^= !isTemplate;
            _isSavingAllTemplates ^= isTemplate;
        }
        /// <summary>
        /// Sets the return value of the tag
        /// </summary>
        /// <param name="tagName">Tag name</param>        
        /// <param name="value">Return flag</param>        
        private static void SetTagResult(object tagName, object value)
        {
            // With no tag name, or an empty one, the result is discarded.
            if (tagName == null)
                return;

            if (string.IsNullOrEmpty((string)tagName))
                return;

            // A leading '@' is stripped before lookup, so "@Result" and "Result" address the same
            // tag.
            if (((string)tagName).StartsWith('@'))
            {
                tagName = ((string)tagName).Substring(1);
            }

            // An unknown name returns no tag and the result is dropped. Otherwise the boxed bool
            // becomes the tag's value.
            var tag = TagManager.GetRuntimeTagFromTagName((string)tagName) as ITag;
            if (tag != null)
                tag.Value.Value = value;
        }

        /// <summary>
        /// Internal function to perform the SaveAsHTML task
        /// </summary>
        /// <param name="path">Path of the graphic</param>                    
        /// <param name="tag">Tag name to return result to</param>                            
        /// <param name="isTemplate">True if the document is a template</param>                            
        private static void SaveAsHTML(object path, object tag, bool isTemplate = false)
        {
            // The raw request path is stored before it is expanded, so the duplicate checks in the
            // request methods compare like with like.
            _currentSavingPath = (string)path;
            _isSavingTemplate = isTemplate;

            bool status = false;
            Graphics.GDocument doc = null;
            string ext;
            try
            {
                Graphics.GEditor editor = new Graphics.GEditor(isTemplate);

                // The path is resolved against the graphics or templates folder, and the editor's
                // extension is added when missing. A name already ending in that extension is left
                // as it is.
                if (!isTemplate)
                    path = Paths.FormPath(Paths.GraphicsPath, (string)path);
                else
                    path = Paths.FormPath(Paths.TemplatesPath, (string)path);

                ext = "." + editor.Extention;
                if (!((string)path).EndsWith(ext))
                {
                    path = (string)path + ext;
                }
                // A missing file, or one the editor cannot turn into a GDocument, leaves status
                // false.
                if (File.Exists((string)path))
                {
                    doc = editor.CreateDocument((string)path) as Graphics.GDocument;
                    if (doc != null)
                    {
                        status = SaveDocumentHTML(doc, isTemplate);
                    }
                }
            }
            catch
            {
                status = false;
            }
            SetTagResult(tag, status);
            // Cleared only after the tag is written, so a same-path request made meanwhile is
            // still refused.
            _currentSavingPath = null;
        }

        /// <summary>
        /// Save document as HTML
        /// </summary>
        /// <param name="a">Document to save</param>                    
        /// <param name="b">True if the document is a template</param>                    
        /// <returns>Return true in case of success</returns>  
        private static bool SaveDocumentHTML(object a, bool b = false)
        {
            // Both callers pass a GDocument as a and the isTemplate flag as b.
            if (a == null)
                return false;

            bool status = false;
            try
            {
                Kernel.Helpers.RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Info, Kernel.Messages.RuntimeSource.Graphics, string.Format(StringTable.SaveHtml_Starting, ((Editors.AbstractDocument)a).FullNameDocument));
                ((Graphics.GDocument)a).SaveHTML(null, null, null, null, b);
                status = true;
                Kernel.Helpers.RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Info, Kernel.Messages.RuntimeSource.Graphics, string.Format(StringTable.SaveHtml_FinishedOk, ((Editors.AbstractDocument)a).FullNameDocument));
            }
            catch (System.Exception ex)
            {
                status = false;
                // On failure the document name and the exception message are logged, and false is
                // returned instead of rethrowing.
                Kernel.Helpers.RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, Kernel.Messages.RuntimeSource.Graphics, string.Format(StringTable.SaveHtml_FinishedError, ((Editors.AbstractDocument)a).FullNameDocument, ex.Message));
            }
            return status;
        }
        /// <summary>
        /// Sets up the lock, an empty queue, cleared flags and the two-element mouse array before
        /// any member runs.
        /// </summary>
        static JalsaTia()
        {
            _syncSaveObj = new object();
            _saveThread = null;

            _isSavingAllGraphics = false;
            _isSavingAllTemplates = false;
            _currentSavingPath = null;
            _isSavingTemplate = false;
            _saveQueue = new ConcurrentQueue<(string, string, bool)>();

            _mousePosition = new double[2];
        }
        #endregion Logical Private Functions
    }
}
