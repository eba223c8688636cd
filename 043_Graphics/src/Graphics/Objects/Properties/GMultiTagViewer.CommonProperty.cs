using Kernel;
using Kernel.Helpers;
using Kernel.Logic;
using Kernel.Utils;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using WPFHelpers.Collections;

namespace Graphics.Objects.Properties
{
    public partial class GMultiTagViewer : INotifyPropertyChanged, INotifyPropertyChanging, ICloneable, IComparable, IGraphicProperty, ICommonProperty, IDragDropProperty, IDisposable, ITooltip
    {
        #region INotifyPropertyChanging Members
        /// <summary>
        /// Occurs when a property value is changing.
        /// </summary>
        public event PropertyChangingEventHandler PropertyChanging
        {
            add
            {
                PropertyChangingEventHandler origHandler = this.propertyChangingHandler;
                PropertyChangingEventHandler currHandler;
                // Lock-free add: combine against a snapshot, then publish only if the field still
                // holds that snapshot. If another thread changed it in between, CompareExchange
                // returns the newer handler and the loop retries, so no concurrent subscription is
                // lost.
                do
                {
                    currHandler = origHandler;
                    PropertyChangingEventHandler newHandler =
                        (PropertyChangingEventHandler)Delegate.Combine(currHandler, value);
                    origHandler =
                        System.Threading.Interlocked.CompareExchange<PropertyChangingEventHandler>(
                        ref this.propertyChangingHandler, newHandler, currHandler);
                } while (origHandler != currHandler);
            }
            remove
            {
                PropertyChangingEventHandler origHandler = this.propertyChangingHandler;
                PropertyChangingEventHandler currHandler;
                // Same compare-and-swap retry as add. Removing a handler that is not subscribed
                // leaves the list unchanged, and the loop ends after one pass.
                do
                {
                    currHandler = origHandler;
                    PropertyChangingEventHandler newHandler =
                        (PropertyChangingEventHandler)Delegate.Remove(currHandler, value);
                    origHandler =
                        System.Threading.Interlocked.CompareExchange<PropertyChangingEventHandler>(
                        ref this.propertyChangingHandler, newHandler, currHandler);
                } while (origHandler != currHandler);
            }
        }
        #endregion

        #region ICommandEntry Members

        /// <summary>
        /// Clone.
        /// </summary>
        /// <returns>A cloned object.</returns>
        public object Clone()
        {
            // The copy has no PropertyChanging subscribers and no screen tag handlers. Those
            // handlers are passed on separately through CloneValidationEvents.
            GMultiTagViewer gMultiTag = new GMultiTagViewer();
            gMultiTag.DataSource = DataSource;
            gMultiTag.StartIndex = StartIndex;
            gMultiTag.Count = Count;
            gMultiTag.UseCount = UseCount;
            gMultiTag.SetColumnsFields(ColumnsFields);
            // The backing field is set directly, so no change notification is raised for the data
            // source type. SetValue never copies this value.
            gMultiTag.m_eDataSourceType = DataSourceType;
            return gMultiTag;
        }

        public void GetLogics(IList<ILogicalUnit> units)
        {
            // Nothing is added when there are no column fields. Each item appends its own logical
            // units to the shared list.
            if (ColumnsFields != null)
            {
                foreach (MultiTagViewerItem item in ColumnsFields)
                {
                    item.GetLogics(units);
                }
            }
        }

        /// <summary>
        /// Compares the current instance with another object of the same type and returns an integer that indicates whether the current instance precedes, follows, or occurs in the same position in the sort order as the other object.
        /// </summary>
        /// <param name="obj">An object to compare with this object.</param>
        /// <returns>
        /// A signed integer that indicates the relative values of this instance and the obj parameter.
        /// Less than zero - This instance precedes the object specified by the CompareTo method in the sort order.
        /// Zero - This instance occurs in the same position in the sort order as the object specified by the CompareTo method.
        /// Greater than zero - This instance follows the object specified by the CompareTo method in the sort order.
        /// </returns>
        public int CompareTo(object obj)
        {
            // This only tests for equality and does not define an order. Any difference, or a null
            // or foreign object, gives 1, and equal settings give 0. Because of that,
            // a.CompareTo(b) and b.CompareTo(a) can both return 1.
            GMultiTagViewer other = obj as GMultiTagViewer;
            if (other == null)
                return 1;

            int n = other.StartIndex;
            if (!n.Equals(StartIndex))
                return 1;

            n = other.Count;
            if (!n.Equals(Count))
                return 1;

            bool b = other.UseCount;
            if (!b.Equals(UseCount))
                return 1;

            // This is an ordinal, case-sensitive comparison, so two null data sources count as
            // equal. The data source type is not compared.
            if (!string.Equals(other.DataSource, DataSource))
                return 1;
            
            if(!other.IsColumnsFieldsEqual(ColumnsFields))
                return 1;

            return 0;
        }

        /// <summary>
        /// Sets the new value.
        /// </summary>
        /// <param name="newValue">New value.</param>
        /// <param name="propertyName">Property name.</param>
        public void SetValue(object newValue, string propertyName)
        {
            // Non-GMultiTagViewer values are ignored silently.
            GMultiTagViewer other = newValue as GMultiTagViewer;
            if (other == null)
                return;
            // A null or empty name copies every value except the data source type. A name that
            // matches no property copies nothing.
            if (string.IsNullOrEmpty(propertyName))
            {
                DataSource = other.DataSource;
                StartIndex = other.StartIndex;
                Count = other.Count;
                UseCount = other.UseCount;
                SetColumnsFields(other.ColumnsFields);
            }
            else
            {
                if (propertyName == "DataSource")
                {
                    DataSource = other.DataSource;
                    return;
                }
                if (propertyName == "ColumnsFields")
                {
                    SetColumnsFields(other.ColumnsFields);
                    return;
                }
                if (propertyName == "StartIndex")
                {
                    StartIndex = other.StartIndex;
                    return;
                }
                if (propertyName == "Count")
                {
                    Count = other.Count;
                    return;
                }
                if (propertyName == "UseCount")
                {
                    UseCount = other.UseCount;
                    return;
                }
            }
        }
        #endregion


        #region ICommonProperty Members
        [Browsable(false)]
        public bool IsCommonPropertyEqual
        {
            get
            {
                return m_bIsCommonPropertyEqual;
            }
            set
            {
                // Assigning the current value is skipped, so SetChanged fires only on a real
                // change.
                if (m_bIsCommonPropertyEqual == value)
                    return;
                m_bIsCommonPropertyEqual = value;
                SetChanged("IsCommonPropertyEqual");
            }
        }
        #endregion

        #region ICommonPropertyValidation Members
        /// <summary>
        /// Each registered screen tag handler is registered on the target one at a time, so both
        /// instances resolve tags through the same callbacks. A target of another type, or a source
        /// with no handlers, is left untouched.
        /// </summary>
        public virtual void CloneValidationEvents(object oTargetObject)
        {
            GMultiTagViewer gTag = oTargetObject as GMultiTagViewer;
            if (gTag == null)
                return;
            if (screenTagHandler != null)
            {
                Delegate[] delegates = screenTagHandler.GetInvocationList();
                for (int i = 0; i < delegates.Length; i++)
                {
                    gTag.RegisterOnGetScreenTag((GetScreenTagsHandler)delegates[i]);
                }
            }
        }
        #endregion

        [Browsable(false)]
        public bool HasError
        {
            get
            {
                return m_bHasError;
            }
        }
    }
}
