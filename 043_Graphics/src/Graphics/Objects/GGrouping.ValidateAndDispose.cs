/*
 * Validates a grouping of graphic objects and releases its resources. Validate starts from the
 * base result, adds the background brush check, reloads the group's children and then folds in
 * every child's own result. If the child collection changes during the reload, the reload is run
 * again on the object's dispatcher. Dispose first unhooks this group's handlers from the four role
 * objects, the background brush and the lock property. It then queues clearing of the host canvas,
 * disposes the children and role objects, and finally calls the base class. LoadChildrenOnUiThread
 * is the dispatcher retry target and does nothing once Dispose has nulled the child list.
 */
using ConfigSuite.AttributeHelper;
using Editors;
using Graphics.Objects;
using Graphics.Objects.Properties;
using Kernel;
using Kernel.Helpers;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using WPFHelpers.Collections;
using Kernel.Messages;
namespace Graphics.Objects
{
    public partial class GGrouping : AbstractGObjectWithActionRotatable, ICloneable, IGraphicObject, ISelectable, IPropertyContainer, INotifyPropertyChanged,
                            INotifyPropertyChanging, IHelpIndex, IDisposable, Kernel.Tag.IReferencedObject, ConfigSuite.Security.IObjectSecurity, IPropertyGridHelper, IRuntimeLoggerHelp
    {
        public override Boolean Validate(ref List<MessageData> errors, string fileName = "", string filePath = "")
        {
            // Results are combined with &=, so one false makes the whole result false, yet every
            // later check still runs and adds its messages to errors.
            Boolean result = base.Validate(ref errors, fileName, filePath);
            // Brush errors are reported under the label "Background" together with the group's
            // name text.
            result &= BackgroundBrush.Validate("", ref errors, "Background", Name.Text, fileName, "");

            try
            {                
                // Children are reloaded first so the loop below validates the current content of
                // the group.
                LoadGroupChildren();
            }
            catch (InvalidOperationException ex)
            {
                // the collection was changed during the load phase, so try again
                ((System.Windows.Threading.Dispatcher)DispatcherObject).Invoke(new Action(LoadChildrenOnUiThread));
                
            }
            

            // Dispatcher.Invoke blocks until LoadChildrenOnUiThread has run, so this loop only
            // starts after the retried load has finished.
            foreach (IGraphicObject gObject in childItems)
            {
                // Each child gets the same file name but an empty file path.
                result &= gObject.Validate(ref errors, fileName, "");
            }
            return result;
        }
        protected override void Dispose(bool disposing)
        {
            // Repeated calls return here; the flag is set only after the base class has been
            // disposed.
            if (disposed)
                return;

            // Managed members are released only when disposing is true, but base.Dispose runs in
            // both cases.
            if (disposing)
            {
                if (Size != null && Size.Width != null)
                {
                    // Removes the width-change veto callback this group registered on its own
                    // width.
                    Size.Width.UnregisterCanChanging(CanChangeWidth);
                }

                // The OnChildBoundsChanged handlers come off all four objects before any of them is disposed
                // further down, because the objects themselves are released only at the end of
                // this block.
                if (SecondaryObject != null)
                {
                    // The role objects are cast to AbstractGObject, so any other type here throws
                    // InvalidCastException.
                    if (((AbstractGObject)SecondaryObject).Location != null)
                    {
                        ((AbstractGObject)SecondaryObject).Location.UnregisterOnPropertyChanged(OnChildBoundsChanged);
                    }
                    if (((AbstractGObject)SecondaryObject).Size != null)
                    {
                        ((AbstractGObject)SecondaryObject).Size.UnregisterOnPropertyChanged(OnChildBoundsChanged);
                    }
                }
                if (PrimaryObject != null)
                {
                    if (((AbstractGObject)PrimaryObject).Location != null)
                    {
                        ((AbstractGObject)PrimaryObject).Location.UnregisterOnPropertyChanged(OnChildBoundsChanged);
                    }
                    if (((AbstractGObject)PrimaryObject).Size != null)
                    {
                        ((AbstractGObject)PrimaryObject).Size.UnregisterOnPropertyChanged(OnChildBoundsChanged);
                    }
                }
                if (QuaternaryObject != null)
                {
                    if (((AbstractGObject)QuaternaryObject).Location != null)
                    {
                        ((AbstractGObject)QuaternaryObject).Location.UnregisterOnPropertyChanged(OnChildBoundsChanged);
                    }
                    if (((AbstractGObject)QuaternaryObject).Size != null)
                    {
                        ((AbstractGObject)QuaternaryObject).Size.UnregisterOnPropertyChanged(OnChildBoundsChanged);
                    }
                }
                if (TertiaryObject != null)
                {
                    if (((AbstractGObject)TertiaryObject).Location != null)
                    {
                        ((AbstractGObject)TertiaryObject).Location.UnregisterOnPropertyChanged(OnChildBoundsChanged);
                    }
                    if (((AbstractGObject)TertiaryObject).Size != null)
                    {
                        ((AbstractGObject)TertiaryObject).Size.UnregisterOnPropertyChanged(OnChildBoundsChanged);
                    }
                }

                if (BackgroundBrush != null)
                {
                    // Handlers come off the brush and its expression first, then the expression is
                    // disposed and cleared before the brush itself.
                    BackgroundBrush.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                    BackgroundBrush.UnregisterOnPropertyChanging(ProcessPropertyChanging);
                    if (BackgroundBrush.Expression != null)
                    {
                        BackgroundBrush.Expression.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                        BackgroundBrush.Expression.UnregisterOnPropertyChanging(ProcessPropertyChanging);
                        BackgroundBrush.Expression.Dispose();
                        BackgroundBrush.Expression = null;
                    }
                    BackgroundBrush.Dispose();
                    BackgroundBrush = null;
                }

                // The lock property follows the same order: unregister both handlers, dispose,
                // then null the reference.
                if (IsLocked != null)
                {
                    IsLocked.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                    IsLocked.UnregisterOnPropertyChanging(ProcessPropertyChanging);
                    IsLocked.Dispose();
                    IsLocked = null;
                }

                if (HostCanvas != null)
                {
                    // BeginInvoke is only queued when the canvas's dispatcher thread is alive and
                    // in the Running state. Otherwise ClearCanvasChildren is never called, and the canvas
                    // reference is dropped in either case.
                    if (HostCanvas.Dispatcher.Thread.IsAlive)
                    {
                        if (HostCanvas.Dispatcher.Thread.ThreadState == System.Threading.ThreadState.Running)
                        {
                            // BeginInvoke does not wait, so ClearCanvasChildren may run after this method
                            // has returned and the members have been cleared.
                            HostCanvas.Dispatcher.BeginInvoke(new Action(ClearCanvasChildren));
                        }
                    }
                    // The canvas reference is dropped whether or not the clear call was queued.
                    HostCanvas = null;
                }

                if (childItems != null)
                {
                    // Each non-null child has its style callback removed, is disposed and its slot
                    // is nulled, and then the list is cleared and set to null.
                    for (int i = 0; i < childItems.Count; i++)
                    {
                        if (childItems[i] != null)
                        {
                            childItems[i].UnregisterGetObjectStyle(Gobj_GetObjectStyleEvent);
                            childItems[i].Dispose();
                            childItems[i] = null;
                        }
                    }
                    childItems.Clear();
                    childItems = null;
                }

                // The role objects are disposed only now, after their bounds handlers were removed
                // above and the children were released.
                if (SecondaryObject != null)
                {
                    SecondaryObject.Dispose();
                    SecondaryObject = null;
                }
                if (QuaternaryObject != null)
                {
                    QuaternaryObject.Dispose();
                    QuaternaryObject = null;
                }
                if (PrimaryObject != null)
                {
                    PrimaryObject.Dispose();
                    PrimaryObject = null;
                }
                if (TertiaryObject != null)
                {
                    TertiaryObject.Dispose();
                    TertiaryObject = null;
                }
            }

            // Base disposal runs even when disposing is false, before the flag marks the object as
            // disposed.
            base.Dispose(disposing);
            disposed = true;
        }

        #region Help

        private void ApplyBackground()
        {          
            // After Dispose the brush is null, so the canvas is left untouched.
            if (BackgroundBrush == null)
                return;

            // The canvas takes the brush's selected brush, and then CreateGifBackground is given
            // the same canvas.
            HostCanvas.Background = BackgroundBrush.SelectedBrush;
            BackgroundBrush.CreateGifBackground(HostCanvas);
        }

        private void LoadChildrenOnUiThread()
        {
            // A retry that arrives after Dispose finds childItems null and skips the reload.
            if (childItems == null)
                return;

            LoadGroupChildren();
        }

        #endregion
    }
}
