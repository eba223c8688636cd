/*
 * Connects or disconnects the document's graphic objects with an engine, depending on the activate
 * flag. On activation it first sets ScottPlotValue.ValuesLength from the total initial pen count
 * of all ScottPlot trends. It then compiles each object tree against DocLogic and subscribes the
 * object, calling RunMessageLoop after each one. On deactivation it clears CompiledObject on
 * several control types and then calls Subscribe with activate false.
 */
using System;
using Graphics.Objects;
using System.Linq;
using System.Windows;
using Graphics.Dialogs.Controls;
using Graphics.Dialogs;
using System.Windows.Controls;
using Editors.Controls.Validation;
using Editors;
using Graphics.Objects.Trend;
using Graphics.Objects.ChartObjects;
using ConfigSuite.Security;
using DynamicExpresso;
using System.Windows.Threading;
using Kernel.Tag;
using Kernel.Engine;
using Graphics.Objects.ScriptObjects;
using System.Runtime.CompilerServices;

namespace Graphics
{
    public partial class GDocument : AbstractDocument, IGDocumentWrapper, IGraphicSecurity,IEventHandler
    {
        /// <summary>
        /// Asks DocLogic for the screen tag value of v and returns its ToString; gives an empty
        /// string when DocLogic or the value is null.
        /// </summary>
        string GetScreenTagText(string v)
        {
            string retval = string.Empty;
            object o = null;
            if (DocLogic != null)
            {
                o = DocLogic.getScreenTagValue(v);
                if (o != null)
                    retval = o.ToString();
            }
            return retval;
        }
        public bool Title_AcceptExpressionValueEvent(GExpr property, string propertyName, string newValue, ref string m_sError, bool showMessageBox = true)
        {
            // Only newValue decides the result; the property, name, error and message box
            // arguments are ignored.
            return TagsValidationRules.ValScript(newValue, true, true, true); 
        }
        public void SubscribeObjects(IEngine eng, bool activate)
        {
            // A disposed document does nothing, whether activating or deactivating.
            if (isDisposed)
                return;

            if (activate)
            {
                // Adds up InitialPens counts over every GTrendScottPlot in graphicObjects.
                int totalPens = 0;
                GTrendScottPlot trend;
                foreach (IGraphicObject trend2 in graphicObjects.Where(j => j is GTrendScottPlot).ToList())
                {
                    trend = trend2 as GTrendScottPlot;
                    if (trend != null)
                        totalPens += trend.TrendDefinitions.InitialPens.Count;
                }
                // Example: three trends with 40 pens give 120, which is over 100, so ValuesLength
                // becomes 100000; exactly 100 pens still gets 1000000.
                if (totalPens > 100)
                {
                    ScottPlotValue.ValuesLength = 100000;
                } else
                {
                    ScottPlotValue.ValuesLength = 1000000;
                }

                foreach (IGraphicObject m_oGO in graphicObjects)
                {
                    // View elements are neither compiled nor subscribed on activation; when one is
                    // the document's only object, RunMessageLoop still runs once.
                    if (m_oGO is GViewElement)
                    {
                        if (graphicObjects.Count == 1)
                            RunMessageLoop();
                        continue;
                    }
                    // For user objects, expression execution on subscribe is turned off, and only
                    // for AbstractGObject instances.
                    if (IsUserObject && m_oGO is AbstractGObject abs)
                    {
                        abs.ExecuteExprOnSubscribe = false;
                    }
                    // Compiling comes before Subscribe, so each object tree is compiled with
                    // DocLogic before it is subscribed.
                    CompileObjectTree(m_oGO, DocLogic);
                    m_oGO.Subscribe(eng, activate);
                    RunMessageLoop();
                }
                // Returning here keeps activation from falling into the deactivation path.
                return;
            }

            if (graphicObjects != null)
            {
                // Any exception ends the loop silently, and the objects after it are not
                // unsubscribed.
                try
                {
                    foreach (IGraphicObject m_oGO in graphicObjects)
                    {
                        if (m_oGO is GViewElement)
                        {
                            // View elements are unsubscribed even when they have no Component.
                            m_oGO.Subscribe(eng, activate);
                            continue;
                        }

                        // Only these six types have CompiledObject cleared; the branches are
                        // checked in order, so the first matching type wins.
                        if (m_oGO is MultiTagViewer)
                        {
                            ((MultiTagViewer)m_oGO).CompiledObject = null;
                        }
                        else if (m_oGO is GComboBox)
                        {
                            ((GComboBox)m_oGO).CompiledObject = null;
                        }
                        else if (m_oGO is GMatrixGrid)
                        {
                            ((GMatrixGrid)m_oGO).CompiledObject = null;
                        }
                        else if (m_oGO is GListBox)
                        {
                            ((GListBox)m_oGO).CompiledObject = null;
                        }
                        else if (m_oGO is GAbstractGraph)
                        {
                            ((GAbstractGraph)m_oGO).CompiledObject = null;
                        }
                        else if (m_oGO is GTrend)
                        {
                            ((GTrend)m_oGO).CompiledObject = null;
                        }

                        // Objects without a Component are not unsubscribed.
                        if (m_oGO.Component != null)
                        {
                            m_oGO.Subscribe(eng, activate);
                        }
                    }
                }
                catch
                {
                }
            }
        }
    }
}
