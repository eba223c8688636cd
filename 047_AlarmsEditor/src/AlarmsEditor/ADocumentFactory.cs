/*
 * Creates a new ADocument on each call and reports ADocument as the type it produces.
 */
using ConfigSuite;
using Editors;
using System;
using System.Windows.Controls;
using WPFHelpers;

namespace AlarmsEditor
{
    public class ADocumentFactory : IDocumentFactory
    {
        /// <summary>
        /// Explicit implementation, so Create is callable only through an IDocumentFactory
        /// reference.
        /// </summary>
        IDocument IDocumentFactory.Create()
        {
            return new ADocument();
        }

        public Type DocumentType => typeof(ADocument);
    }
}
