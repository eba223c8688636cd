/*
 * Holds one find result as plain settable properties, and Dispose clears its string and object
 * references; there is no other logic or shared state.
 */
using Kernel;
using Kernel.Messages;
using System;

namespace OutputTabs
{
    public class FindDataSet : IDisposable
    {
        private string _message;

        private MessageType _type;

        private string _info;

        private string _id;

        private object _reference;

        private bool _isUDT;

        public string Message
        {
            get { return _message; }
            set
            {
                _message = value;
            }
        }
        /// <summary>
        /// Browsable(false) hides Type from property grids and designers that honour the attribute,
        /// and Reference and IsUDT below are hidden the same way.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public MessageType Type
        {
            get { return _type; }
            set
            {
                _type = value;
            }
        }

        public string Info
        {
            get { return _info; }
            set
            {
                _info = value;
            }
        }

        /// <summary>
        /// File reads and writes the _id field, so it has no separate backing field of its own.
        /// </summary>
        public string File
        {
            get { return _id; }
            set
            {
                _id = value;
            }
        }

        [System.ComponentModel.Browsable(false)]
        public object Reference
        {
            get { return _reference; }
            set
            {
                _reference = value;
            }
        }

        [System.ComponentModel.Browsable(false)]
        public bool IsUDT
        {
            get { return _isUDT; }
            set
            {
                _isUDT = value;
            }
        }

        /// <summary>
        /// Only reference-typed fields are nulled, while Type and IsUDT keep their values;
        /// afterwards Message, Info, File and Reference return null.
        /// </summary>
        public void Dispose()
        {
            _message = null;
            _info = null;
            _id = null;
            _reference = null;
        }

        public FindDataSet()
        {
        }
    }
}
