/*
 * Holds the parent name, parent version and enabled flag of a template child as a data contract,
 * and reports each data change through SetChanging and SetChanged. SetChanging is skipped while
 * InUndoRedo is set. SetValue copies values from another GTemplateParent during undo and redo and
 * then reports them again. Clone builds a fresh object of the same runtime type with the three
 * values. Before serializing, Validate runs again if the last edit left an error. Parent and
 * IsCommonPropertyEqual are not data members.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using Editors;
using Kernel;
using Kernel.Helpers;
using Kernel.Messages;
using Graphics.Objects;

namespace Graphics.Objects.Properties
{
    #region Template child inherit from this class

    /// <summary>
    /// Template properties derived from this class
    /// </summary>
    [DataContract(Name = "GTemplateParent", Namespace = "Graphics.Objects.Properties")]
    public class GTemplateParent : AbstractPropertyContainer, ICloneable, IComparable, IGraphicProperty, ICommonProperty
    {
        #region Fields
        /// <summary>
        /// Parent Name
        /// </summary>
        [DataMember(Name = "ParentName")]
        protected string m_sParentName = "";

        /// <summary>
        /// Parent version
        /// </summary>
        [DataMember(Name = "ParentVersion")]
        int m_iParentVersion;

        /// <summary>
        /// Is Enabled
        /// </summary>
        [DataMember(Name = "IsEnabled")]
        bool m_bIsEnabled = true;


        /// <summary>
        /// Binded objecte
        /// </summary>
        IGraphicObject m_oParent;

        /// <summary>
        /// Common property equal
        /// </summary>
        protected bool m_bIsCommonPropertyEqual = true;

        /// <summary>
        /// Error occured on the last edit
        /// </summary>
        [DataMember(Name = "HasError")]
        protected bool m_bHasError;

        /// <summary>
        /// To detect redundant calls
        /// </summary>
        private bool disposedValue;

        #endregion

        #region Accessors

        /// <summary>
        /// Gets or sets the ParentName property value.
        /// This is a sub class
        /// </summary>
        [HideProperty]
        public virtual string ParentName
        {
            get
            {
                return m_sParentName;
            }
            set
            {
                // Plain string equality is used, so assigning the same text raises no
                // notifications; null differs from the empty default and is stored as given.
                if (m_sParentName != value)
                {
                    // While InUndoRedo is set only SetChanged is reported; ParentVersion and
                    // IsEnabled follow the same pattern.
                    if (!InUndoRedo) SetChanging("ParentName");
                    m_sParentName = value;
                    SetChanged("ParentName");
                }
            }
        }

        /// <summary>
        /// Gets or sets the ParentVersion property value.
        /// This is a sub class
        /// </summary>
        [HideProperty]
        public virtual int ParentVersion
        {
            get
            {
                return m_iParentVersion;
            }
            set
            {
                if (m_iParentVersion == value) return;

                if (!InUndoRedo) SetChanging("ParentVersion");
                m_iParentVersion = value;
                SetChanged("ParentVersion");
            }
        }

        /// <summary>
        /// Check if a sub class is enabled
        /// </summary>
        [HideProperty]
        public bool IsEnabled
        {
            get => m_bIsEnabled;
            set
            {
                if (m_bIsEnabled == value) return;
                if (!InUndoRedo) SetChanging("IsEnabled");
                m_bIsEnabled = value;

                SetChanged("IsEnabled");
            }
        }

        /// <summary>
        /// Parent is not a data member and raises no change notification, so it comes back null
        /// after deserialization and is never copied by Clone.
        /// </summary>
        public IGraphicObject Parent
        {
            get => m_oParent;
            set
            {
                m_oParent = value;
            }
        }

        /// <summary>
        /// Clone 
        /// </summary>
        /// <returns></returns>
        public virtual object Clone()
        {
            object retVal;
            // Using the runtime type lets a subclass clone stay a subclass; CreateInstance throws
            // if that type lacks a public parameterless constructor.
            Type oType = this.GetType();

            retVal = Activator.CreateInstance(oType);
            ((GTemplateParent)retVal).ParentName = this.ParentName;
            ((GTemplateParent)retVal).ParentVersion = this.ParentVersion;
            ((GTemplateParent)retVal).IsEnabled = this.IsEnabled;

            // Only the three data values are copied; the other fields keep the new object's
            // defaults, and the setters raise change notifications on the clone itself.
            return retVal;
        }

        /// <summary>
        /// Compare
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public int CompareTo(object obj)
        {
            GTemplateParent oGenericPropertyColumnChart;

            oGenericPropertyColumnChart = obj as GTemplateParent;
            // Anything that is not a GTemplateParent, including null, counts as different.
            if (oGenericPropertyColumnChart == null) return 1;

            // IsEnabled is not compared, and any mismatch gives 1, so the result only tells equal
            // from not equal: "A" version 2 against "A" version 3 returns 1 in both directions.
            if (oGenericPropertyColumnChart.ParentName != this.ParentName) return 1;
            if (oGenericPropertyColumnChart.ParentVersion != this.ParentVersion) return 1;

            return 0;
        }

        /// <summary>
        /// Set value on undo and redo
        /// </summary>
        /// <param name="newValue"></param>
        /// <param name="propertyName"></param>
        public void SetValue(object newValue, string propertyName)
        {
            GTemplateParent oGTemplateParent = newValue as GTemplateParent;
            
            // A value of any other type is ignored without notice.
            if (oGTemplateParent == null) return;

            if (propertyName == "ParentName")
            {
                ParentName = oGTemplateParent.ParentName;
                // The setter reports only when the value differs, so this call makes sure the
                // property is reported even if the restored value is already current; when it did
                // differ, listeners hear SetChanged twice.
                SetChanged("ParentName");
            }
            else if (propertyName == "ParentVersion")
            {
                ParentVersion = oGTemplateParent.ParentVersion;
                SetChanged("ParentVersion");
            }
            else if (propertyName == "IsEnabled")
            {
                IsEnabled = oGTemplateParent.IsEnabled;
                SetChanged("IsEnabled");
            }
            else
            {
                // Any other name, including an empty one, restores all three values and reports
                // each of them.
                ParentName = oGTemplateParent.ParentName;
                ParentVersion = oGTemplateParent.ParentVersion;
                IsEnabled = oGTemplateParent.IsEnabled;
                SetChanged("ParentName");
                SetChanged("ParentVersion");
                SetChanged("IsEnabled");
            }
        }

        /// <summary>
        /// Gets or sets the common property
        /// Ensure that common property arecorrectly identified
        /// </summary>
        [Browsable(false)]
        public virtual bool IsCommonPropertyEqual
        {
            get
            {
                return m_bIsCommonPropertyEqual;
            }
            set
            {
                // Unlike the data properties, this flag skips SetChanging, so it is not announced
                // before it changes.
                if (m_bIsCommonPropertyEqual == value) return;

                m_bIsCommonPropertyEqual = value;
                SetChanged("IsCommonPropertyEqual");
            }
        }

        /// <summary>
        /// Clone trigger events
        /// </summary>
        /// <param name="oTargetObject">target</param>
        public virtual void CloneValidationEvents(object oTargetObject)
        {
        }


        #endregion

        #region Serialization

        /// <summary>
        /// On serializing
        /// </summary>
        /// <param name="context"></param>
        [OnSerializing]
        void OnSerializing(StreamingContext context)
        {
            // The messages collected here are discarded, so this call has an effect only through
            // an override of Validate; the base version does nothing.
            if (m_bHasError == false) return;

            List<MessageData> vErrors = new List<MessageData>();

            Validate("", ref vErrors);
            vErrors.Clear();
        }

        /// <summary>
        /// HasError accesssor
        /// </summary>
        [Browsable(false)]
        public bool HasError
        {
            get
            {
                return m_bHasError;
            }
        }

        /// <summary>
        /// Validate
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        public virtual bool Validate(string text, ref List<MessageData> errors, string propertyName = "", string objectName = "", string fileName = "", string filePath = "")
        {
            // The base accepts every value and adds no messages; overrides supply the real checks.
            return true;
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            // disposedValue makes repeated calls do nothing, so base.Dispose runs once.
            if (!disposedValue)
            {
                if (disposing)
                {
                    // The name is cleared only on an explicit dispose, not when disposing is
                    // false.
                    m_sParentName = null;
                }

                base.Dispose(disposing);

                disposedValue = true;
            }
        }
    }

    #endregion
}
