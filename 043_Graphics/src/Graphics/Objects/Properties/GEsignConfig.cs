/*
 * Holds an e-signature setting made of an on/off flag and a message template, with the message's
 * "{value}" placeholder filled from ValueParam when read through GetMessage. The HasEsign and
 * Message setters report edits through the base container's SetChanging and SetChanged calls.
 * Clone, CompareTo and SetValue copy or compare just those two properties. Dispose clears the
 * message, after which GetMessage yields an empty string.
 */
using Editors;
using Kernel;
using Kernel.Messages;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;

namespace Graphics.Objects.Properties
{
    public class GEsignConfig : AbstractPropertyContainer, ICloneable, IComparable, IGraphicProperty, Kernel.Helpers.ICommonProperty
    {  
        [DataMember(Name = "HasEsign")]
        bool _hasEsign = true;
        public bool HasEsign
        {
            get { return _hasEsign; }
            set
            {
                // Returning early on an equal value keeps unchanged assignments from raising any
                // change notification.
                if (_hasEsign == value)
                    return;

                // While InUndoRedo is set, SetChanging is skipped, but SetChanged below still runs
                // so listeners see the restored value.
                if (!InUndoRedo)
                {
                    SetChanging("HasEsign");                    
                }

                _hasEsign = value;

                SetChanged("HasEsign");
            }
        }

        [DataMember(Name = "Message")]
        string _message = "";
        public string Message
        {
            get { return _message; }
            set
            {
                if (_message == value)
                    return;

                if (!InUndoRedo)
                {
                    SetChanging("Message");
                }

                _message = value;

                SetChanged("Message");
            }
        }

        /// <summary>
        /// _value has no DataMember attribute and its setter raises no notification, so it is not
        /// serialized and edits to it are not reported; GetMessage is its only reader.
        /// </summary>
        string _value = "";
        public string ValueParam
        {
            get { return _value; }
            set
            {
                _value = value;
            }
        }

        /// <summary>
        /// เอาค่าของ message ที่มีการแทน Parameter ด้วย
        /// </summary>
        /// <returns>ค่า Message</returns>
        public string GetMessage()
        {
            // Every occurrence of "{value}" is replaced, e.g. Message "Signed by {value}" with
            // ValueParam "QA" gives "Signed by QA"; a null message, as after Dispose, yields "".
            if (_message != null)
            {
                if(_message.Contains("{value}"))
                {
                    return _message.Replace("{value}",_value);
                }
                else
                {
                    return _message;
                }
            }
            else
            {
                return "";
            }
        }

        #region ICloneable Members
        public virtual object Clone()
        {
            // CreateInstance(GetType()) builds the caller's runtime type, so subclasses clone as
            // themselves but need a public parameterless constructor; the setters raise change
            // notifications on the new instance.
            var GEsignConfig = (GEsignConfig)Activator.CreateInstance(GetType());
            GEsignConfig.HasEsign = HasEsign;
            GEsignConfig.Message = Message;

            return GEsignConfig;
        }
        #endregion

        public virtual object Clone(object obj)
        {
            // Any argument that is not a GEsignConfig, including null, yields null rather than an
            // exception.
            if (!(obj is GEsignConfig))
                return null;

            GEsignConfig pICloneObj = (GEsignConfig)Activator.CreateInstance(GetType());
            pICloneObj.HasEsign = (obj as GEsignConfig).HasEsign;
            pICloneObj.Message = (obj as GEsignConfig).Message;

            return pICloneObj;

        }

        /// <summary>
        /// Acts as an equality test rather than an ordering: the result is 0 only when both
        /// properties match and 1 otherwise, including for null, and is never negative.
        /// </summary>
        public int CompareTo(object obj)
        {
            var GEsignConfig = obj as GEsignConfig;
            if (GEsignConfig == null)
                return 1;

            if (!GEsignConfig.HasEsign.Equals(HasEsign))
                return 1;

            if (!string.Equals(GEsignConfig.Message, Message))
                return 1;

            return 0;
        }

        public void SetValue(object newValue, string propertyName)
        {
            GEsignConfig GEsignConfig = newValue as GEsignConfig;

            if (GEsignConfig == null)
                return;

            // Names other than "Message" and "HasEsign" are ignored; the explicit SetChanged after
            // each setter means a notification is raised even when the value did not change.
            if (propertyName == "Message")
            {
                Message = GEsignConfig.Message;
                SetChanged("Message");
            }
            else if (propertyName == "HasEsign")
            {
                HasEsign = GEsignConfig.HasEsign;
                SetChanged("HasEsign");
            }
        }

        protected bool m_bIsCommonPropertyEqual = true;
        [Browsable(false)]
        public virtual bool IsCommonPropertyEqual
        {
            get { return m_bIsCommonPropertyEqual; }
            set
            {
                // Notifies only on an actual change of the flag.
                if (m_bIsCommonPropertyEqual != value)
                {
                    m_bIsCommonPropertyEqual = value;
                    SetChanged("IsCommonPropertyEqual");
                }
            }
        }

        public virtual void CloneValidationEvents(object oTargetObject)
        { }

        [OnSerializing]
        void OnSerializing(StreamingContext context) { }

        [DataMember(Name = "HasError")]
        protected bool m_bHasError;
        /// <summary>
        /// Get Property has error or not
        /// </summary>
        [Browsable(false)]
        public bool HasError
        {
            get { return m_bHasError; }
        }

        /// <summary>
        /// Validate Property
        /// </summary>
        /// <param name="text">Text to validate. If parameter is empty, uses property value</param>
        /// <param name="errors">List of errors MessageData </param>
        /// <param name="propertyName">Name of property</param>
        /// <returns>Validation result</returns>
        public virtual bool Validate(string text, ref List<MessageData> errors, string propertyName = "", string objectName = "", string fileName = "", string filePath = "")
        {
            // Returns true without reading its arguments and leaves errors untouched.
            return true;
        }

        bool _isDisposed = false;
        protected override void Dispose(bool disposing)
        {
            // The flag makes repeated Dispose calls no-ops, so base.Dispose runs only once.
            if (_isDisposed)
                return;

            if (disposing)
            {
                _message = null;
            }

            base.Dispose(disposing);
            _isDisposed = true;
        }
    }
}
