/*
 * Links graphic objects to compiled logic, runs a polling loop for pending engine actions, starts
 * the view element's open handler and timer, and tells the editor which graphic objects count as
 * logical objects and how to name and draw them. CompileObjectTree walks user objects and
 * groupings recursively so every nested object shares one compiled logic object. getLogicalObjects
 * filters the document's graphicObjects list by type, and getLogicalObjectDescription and
 * getLogicalObjectIcon turn each entry into a label and an image.
 */
using ConfigSuite;
using ConfigSuite.Security;
using Editors;
using Graphics.Dialogs.Controls;
using Graphics.Objects;
using Graphics.Objects.ChartObjects;
using Graphics.Objects.Properties;
using Graphics.Objects.ScriptObjects;
using Kernel;
using Kernel.Engine;
using Kernel.Logic;
using Kernel.Tag;
using Microsoft.Win32;
using Newtonsoft.Json.Linq;
using ScottPlot.Plottables;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.Serialization.Json;
using System.Threading;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using System.Windows.Controls;
using System.Xml.Serialization;
using GTrend = Graphics.Objects.GTrend;
using WPFHelpers;
using WPFHelpers.Utils;
using Res = WPFHelpers.Res;
using Rectangle = System.Windows.Shapes.Rectangle;
using System.Security.Policy;
using System.Data.Common;

namespace Graphics
{
    public partial class GDocument : AbstractDocument, IGDocumentWrapper, IGraphicSecurity, IEventHandler
    {
        #region methods

        /// <summary>
        /// Depth-first walk that gives the whole subtree the same compiledObject. Only GUserObject
        /// and GGrouping are descended into; any other type gets just its own CompiledObject set.
        /// </summary>
        private void CompileObjectTree(IGraphicObject obj, IDocumentLogic compiledObject)
        {
            // A null root, or a null child inside a container, is skipped without assigning
            // anything.
            if (obj == null) return;

            if (obj is GUserObject gsym)
            {
                foreach (IGraphicObject go in gsym.Children)
                {
                    CompileObjectTree(go, compiledObject);
                }
            }
            else if (obj is GGrouping grp)
            {
                foreach (IGraphicObject go in grp.Children)
                {
                    CompileObjectTree(go, compiledObject);
                }
            }

            // Runs after the children are visited, so a container is assigned after everything
            // inside it.
            obj.CompiledObject = compiledObject;
        }

        /// <summary>
        /// Blocks the calling thread, running GEngineHelper.ExecutePendingActions on it until
        /// stopRequested turns true; the loop never sets the flag itself.
        /// </summary>
        private void RunMessageLoop()
        {
            while (!stopRequested)
            {

                GEngineHelper.ExecutePendingActions();

                // The short sleep keeps the loop from spinning a core at full load, at the cost of
                // a few milliseconds of delay per pass.
                Thread.Sleep(2);

            }
                // The flag stays true after the loop ends, so calling this again returns at once
                // unless the flag is cleared first.
                stopRequested = true;
        }

        /// <summary>
        /// Uses only the first GViewElement in graphicObjects. The OnOpen logical unit is
        /// subscribed on first use and then executed with itself as its only argument.
        /// </summary>
        public void OnOpenGraphic()
        {
            GViewElement vel = (GViewElement)graphicObjects.FirstOrDefault(x => x is GViewElement);
            // With no view element, nothing runs and no timer is started.
            if (vel == null) return;

            // Every exception is swallowed. If Subscribe or Execute throws, StartTimer is skipped
            // because it sits inside the same try block.
            try
            {
                if (vel.OnOpen.LogicalUnit != null)
                {
                    if (!vel.OnOpen.LogicalUnit.IsSubscribed)
                        vel.OnOpen.LogicalUnit.Subscribe(engine, this, vel.GetLogicID(vel.OnOpen.LogicalUnit),true);
                    vel.OnOpen.LogicalUnit.Execute(new object[] { vel.OnOpen.LogicalUnit });
                }

                // Reached even when OnOpen has no logical unit, so the timer starts either way.
                vel.StartTimer();
            }
            catch (Exception)
            {
            }


        }

