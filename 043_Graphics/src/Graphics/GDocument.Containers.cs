/*
 * Adds graphic objects to the document's ordered list and name index, and binds or unbinds the
 * window size, window location and title expressions to the view element. Before an object is
 * inserted, it is given the name-acceptance handler, this document as its parent security and the
 * property-change handler. LoadAllContainers loads the document's own container first, then cleans
 * and reloads each item's container. CleanContainer clears the five references that LoadContainer
 * sets.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Kernel.Helpers;
using Kernel.Messages;
using Graphics.Objects;
using Graphics.Objects.ScriptObjects;
using ConfigSuite.Security;

namespace Graphics
{
    public partial class GDocument : Editors.AbstractDocument, IGDocumentWrapper, IGraphicSecurity, Kernel.Tag.IEventHandler
    {
        public void InsertObjectToList(int index, IGraphicObject graphicObject)
        {
            // Null objects and objects already in the list are ignored.
            if (graphicObject == null)
                return;

            if (graphicObjects.Contains(graphicObject))
                return;

            graphicObject.RegisterAcceptGraphicObjectNameHandler(AcceptGraphicObjectName);
            // Register parentSecurity inside children when adding new object 
            graphicObject.ParentSecurity = this;

            // With validateNames set, even a non-empty name is replaced by a new one built from
            // NamePrefix.
            if (string.IsNullOrEmpty(graphicObject.Name.Text) || validateNames)
                //if the name is empty the object is direct insert in the document and the object name is get automatically on method call
                graphicObject.Name.Text = getNewNameForGraphicObject(graphicObject.NamePrefix, (string)null);
            else if (!AcceptGraphicObjectName(graphicObject.Name, graphicObject))
                throw new InvalidGraphicObjectNameException();

            graphicObject.RegisterOnPropertyChanged(OnSubordinatePropertyChanged);

            // An index past the end is clamped, so with 3 objects an index of 7 appends at
            // position 3.
            if (index > graphicObjects.Count)
                index = graphicObjects.Count;

            graphicObjects.Insert(index, graphicObject);

            // If the name is already indexed, the existing entry is kept, although the object is
            // still added to the list.
            if (!objectsByName.ContainsKey(graphicObject.Name.Text))
                objectsByName.Add(graphicObject.Name.Text, graphicObject);
        }

        private static int CompareTypeNames(Type a, Type b)
        {
            // Orders types by their simple name only, so namespaces are not compared.
            return a.Name.CompareTo(b.Name);
        }

        public void LoadAllContainers(bool validateObj = false)
        {
            LoadContainer();
            for (int i = 0; i < Items.Count; i++)
            {
                IGraphicObject gObj = Items[i];

                // Validation runs before the item's container is cleaned and reloaded, with a new
                // log list for each item.
                if (validateObj == true)
                {
                    List<MessageData> lLogs = new List<MessageData>();
                    gObj.Validate(ref lLogs, gObj.ParentName, Path);
                }

                gObj.CleanContainer();
                gObj.LoadContainer();
            }
        }

        public void LoadContainer()
        {
            // On this thread, or without a live view element, the tag containers are left as they
            // are.
            if (Thread.CurrentThread.Name == SAVE_HTML_THREAD_NAME)
                return;

            if (viewElement == null)
                return;

            if (viewElement.Disposed)
                return;

            viewElement.LoadContainer();

            windowSize._HeightTag.Container = viewElement;
            windowSize._WidthTag.Container = viewElement;
            windowLocation._LeftTag.Container = viewElement;
            windowLocation._TopTag.Container = viewElement;
            titleExpr.Container = viewElement;

            SetScreenTagsItemsEvents();
        }

        public void CleanContainer()
        {
            if (viewElement != null)
                viewElement.CleanContainer();

            // These are cleared even when there is no view element.
            windowSize._HeightTag.Container = null;
            windowSize._WidthTag.Container = null;
            windowLocation._LeftTag.Container = null;
            windowLocation._TopTag.Container = null;
            titleExpr.Container = null;
        }
    }
}
