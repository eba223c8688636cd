/*
 * Wraps an IEvent so an editor view can bind to its trigger expression, with change notifications
 * and IDataErrorInfo validation. Validation goes through the static ValidateCodeEvent handler,
 * which receives the expression and the view document's name, or "Triggers" when there is no view
 * or document. The constructor runs a first validation on a separate STA thread, and later edits
 * through the EventExpressionTrigger setter validate synchronously. The latest result is kept in
 * m_sError, which both Error and the indexer report, and the event's HasErrorExpression mirrors
 * whether that result is non-empty.
 */
using ConfigSuite;
using Kernel;
using System;
using System.ComponentModel;
using System.Threading;

namespace EventsEditor.Controls
{
    public partial class EventExpressionWrapper : WrapperAutomationModel, INotifyPropertyChanged, INotifyPropertyChanging, IDataErrorInfo
    {
        private EventsView mView = null;
        private IEvent m_Event = null;
        public IEvent Event
        {
            get { return m_Event; }
        }
        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public EventExpressionWrapper(IEvent evt, EventsView view)
        {
            m_Event = evt;
            mView = view;
            // A null expression is normalised to empty text, so validation and the setter's
            // comparison always see a string.
            if (m_Event.Expression == null)
                m_Event.Expression = "";
            Thread othread = new Thread(threadValidateExpression);
            // Needs to be STA
            othread.SetApartmentState(ApartmentState.STA);
            othread.Start();
        }

        #endregion

        private void threadValidateExpression()
        {
            ValidateExpression();
        }

        public void ValidateExpression()
        {
            // With no stored message, this validates now and stores the result on the event. With
            // a stored message, such as "X", that message becomes the current error
            // (HasErrorExpression true) and is cleared, so the next call validates afresh.
            if (String.IsNullOrEmpty(m_Event.ErrorMessageExpression))
            {
                m_sError = ValidateCodeEvent(EventExpressionTrigger, this.mView == null || this.mView.Document == null ? "Triggers" : this.mView.Document.Name);
                m_Event.ErrorMessageExpression = m_sError;
            }
            else
            {
                m_sError = m_Event.ErrorMessageExpression;
                m_Event.ErrorMessageExpression = "";
            }
            if (!String.IsNullOrEmpty(m_sError))
            {
                m_Event.HasErrorExpression = true;
                return;
            }
            m_Event.HasErrorExpression = false;
        }

        public string EventExpressionTrigger
        {
            get
            {
                if (m_Event.Expression != null)
                    return m_Event.Expression;
                return "";
            }
            set
            {
                // Null counts as empty text, so assigning null over "" returns here. An unchanged
                // value raises no notifications and skips validation.
                if (string.Compare(value ?? "", EventExpressionTrigger) == 0)
                    return;
                SetChanging("ExpressionTrigger");

                // The incoming value is validated before it is stored, so HasErrorExpression
                // reflects the new text. Text that fails validation is still stored.
                m_sError = ValidateCodeEvent(value, this.mView == null || this.mView.Document == null ? "Triggers" : this.mView.Document.Name);

                if (String.IsNullOrEmpty(m_sError))
                    m_Event.HasErrorExpression = false;
                else
                    m_Event.HasErrorExpression = true;

                m_Event.Expression = value;
                // TriggerAction is read back through the getter after the assignment, so a null
                // value is stored there as "".
                m_Event.TriggerAction = EventExpressionTrigger;
                SetChanged("EventActionTxtBlck");
                SetChanged("EventExpressionTrigger");
            }
        }

        #region Notification

        /// <summary>
        ///     Event is raised when a property on an expression has changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        private void SetChanged(string name)
        {
            PropertyChangedEventArgs args = new PropertyChangedEventArgs(name);
            // When nothing is subscribed, no event is raised.
            if (PropertyChanged == null) return;
            PropertyChanged(this, args);
        }

        /// <summary>
        ///     Event is raised when a property is about to change.
        /// </summary>
        public event PropertyChangingEventHandler PropertyChanging;

        private void SetChanging(string name)
        {
            if (PropertyChanging == null)
                return;

            PropertyChanging(this, new PropertyChangingEventArgs(name));
        }

        #endregion

        #region IDataErrorInfo

        [Browsable(false)]
        public string Error
        {
            get { return m_sError; }
        }

        private string m_sError = "";
        public static event ValidateCodeHandler ValidateCodeEvent;


        /// <summary>
        /// Only the "EventExpressionTrigger" column reports the current error, and any other name
        /// gets empty text.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                if (columnName == "EventExpressionTrigger")
                    return m_sError;
                return "";
            }
        }

        #endregion IDataErrorInfo

        public string TextEventExpressionAutomationId
        {
            get
            {
                // Each automation id is prefixed with the item's index, so index 3 gives
                // "3TxtEventExpression".
                int index = this.ItemIndex;

                return index.ToString() + "TxtEventExpression";
            }
        }

        public string ButtonEventExpressionAutomationId
        {
            get
            {
                int index = this.ItemIndex;

                return index.ToString() + "BtnEventExpression";
            }
        }
    }
}
