/*
 * Releases what a TPropertySampleTag holds when it is disposed. It resets handlers, disposes every
 * disposable value held in its dictionaries and child property list, then clears each collection
 * and sets it to null before calling the base class. Nothing is done if _disposed is already set,
 * and the managed cleanup runs only when disposing is true.
 */
using Kernel.Helpers;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace TagsEditor.PropertyObjects
{
    public partial class TPropertySampleTag : TProperty, ICommonObject
    {
        #region IDisposable

        protected override void Dispose(bool disposing)
        {
            if (_disposed)
                return;

            if (disposing)
            {
                ResetHandlers();

                // The flag lists are only cleared and dropped; their items are not disposed.
                if (ValidityFlags != null)
                    ValidityFlags.Clear();
                ValidityFlags = null;
                if (OptionalFlags != null)
                    OptionalFlags.Clear();
                OptionalFlags = null;

                // The values are typed as INotifyPropertyChanged, so each one is tested for
                // IDisposable; values that are not disposable are just released when the
                // dictionary is cleared.
                if (itemsObjectsEventHandler != null)
                {
                    foreach (INotifyPropertyChanged obj in itemsObjectsEventHandler.Values)
                    {
                        if (obj is IDisposable)
                            ((IDisposable)obj).Dispose();
                    }
                    itemsObjectsEventHandler.Clear();
                }
                itemsObjectsEventHandler = null;

                if (Observers != null)
                {
                    foreach (INotifyPropertyChanged obj in Observers.Values)
                    {
                        if (obj is IDisposable)
                            ((IDisposable)obj).Dispose();
                    }
                    Observers.Clear();
                }
                Observers = null;

                if (Subscriptions != null)
                {
                    foreach (INotifyPropertyChanged obj in Subscriptions.Values)
                    {
                        if (obj is IDisposable)
                            ((IDisposable)obj).Dispose();
                    }
                    Subscriptions.Clear();
                }
                Subscriptions = null;

                // Each value here is itself a dictionary, and what gets disposed is the keys of
                // each inner dictionary, not the PropertyDescriptor values; null inner
                // dictionaries are skipped.
                if (PropertyDescriptorsByName != null)
                {
                    foreach (Dictionary<object, PropertyDescriptor> pds in PropertyDescriptorsByName.Values)
                    {
                        if (pds != null)
                        {
                            foreach (object obj in pds.Keys)
                            {
                                if (obj is IDisposable)
                                    ((IDisposable)obj).Dispose();
                            }
                        }
                    }
                    PropertyDescriptorsByName.Clear();
                }
                PropertyDescriptorsByName = null;

                if (CommonTagProperties != null)
                {
                    foreach (Editors.PropertyObjects.ICommonTagProperty obj in CommonTagProperties.Values)
                    {
                        if (obj is IDisposable)
                            ((IDisposable)obj).Dispose();
                    }
                    CommonTagProperties.Clear();
                }
                CommonTagProperties = null;

                // Each non-null child TProperty is disposed in turn, so disposal runs down through
                // nested tag properties before this list is cleared.
                if (TagProperties != null)
                {
                    foreach (TProperty child in TagProperties)
                    {
                        if (child != null)
                            ((IDisposable)child).Dispose();
                    }
                    TagProperties.Clear();
                }
                TagProperties = null;

                // ExtraValues can hold any object, so only entries that implement IDisposable are
                // disposed.
                if (ExtraValues != null)
                {
                    foreach (object obj in ExtraValues.Values)
                    {
                        if (obj is IDisposable)
                            ((IDisposable)obj).Dispose();
                    }
                    ExtraValues.Clear();
                }
                ExtraValues = null;

                // The tag array is only dropped here, not disposed or cleared.
                m_oTagArray = null;
            }

            // The base cleanup runs whether disposing is true or false, after this class has
            // released its own collections.
            base.Dispose(disposing);
        }
        #endregion
    }
}