        /// <summary>
        /// Keeps only members of graphicObjects whose type is in the list below, in their original
        /// order. Children inside groupings or user objects are not visited here; only the
        /// containers themselves are added.
        /// </summary>
        public override IList<object> getLogicalObjects()
        {
            List<object> ll = new List<object>();

            //retrieve objects with related variables (should be in a list)
            ll.AddRange(graphicObjects
                .Where(o => (o is GRadioButton) ||
                    (o is GCheckBox) ||
                    (o is GSmartMessage) ||
                    (o is GButton) ||
                    (o is GSlider) ||
                    (o is GDataGrid) ||
                    (o is GDashboard) ||
                    (o is GSymbol) ||
                    (o is GBrowserCtrl) ||
                    (o is GLabel) ||
                    (o is GDateTimePicker) ||
                    (o is GTextBox) ||
                    (o is GMenu) ||
                    (o is GAlarm) ||
                    (o is GTrend) ||
                    (o is GTrendScottPlot) ||
                    (o is GListBox) ||
                    (o is GBarGraph) ||
                    (o is GPieGraph) ||
                    (o is GPolyLine) ||
                    (o is GScatterGraph) ||
                    (o is GComboBox) ||
                    (o is GGroupbox) ||
                    (o is GBitmap) ||
                    (o is GNetControl) ||
                    (o is GVideoPlayer) ||
                    (o is GMatrixGrid) ||
                    (o is GGrouping) ||
                    (o is GUserObject) ||
                    (o is GViewElement)).ToArray());
            return ll;
        }


        /// <summary>
        /// For example, a GButton whose Name is null is described as "GButton", while a non-graphic
        /// object falls back to its ToString().
        /// </summary>
        public override string getLogicalObjectDescription(object logicalObject)
        {
            if (logicalObject is IGraphicObject)
            {
                if (((IGraphicObject)logicalObject).Name != null)
                    return ((IGraphicObject)logicalObject).Name.Text;
                return logicalObject.GetType().Name;
            }
            return logicalObject.ToString();

        }

        /// <summary>
        /// The checks run top to bottom and the first match wins, so a type that derives from an
        /// earlier-listed type gets that earlier image. Several types share one image, such as
        /// GListBox and GComboBox.
        /// </summary>
        public override object getLogicalObjectIcon(object logicalObject)
        {
            if (logicalObject is GSmartMessage) return Res.LoadBmpPackedImage("/images/Symbol.png", "Suite");
            if (logicalObject is GGrouping) return Res.LoadBmpPackedImage("/Icons/groupObject.ico", "Graphics");
            if (logicalObject is GSymbol) return Res.LoadBmpPackedImage("/images/Symbol.png", "Suite");
            if (logicalObject is GListBox) return Res.LoadBmpPackedImage("/images/GraphicsInsertComboBox.jpg", "Suite");
            if (logicalObject is GMatrixGrid) return Res.LoadBmpPackedImage("/images/GMatrixGrid.png", "Suite");
            if (logicalObject is MultiTagViewer) return Res.LoadBmpPackedImage("/images/GraphicsInsertMultiTagViewer.jpg", "Suite");
            if (logicalObject is GBarGraph) return Res.LoadBmpPackedImage("/images/BarGraph.png", "Suite");
            if (logicalObject is GScatterGraph) return Res.LoadBmpPackedImage("/images/ScatterGraph.png", "Suite");
            if (logicalObject is GPieGraph) return Res.LoadBmpPackedImage("/images/PieGraph.png", "Suite");
            if (logicalObject is GCheckBox) return Res.LoadBmpPackedImage("/images/GraphicsInsertCheckBox.jpg", "Suite");
            if (logicalObject is GComboBox) return Res.LoadBmpPackedImage("/images/GraphicsInsertComboBox.jpg", "Suite");
            if (logicalObject is GBitmap) return Res.LoadBmpPackedImage("/images/GraphicsInsertBitmap.jpg", "Suite");
            if (logicalObject is GTextBox) return Res.LoadBmpPackedImage("/images/GraphicsInsertEditBox.jpg", "Suite");
            if (logicalObject is GSlider) return Res.LoadBmpPackedImage("/images/GraphicsInsertSlider.jpg", "Suite");
            if (logicalObject is GButton) return Res.LoadBmpPackedImage("/images/GraphicsInsertButton.jpg", "Suite");
            if (logicalObject is GBrowser) return Res.LoadBmpPackedImage("/images/GraphicsInsertBrowser.jpg", "Suite");
            if (logicalObject is GVideoPlayer) return Res.LoadBmpPackedImage("/images/GraphicsInsertVideoplayer.jpg", "Suite");
            if (logicalObject is GAlarm) return Res.LoadBmpPackedImage("/images/GraphicsInsertAlarm.jpg", "Suite");
            if (logicalObject is GRadioButton) return Res.LoadBmpPackedImage("/images/GraphicsInsertRadioButton.jpg", "Suite");
            // Any type not matched above, including GLabel, GTrend and GMenu, gets the pie graph
            // image.
            return Res.LoadBmpPackedImage("/images/PieGraph.png", "Suite");
        }


        #endregion //methods
    }
}
