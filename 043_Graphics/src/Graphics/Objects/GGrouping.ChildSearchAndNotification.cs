/*
 * Searches a grouping's nested children by name and links children to their grouping by disabling
 * display tags, attaching can-changing handlers and forwarding child property notifications. Each
 * operation walks the child list depth-first and recurses into nested GGrouping instances so the
 * whole subtree is covered. Child changes reach this grouping through SetChanged and
 * base.SetChildChanging.
 */
using ConfigSuite.AttributeHelper;
using Editors;
using System.ComponentModel;

using WPFHelpers.Collections;
using Kernel.Helpers;

namespace Graphics.Objects
{
    public partial class GGrouping : AbstractGObjectWithActionRotatable
    {

        #region search 

        /// <summary>
        /// Nested groups are searched before a child's own name is compared, so the innermost
        /// grouping holding a matching child wins, and the first hit in child order is returned.
        /// For example, root &gt; G1 &gt; "A" gives G1; no match anywhere gives null.
        /// </summary>
        public GGrouping FindParentByChildName( string childName)
        {
            foreach (IGraphicObject o in childItems)
            {
                if (o is GGrouping)
                {
                    GGrouping parent = ((GGrouping)o).FindParentByChildName(childName);
                    if (parent!=null)
                    {
                        return parent;
                    }
                }
                // A nested grouping whose own name matches returns this only after its subtree
                // yielded nothing.
                if (o.Name.Text == childName)
                {
                    return this;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns this as soon as the name occurs anywhere below, so the result is only ever this
        /// or null. For example, root &gt; G1 &gt; "A" called on root gives root, not G1.
        /// </summary>
        public GGrouping FindTopMostParentByChildName(string childName)
        {
            foreach (IGraphicObject o in childItems)
            {
                if (o is GGrouping)
                {
                    GGrouping parent = ((GGrouping)o).FindParentByChildName(childName);
                    if (parent != null)
                    {
                        return this;
                    }
                }
                if (o.Name.Text == childName)
                {
                    return this;
                }
            }
            return null;
        }
        #endregion search
        #region Methods

        /// <summary>
        /// Each child's tags are disabled first, then nested groups repeat this for their own
        /// children; the grouping's own tags are left as they are.
        /// </summary>
        private void DisableDisplayTagsRecursive()
        {
            foreach (IGraphicObject a in this.childItems)
            {
                DisableItemDisplayTags(a);
                if (a is GGrouping)
                {
                    ((GGrouping)a).DisableDisplayTagsRecursive();
                }
            }
        }

        /// <summary>
        /// Turns off the four display tags for one item's width, height, left and top.
        /// </summary>
        private void DisableItemDisplayTags(IGraphicObject a)
        {
            a.Size.DisplayWidthTag.IsEnabled = false;
            a.Size.DisplayHeightTag.IsEnabled = false;
            a.Location.DisplayLeftTag.IsEnabled = false;
            a.Location.DisplayTopTag.IsEnabled = false;
        }

        /// <summary>
        /// Only AbstractGObjectWithPoints children get the handler on Top, Left, Width and Height;
        /// nested groups pass it on to their points children.
        /// </summary>
        public void RegisterChildWithPointsCanChanging(Properties.canChanging handler)
        {
            foreach (IGraphicObject a in Children)
            {
                if (a is AbstractGObjectWithPoints)
                {
                    a.Location.Top.RegisterCanChanging(handler);
                    a.Location.Left.RegisterCanChanging(handler);
                    a.Size.Width.RegisterCanChanging(handler);
                    a.Size.Height.RegisterCanChanging(handler);
                }
                if (a is GGrouping)
                {
                    ((GGrouping)a).RegisterChildWithPointsCanChanging(handler);
                }
            }
            
        } //end of RegisterChildWithPointsCanChanging

        /// <summary>
        /// Removes the handler from the same four properties of the same children that registration
        /// reached.
        /// </summary>
        public void UnregisterChildWithPointsCanChanging(Properties.canChanging handler)
        {
            foreach (IGraphicObject a in Children)
            {
                if (a is AbstractGObjectWithPoints)
                {
                    a.Location.Top.UnregisterCanChanging(handler);
                    a.Location.Left.UnregisterCanChanging(handler);
                    a.Size.Width.UnregisterCanChanging(handler);
                    a.Size.Height.UnregisterCanChanging(handler);
                }
                if (a is GGrouping)
                {
                    ((GGrouping)a).UnregisterChildWithPointsCanChanging(handler);
                }
            }

        } //end of UnregisterChildWithPointsCanChanging


        /// <summary>
        /// Every entry of childItems must be an AbstractGObject, or the foreach cast throws
        /// InvalidCastException. Grandchildren get the nested group's own handlers, not this
        /// group's.
        /// </summary>
        protected void SetChildrenNotificationChange()
        {
            foreach (AbstractGObject a in this.childItems)
            {
                a.RegisterOnPropertyChanged(OnChildPropertyChanged);
                a.RegisterOnPropertyChanging(OnChildPropertyChanging);
                if (a is GGrouping)
                {
                    ((GGrouping)a).SetChildrenNotificationChange();
                }
            }
        }

        #region property changed event

        private void OnChildPropertyChanged(object a, PropertyChangedEventArgs b)
        {
            // IsLocked changes are ignored; any other child property marks this group changed as
            // "ChildProperty".
            if (b.PropertyName != "IsLocked")
            {
                SetChanged("ChildProperty");

            }
        }

        #region chsnging

        private void OnChildPropertyChanging(object a, PropertyChangingEventArgs b)
        {
            WPFHelpers.Controls.PHIPropertyChangingEventArgs changingArgs;

            // Richer arguments sent by the child are passed on unchanged; plain ones are wrapped
            // with an empty string, the sender and "Changed" first.
            if (b is WPFHelpers.Controls.PHIPropertyChangingEventArgs)
            {
                changingArgs = b as WPFHelpers.Controls.PHIPropertyChangingEventArgs;
            }
            else
            {
                changingArgs = new WPFHelpers.Controls.PHIPropertyChangingEventArgs(b.PropertyName, "", a, "Changed");
            }
            base.SetChildChanging(changingArgs);
        }
        #endregion
        #endregion
        #endregion

    } //end of Class
} //end of NameSpace
