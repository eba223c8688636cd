using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using ConfigSuite.Security;

namespace Graphics.Objects
{
    /// <summary>
    /// The children of a grouping as the document and the editor handle them: loading them into
    /// the group (owner, security, containers, canvas), their names and script types, the tab
    /// owner of tabs inside the group, and the group's own change handling.
    /// </summary>
    public partial class GGrouping
    {
        /// <summary>
        /// Links every child to the group (parent group, document, security, style) and puts its
        /// component on the group's canvas; wires the group's own background and lock.
        /// </summary>
        public void LoadGroupChildren()
        {
            foreach (IGraphicObject child in childItems.ToList())
            {
                child.ParentGroup = this;
                child.ParentSecurity = ParentSecurity;
                child.RegisterGetObjectStyle(Gobj_GetObjectStyleEvent);
                child.CleanContainer();
                child.LoadContainer();
                if (child is GGrouping group)
                    group.LoadGroupChildren();
                if (HostCanvas != null && child.Component != null && !HostCanvas.Children.Contains(child.Component))
                {
                    (child.Component.Parent as Panel)?.Children.Remove(child.Component);
                    HostCanvas.Children.Add(child.Component);
                }
            }
            BackgroundBrush.RegisterOnPropertyChanged(ProcessPropertyChanged);
            IsLocked.RegisterOnPropertyChanged(ProcessPropertyChanged);
            if (HostCanvas != null)
                ApplyBackground();
        }

        /// <summary>A change of the group's background or lock (the group's own parts).</summary>
        private void ProcessChildrenGraphic(object obj, PropertyChangedEventArgs e)
        {
            if (disposed)
                return;
            if (obj == backgroundBrush)
            {
                if (HostCanvas != null)
                    ApplyBackground();
                SetChanged(nameof(BackgroundBrush));
                return;
            }
            if (obj == isLocked)
            {
                isLockedChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsLocked)));
                SetChanged(nameof(IsLocked));
                return;
            }
            base.ProcessPropertyChanged(obj, e);
        }

        /// <summary>A child asks for a style: the group answers with its own.</summary>
        private System.Windows.Style Gobj_GetObjectStyleEvent(string styleName)
        {
            return GetObjectStyle(styleName);
        }

        /// <summary>The group's canvas takes the group's size (after UpdateLocationAndHelpers).</summary>
        private void FitCanvasToSize()
        {
            if (HostCanvas == null)
                return;
            HostCanvas.Width = Size._Width;
            HostCanvas.Height = Size._Height;
        }

        /// <summary>
        /// The children are placed on the group's canvas relative to the group's location (their
        /// own locations are in screen coordinates).
        /// </summary>
        private void PlaceChildrenOnCanvas()
        {
            if (HostCanvas == null)
                return;
            foreach (IGraphicObject child in childItems)
            {
                if (child.Component == null || !HostCanvas.Children.Contains(child.Component))
                    continue;
                Canvas.SetLeft(child.Component, child.Location._Left - Location._Left);
                Canvas.SetTop(child.Component, child.Location._Top - Location._Top);
            }
        }

        /// <summary>Whether the group's width may change (not while its size is held).</summary>
        private bool CanChangeWidth()
        {
            return CanChangeSizeLocation;
        }

        /// <summary>Releases the canvas' children (queued on its dispatcher by Dispose).</summary>
        private void ClearCanvasChildren()
        {
            HostCanvas?.Children.Clear();
        }

        /// <summary>Hides the selection markers of the objects in the group.</summary>
        public void HideMarkers()
        {
            foreach (IGraphicObject child in GetAllChildren())
                if (child.Component != null)
                    Selector.SetIsSelected(child.Component, false);
        }

        /// <summary>Gives the tabs in the group (nested groups included) their owner screen.</summary>
        public void UpdateChildrenTabsOwner(string owner)
        {
            foreach (IGraphicObject child in GetAllChildren())
                if (child is GTab tab)
                    tab.TabConfig.Owner = owner;
        }

        /// <summary>Gives every object in the group a name not yet used in the document.</summary>
        public void UpdateChildrenNames(GDocument document)
        {
            foreach (IGraphicObject child in GetAllChildren())
                child.Name.Text = document.getNewNameForGraphicObject(child.NamePrefix, this);
        }

        /// <summary>The objects of the group, for the script editor's object list.</summary>
        public IList<object> getLogicalObjects()
        {
            return childItems.Cast<object>().ToList();
        }

        /// <summary>The names of the objects in the group (nested too) and their script types.</summary>
        public Dictionary<string, Type> ObjectsName()
        {
            Dictionary<string, Type> names = new Dictionary<string, Type>();
            foreach (IGraphicObject child in GetAllChildren())
                if (child.Name != null && !names.ContainsKey(child.Name.Text))
                    names.Add(child.Name.Text, child.getScriptWrapper());
            return names;
        }

        /// <summary>
        /// The objects of the group (nested too) by name: their script type and their path under
        /// prefix ("Group.Children.Child").
        /// </summary>
        public Dictionary<string, KeyValuePair<Type, string>> GetAllChildrenScriptWrapper(string prefix)
        {
            Dictionary<string, KeyValuePair<Type, string>> wrappers = new Dictionary<string, KeyValuePair<Type, string>>();
            foreach (IGraphicObject child in childItems)
            {
                if (child.Name == null || wrappers.ContainsKey(child.Name.Text))
                    continue;
                string path = prefix + "." + child.Name.Text;
                wrappers.Add(child.Name.Text, new KeyValuePair<Type, string>(child.getScriptWrapper(), path));
                if (child is GGrouping group)
                    foreach (KeyValuePair<string, KeyValuePair<Type, string>> nested in group.GetAllChildrenScriptWrapper(path + ".Children"))
                        if (!wrappers.ContainsKey(nested.Key))
                            wrappers.Add(nested.Key, nested.Value);
            }
            return wrappers;
        }
    }
}
