/*
 * Releases a report document's charts, images, data grids, tables, figures, logic expression and
 * compiler when it is disposed, and sets up one logical factory shared by every ReportDocument. A
 * separate factory class lets the editor framework build new report documents and learn which type
 * it builds.
 */
using System;
using System.IO;
using WPFHelpers.Collections;
using ReportEditor.Objects;
using Kernel.Logic;
using Kernel.Tag;
using Kernel;
using System.Windows;
using WPFHelpers;
using System.Drawing.Printing;
using System.Drawing;
using Image = System.Windows.Controls.Image;
using System.Windows.Controls;

namespace ReportEditor
{
    public partial class ReportDocument : Editors.AbstractDocument, IReferencedObject
    {
        // Set once Dispose has run (see Dispose below).
        private bool isDisposed;

        // Released with the document on Dispose.
        private object j2T0rThUava;

        /// <summary>
        /// Runs its cleanup at most once: isDisposed is set only after base.Dispose returns, so
        /// later calls do nothing.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!isDisposed)
            {
                // When disposing is false, none of the owned objects are touched and only the base
                // cleanup runs.
                if (disposing)
                {
                    if (charts != null)
                    {
                        // Each chart is disposed and its slot nulled, then the list is cleared and
                        // the field set to null, so a later pass finds null and skips the block.
                        for (int i = 0; i < charts.Count; ++i)
                        {
                            charts[i].Dispose();
                            charts[i] = null;
                        }
                        charts.Clear();
                        charts = null;
                    }
                    if (images != null)
                    {
                        for (int i = 0; i < images.Count; ++i)
                        {
                            images[i].Dispose();
                            images[i] = null;
                        }
                        images.Clear();
                        images = null;
                    }
                    if (dataGrids != null)
                    {
                        for (int i = 0; i<dataGrids.Count; ++i)
                        {
                            dataGrids[i].Dispose();
                            dataGrids[i] = null;
                        }
                        dataGrids.Clear();
                        dataGrids = null;
                    }
                    // Tables and figures are only cleared; their items are not disposed one by one
                    // like charts, images and grids.
                    if (tables != null)
                    {
                        tables.Clear();
                        tables = null;
                    }
                    if (figures != null)
                    {
                        figures.Clear();
                        figures = null;
                    }
                    // These two are disposed here before their fields are set to null below;
                    // clearing the fields first would lose the references.
                    if (enableLogicExpr!=null)
                        enableLogicExpr.Dispose();
                    if (logicalCompiler != null)
                        logicalCompiler.Dispose();
                    j2T0rThUava = null;
                    enableExpression = null;
                    documentBytes = null;
                    printerSettings = null;
                    fontBrush = null;
                    enableLogicExpr = null;
                    logicalCompiler = null;
                }
                base.Dispose(disposing);
                isDisposed = true;
            }
        }

        /// <summary>
        /// Runs once, before the first ReportDocument is used, so every instance shares this one
        /// logicalFactory.
        /// </summary>
        static ReportDocument()
        {
            logicalFactory = new LogicalFactory();
        }

        /// <summary>
        /// Only calls Save, so an autosave behaves exactly like a normal save.
        /// </summary>
        private void AutoSave()
        {
            Save();
        }
    }

    public class ReportDocumentFactory : Editors.IDocumentFactory
    {
        /// <summary>
        /// Explicit interface implementation: Create is reachable only through an IDocumentFactory
        /// reference, and each call returns a new, separate document.
        /// </summary>
        Editors.IDocument Editors.IDocumentFactory.Create()
        {
            return new ReportDocument();
        }

        /// <summary>
        /// Reports the same type that Create builds.
        /// </summary>
        public Type DocumentType
        {
            get
            {
                return typeof(ReportDocument);
            }
        }
    }
}
