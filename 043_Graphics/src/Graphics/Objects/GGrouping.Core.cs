using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows;
using System.Windows.Controls;
using Graphics.Objects.Properties;

namespace Graphics.Objects
{
    /// <summary>
    /// The core of a grouping: its children (drawn on a canvas of their own, placed at the group's
    /// location), the lookup of a child by name through nested groups, the lock that keeps the
    /// children together, the group's background, and the children that bound the group on each
    /// side (Primary: top, Secondary: left, Tertiary: bottom, Quaternary: right).
    /// </summary>
    [DataContract(Name = "GGrouping", Namespace = "Graphics.Objects")]
    public partial class GGrouping
    {
        [DataMember(Name = "Children")]
        private List<IGraphicObject> childItems = new List<IGraphicObject>();

        [DataMember(Name = "IsLocked")]
        private GPropBool isLocked = new GPropBool();

        [DataMember(Name = "Background")]
        private GPropBrush backgroundBrush = new GPropBrush();

        private IGraphicObject PrimaryObject;
        private IGraphicObject SecondaryObject;
        private IGraphicObject TertiaryObject;
        private IGraphicObject QuaternaryObject;

        private PropertyChangedEventHandler isLockedChanged;

        [OnDeserialized]
        private void OnGroupingDeserialized(StreamingContext context)
        {
            childItems ??= new List<IGraphicObject>();
            isLocked ??= new GPropBool();
            backgroundBrush ??= new GPropBrush();
        }

        /// <summary>The canvas the children are drawn on (the group's component).</summary>
        private Canvas HostCanvas { get; set; }

        /// <summary>The objects directly in the group.</summary>
        [Browsable(false)]
        public List<IGraphicObject> Children => childItems;

        /// <summary>When locked, the children are moved and sized with the group only.</summary>
        public GPropBool IsLocked
        {
            get => isLocked;
            set
            {
                isLocked = value;
                isLockedChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsLocked)));
                SetChanged(nameof(IsLocked));
            }
        }

        /// <summary>
        /// Cleared while an undo step moves or sizes the children one by one, so that the group
        /// does not follow each of them.
        /// </summary>
        [Browsable(false)]
        public bool CanChangeSizeLocation { get; set; } = true;

        public GPropBrush BackgroundBrush
        {
            get => backgroundBrush;
            set => backgroundBrush = value;
        }

        /// <summary>Same as BackgroundBrush.</summary>
        [Browsable(false)]
        public GPropBrush Background => backgroundBrush;

        public void RegisterIsLockedChanged(PropertyChangedEventHandler handler)
        {
            isLockedChanged -= handler;
            isLockedChanged += handler;
        }

        public void UnregisterIsLockedChanged(PropertyChangedEventHandler handler)
        {
            isLockedChanged -= handler;
        }

        /// <summary>
        /// The child of that name, searched through nested groups (depth first); null when the
        /// group holds none.
        /// </summary>
        public IGraphicObject FindChildByName(string name)
        {
            if (string.IsNullOrEmpty(name))
                return null;
            foreach (IGraphicObject child in childItems)
            {
                if (child.Name != null && child.Name.Text == name)
                    return child;
                if (child is GGrouping group)
                {
                    IGraphicObject found = group.FindChildByName(name);
                    if (found != null)
                        return found;
                }
            }
            return null;
        }

        /// <summary>Every object in the group, nested groups' children included.</summary>
        public List<IGraphicObject> GetAllChildren()
        {
            List<IGraphicObject> all = new List<IGraphicObject>();
            foreach (IGraphicObject child in childItems)
            {
                all.Add(child);
                if (child is GGrouping group)
                    all.AddRange(group.GetAllChildren());
            }
            return all;
        }

        public void AddChild(IGraphicObject child)
        {
            if (child == null || childItems.Contains(child))
                return;
            childItems.Add(child);
            if (HostCanvas != null && child.Component != null && !HostCanvas.Children.Contains(child.Component))
                HostCanvas.Children.Add(child.Component);
            SetChanged(nameof(Children));
        }

        public void AddChildren(IEnumerable<IGraphicObject> children)
        {
            foreach (IGraphicObject child in children)
                AddChild(child);
        }

        public void RemoveChild(IGraphicObject child)
        {
            if (child == null || !childItems.Remove(child))
                return;
            if (HostCanvas != null && child.Component != null)
                HostCanvas.Children.Remove(child.Component);
            SetChanged(nameof(Children));
        }

        /// <summary>
        /// A child that bounds the group moved or was resized: the group fits its children again.
        /// </summary>
        private void OnChildBoundsChanged(object sender, PropertyChangedEventArgs e)
        {
            UpdateSize();
        }

        /// <summary>Fits the group to its children again.</summary>
        public void UpdateSize()
        {
            if (CanChangeSizeLocation)
                UpdateLocationAndHelpers();
        }

        protected override FrameworkElement CreateComponent()
        {
            if (disposed)
                return null;
            if (HostCanvas == null)
            {
                HostCanvas = new Canvas();
                foreach (IGraphicObject child in childItems)
                {
                    if (child.Component != null && !HostCanvas.Children.Contains(child.Component))
                        HostCanvas.Children.Add(child.Component);
                }
            }
            return HostCanvas;
        }

        /// <summary>The smallest size that holds every child.</summary>
        private GSize GetSize()
        {
            GSize size = new GSize();
            if (childItems.Count == 0)
                return size;
            double left = childItems.Min(c => c.Location._Left);
            double top = childItems.Min(c => c.Location._Top);
            size._Width = Math.Ceiling(childItems.Max(c => c.Location._Left + c.Size._Width) - left);
            size._Height = Math.Ceiling(childItems.Max(c => c.Location._Top + c.Size._Height) - top);
            return size;
        }

        /// <summary>
        /// The corners of a child turned by angle degrees about its centre marker: the four x
        /// values, then the four y values.
        /// </summary>
        private static List<double> CalculateVisualValue(IGraphicObject child, double angle)
        {
            double left = child.Location._Left, top = child.Location._Top;
            double width = child.Size._Width, height = child.Size._Height;
            double cx = left + width / 2, cy = top + height / 2;
            if (child is AbstractGObjectWithActionRotatable rotatable)
            {
                cx = left + rotatable.CenterMarker.CenterX * width;
                cy = top + rotatable.CenterMarker.CenterY * height;
            }
            double rad = angle * Math.PI / 180.0, cos = Math.Cos(rad), sin = Math.Sin(rad);
            double[] xs = { left, left + width, left + width, left };
            double[] ys = { top, top, top + height, top + height };
            List<double> result = new List<double>(8);
            for (int i = 0; i < 4; i++)
                result.Add(cx + (xs[i] - cx) * cos - (ys[i] - cy) * sin);
            for (int i = 0; i < 4; i++)
                result.Add(cy + (xs[i] - cx) * sin + (ys[i] - cy) * cos);
            return result;
        }
    }
}
