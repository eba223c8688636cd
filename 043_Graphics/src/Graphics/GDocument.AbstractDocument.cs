/*
 * Restores a deserialized document's runtime state and keeps a name-to-object lookup in step with
 * its graphic objects. After deserialization, InitializeAfterDeserialization fills fields the
 * stream lacked, moves the plain title into an expression, wires change and rename handlers, and
 * builds the name map. UpdateObjectsMap rebuilds that map from scratch, UpdateGrouping adds group
 * children recursively, and RemoveNameUngrouping drops one entry. When names repeat, the first
 * object seen keeps the entry and later ones are skipped.
 */
using ConfigSuite.Security;
using Editors;
using Graphics.Objects;
using Graphics.Objects.ScriptObjects;
using Graphics.Objects.Properties;
using Kernel;
using Kernel.Tag;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Windows;
using WPFHelpers.Compilers;

namespace Graphics
{
    public partial class GDocument : AbstractDocument, IGDocumentWrapper, IGraphicSecurity, IEventHandler
    {
        #region AbstractDocument
        /// <summary>
        /// Runs after the serializer has set the fields, so a null field here means the stream did
        /// not carry it.
        /// </summary>
        [OnDeserialized]
        void InitializeAfterDeserialization(StreamingContext c)
        {
            if (objectsByName == null)
                objectsByName = new Dictionary<String, IGraphicObject>();
            if (titleExpr == null)
            {
                // The stored plain title becomes the expression text, and title is cleared so only
                // the expression holds it.
                titleExpr = new GExpr();
                titleExpr.Expression = title;
                title = null;
            }
            if (IsUserObject)
            {
                // A document with no guid gets a fresh one and is unlocked at the same time.
                if (guid == System.Guid.Empty)
                {
                    guid = System.Guid.NewGuid();
                    isLocked = false;
                }
                if (serialNumber == null)
                {
                    serialNumber = Kernel.ProjectInfo.LicenseInfo.LicenseSerialNumber;
                }
                if (templateSecurityItems == null)
                    templateSecurityItems = new List<GTemplateSecurityItem>();
            }
            if (propCache == null)
                propCache = new GPropCache();
            if (graphicObjects != null)
            {
                foreach (IGraphicObject graphic in graphicObjects)
                {
                    // Every top-level object reports property changes to the document, and each
                    // one, named or not, gets this document as its security parent.
                    graphic.RegisterOnPropertyChanged(OnSubordinatePropertyChanged);
                    if (graphic.Name != null)
                    {
                        graphic.RegisterAcceptGraphicObjectNameHandler(AcceptGraphicObjectName);
                        // With a duplicate name the first object stays mapped; the later one is
                        // not reachable by name.
                        if (!objectsByName.ContainsKey(graphic.Name.Text))
                        {
                            objectsByName.Add(graphic.Name.Text, graphic);
                        }
                        if (graphic is GGrouping)
                        {
                            UpdateGrouping(graphic);
                        }
                        if (graphic is GViewElement)
                        {
                            // If several view elements exist, the last one in the list is kept.
                            viewElement = (GViewElement)graphic;
                        }
                    }
                    graphic.ParentSecurity = this;
                }
            }
            RegisterHandlers();
            WindowType = WindowType.WithTag;
            screenTags.RegisterOnPropertyChanged(OnSubordinatePropertyChanged);
            screenTags.ScriptVisibility = this.isUserObject ? Visibility.Visible : Visibility.Collapsed;
            // The runtime order is built only when absent, by passing each item's name to
            // FillObjectList.
            if (RuntimeViewObjectsOrder == null)
            {
                RuntimeViewObjectsOrder = new List<string>();
                foreach (var item in Items)
                {
                    FillObjectList(item.Name.Text);
                }
            }
            if (csToJsCompiler == null)
            {
                csToJsCompiler = new CsToJs();
            }
        }
        public void UpdateObjectsMap()
        {
            // Clearing first drops stale names; unlike deserialization, this rebuild does not
            // register property-changed handlers or reset viewElement.
            objectsByName.Clear();
            if (graphicObjects != null)
            {
                foreach (IGraphicObject graphic in graphicObjects)
                {
                    if (graphic.Name != null)
                    {
                        graphic.RegisterAcceptGraphicObjectNameHandler(AcceptGraphicObjectName);

                        if (!objectsByName.ContainsKey(graphic.Name.Text))
                        {
                            objectsByName.Add(graphic.Name.Text, graphic);
                        }
                        if (graphic is GGrouping)
                        {
                            UpdateGrouping(graphic);
                        }
                    }
                    graphic.ParentSecurity = this;
                }
            }
        }
        public void UpdateGrouping(IGraphicObject obj)
        {
            // obj must be a GGrouping: for anything else the cast gives null and the loop throws.
            // Children are mapped here but get no rename handler or security parent.
            foreach (IGraphicObject graphic in ((obj as GGrouping).Children))
            {
                if (graphic.Name != null)
                {
                    if (!objectsByName.ContainsKey(graphic.Name.Text))
                    {
                        objectsByName.Add(graphic.Name.Text, graphic);
                    }

                }
                if (graphic is GGrouping)
                {
                    UpdateGrouping(graphic);
                }
            }
        }
        public void RemoveNameUngrouping(IGraphicObject obj)
        {
            // Only this object's own name is removed; entries for its children stay, and a name
            // not in the map is ignored.
            objectsByName.Remove(obj.Name.Text);
        }
        #endregion
    }
}
