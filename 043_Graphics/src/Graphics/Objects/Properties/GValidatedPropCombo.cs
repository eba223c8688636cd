using ConfigSuite;
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using Kernel.Helpers;
using Kernel.Messages;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Graphics.Objects.Properties
{
    /// <summary>
    /// Property Combo with functions for validation
    /// </summary>
    public class GValidatedPropCombo : GPropCombo, IDataErrorInfo
    {
        /// <summary>
        /// index-optionvalue handler
        /// What to do if value could be accepted
        /// </summary>
        private event AcceptOptionValueHandler m_oOnAcceptOptionValue;
        /// <summary>
        /// stores result of m_oOnAcceptOptionValue
        /// </summary>
        private bool m_bAcceptValue;
        /// <summary>
        /// error message / null
        /// </summary>
        private string _sError;
        public bool OnAcceptOptionValue(string option)
        {
            // An option string is accepted when no handler is registered.
            if (m_oOnAcceptOptionValue != null)
                return m_oOnAcceptOptionValue(option);
            return true;
        }
        /// <summary>
        /// handler for Event
        /// </summary>
        /// <param name="handler"></param>
        public void RegisterOnAcceptOptionValue(AcceptOptionValueHandler handler)
        {
            // This removes any handler on the same method first, so registering it twice leaves
            // only one entry in the invocation list.
            if (m_oOnAcceptOptionValue != null)
                UnregisterOnAcceptValue(handler);
            m_oOnAcceptOptionValue += handler;
        }
        /// <summary>
        /// Removes a handler
        /// </summary>
        /// <param name="handler"></param>
        public void UnregisterOnAcceptValue(AcceptOptionValueHandler handler)
        {
            if (m_oOnAcceptOptionValue == null)
                return;
            Delegate[] invocationList = m_oOnAcceptOptionValue.GetInvocationList();
            for (int i = 0; i < invocationList.Length; i++)
            {
                // Matching is by method only, so the matched entry is removed even when it is
                // bound to a different target.
                if (invocationList[i].Method == handler.Method)
                {
                    m_oOnAcceptOptionValue -= (AcceptOptionValueHandler)invocationList[i];
                }
            }
        }
        public override int SelectedIndex
        {
            get
            {
                return base.SelectedIndex;
            }
            set
            {
                // A refused index leaves the base selection unchanged. The error is stored for
                // Error and the indexer, and it is logged instead of being thrown.
                if (!OnAcceptOptionValueEvent(value))
                {
                    _sError = string.Format(StringTable.GGroupScreen_InitialScreenCrossReference, m_lsOptions[value]);

                    Logger.Log(LogLevel.MessageSeverity.Error, _sError);
                    return;
                }
                // An empty string, not null, marks the last selection as accepted.
                _sError = "";
                base.SelectedIndex = value;
            }
        }
        /// <summary>
        /// change selected index without testing it
        /// </summary>
        /// <param name="newIndex"></param>
        public void UpdateIndex(int newIndex)
        {
            // This writes the backing field directly, so it skips the handlers, the error text and
            // the base setter.
            this.m_nSelectedIndex = newIndex;
        }
        /// <summary>
        /// if true then the option can be accepted
        /// submit the selectedIndex to the option handler (to obtain the given value)
        /// </summary>
        /// <param name="option">
        /// selectedIndex of the dropdown {0 ... n-1}
        /// </param>
        /// <remarks>
        /// the property AcceptValue stores the result
        /// </remarks>
        public bool OnAcceptOptionValueEvent(int option)
        {
            // With no options every index counts as accepted, and the stored AcceptValue keeps its
            // earlier result.
            if (Options == null)
                return true;
            if (Options.Count == 0)
                return true;
            // With no handler registered, every option is accepted.
            if (m_oOnAcceptOptionValue == null)
                m_bAcceptValue = true;
            else
                m_bAcceptValue = m_oOnAcceptOptionValue(Options[option]);
            return m_bAcceptValue;
        }

        public bool AcceptValue
        {
            get
            {
                return this.m_bAcceptValue;
            }
        }
        /// <summary>
        /// refresh assigned object
        /// </summary>
        public void Refresh()
        {
            // This marks the value as accepted without running the handlers.
            m_bAcceptValue = true;
        }

        #region IDataErrorInfo implementation

        public string Error
        {
            get { return _sError; }
        }

        public string this[string columnName]
        {
            get
            {
                string errorMessage = null;

                if (columnName == "SelectedIndex")
                {
                    // The error is reported only while a handler is registered. It uses the stored
                    // result of the last check instead of running the handlers again.
                    if (m_oOnAcceptOptionValue != null)
                    {
                        try
                        {
                            if (m_bAcceptValue)
                            {
                                return "";
                            }
                            else
                            {
                                errorMessage = _sError;

                            }
                        }
                        catch (Exception ex)
                        {
                            errorMessage = ex.Message;
                        }

                    }
                }

                // It never returns null, because bindings treat an empty string as no error.
                return errorMessage == null ? "" : errorMessage;
            }
        }
#endregion

        #region CloneAbleObject

        public override void CloneValidationEvents(object oTargetObject)
        {
            base.CloneValidationEvents(oTargetObject);

            GValidatedPropCombo GValidatedPropCombo = oTargetObject as GValidatedPropCombo;
            if (GValidatedPropCombo != null)
            {
                if (m_oOnAcceptOptionValue != null)
                {
                    // Each handler goes through RegisterOnAcceptOptionValue, so handlers in the
                    // target that share a method with a copied one are replaced, not duplicated.
                    foreach (var event_ in m_oOnAcceptOptionValue.GetInvocationList())
                    {
                        if (event_ is AcceptOptionValueHandler)
                            GValidatedPropCombo.RegisterOnAcceptOptionValue((AcceptOptionValueHandler)event_);
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// tests validation criteria
        /// sets HasError
        /// </summary>
        /// <param name="text"></param>
        /// <param name="errors"></param>
        /// <returns></returns>
        public override bool Validate(string text, ref List<MessageData> errors, string propertyName = "", string objectName = "", string fileName = "", string filePath = "")
        {
            // This checks the current selection again through the handlers.
            if (!OnAcceptOptionValue(Options[SelectedIndex]))
                _sError = string.Format(StringTable.GGroupScreen_InitialScreenCrossReference, m_lsOptions[SelectedIndex]);
            else
                _sError = "";

            if (string.IsNullOrEmpty(_sError))
                m_bHasError = false;
            else
            {
                // The error text is wrapped with the object and property names and goes to the
                // shared error list together with the file name.
                errors.Add(new MessageData(string.Format(StringTable.GeneralValidation_Error, _sError, objectName, propertyName), fileName));
                m_bHasError = true;
            }

            // It returns true only when no error text is stored.
            return !m_bHasError;
        }

    }
}
