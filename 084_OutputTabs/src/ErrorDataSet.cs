/*
 * Holds one error entry as five strings and one untyped object, each exposed as a get/set property
 * with no validation or change notification. Dispose resets every field to null.
 */
using System;

namespace OutputTabs
{
    public class ErrorDataSet : IDisposable
    {
        private string _Description;
        private string _File;
        /// <summary>
        /// Line is kept as a string, so any text passes through unparsed.
        /// </summary>
        private string _Line;
        /// <summary>
        /// Any object, or null, can be stored here. The class never inspects or disposes it.
        /// </summary>
        private object _Object;
        private string _TimeStamp;
        private string _FilePath;


        public string Description
        {
            get => _Description;
            set
            {
                _Description = value;
            }
        }
        public string File
        {
            get => _File;
            set
            {
                _File = value;
            }
        }
        public string Line
        {
            get => _Line;
            set
            {
                _Line = value;
            }
        }
        public object Object
        {
            get => _Object;
            set
            {
                _Object = value;
            }
        }
        public string TimeStamp
        {
            get => _TimeStamp;
            set
            {
                _TimeStamp = value;
            }
        }
        public string FilePath
        {
            get => _FilePath;
            set
            {
                _FilePath = value;
            }
        }
        /// <summary>
        /// Only nulls the references, so calling it twice is harmless. Afterwards every property
        /// returns null until it is set again.
        /// </summary>
        public void Dispose()
        {
            _Description = null;
            _File = null;
            _Line = null;
            _Object = null;
            _TimeStamp = null;
            _FilePath = null;
        }
    }
}
