/*
 * Produces a short display title for a document and tells listeners when it changes. The
 * constructor subscribes to the document's PropertyChanged, and DocPropertyChanged turns path,
 * dirty-state or all-property changes into a single Title notification. Title builds its text on
 * each read from the document's FullName and IsDirty. Dispose drops the document reference, after
 * which Title reads as empty.
 */
using System;
using System.ComponentModel;

namespace Editors
{
    public class DocumentTitle : INotifyPropertyChanged, IDisposable
    {
        private IDocument _doc;

        /// <summary>
        /// doc must not be null, because the subscription dereferences it before the field is set.
        /// </summary>
        public DocumentTitle(IDocument doc)
        {
            doc.PropertyChanged += new PropertyChangedEventHandler(DocPropertyChanged);
            _doc = doc;
        }

        private void DocPropertyChanged(Object sender, PropertyChangedEventArgs e)
        {
            // A null or empty PropertyName means all properties changed, Title among them.
            if (string.IsNullOrEmpty(e.PropertyName) || e.PropertyName.Equals("Path"))
            {
                if (_propertyChanged != null)
                {
                    _propertyChanged(this, new PropertyChangedEventArgs("Title"));
                }
                return;
            }
            // Property names other than these raise nothing.
            if (e.PropertyName.Equals("IsDirty"))
            {
                if (_propertyChanged != null)
                {
                    _propertyChanged(this, new PropertyChangedEventArgs("Title"));
                }
                return;
            }
        }

        public string Title
        {
            get
            { 
                string str;
                int index;

                if(_doc == null)
                {
                    return String.Empty;
                }

                // Keeps only the text after the last separator, trying '/' before '\\'; for
                // example C:\docs\report.txt becomes report.txt. A separator at index 0 is not
                // stripped, since the test is greater than zero.
                str = _doc.FullName;
                if (str.LastIndexOf("/") > 0)
                {
                    index = str.LastIndexOf("/");
                    str = str.Substring(index + 1, str.Length - index - 1);
                } else if (str.LastIndexOf("\\") > 0)
                {
                    index = str.LastIndexOf("\\");
                    str = str.Substring(index + 1, str.Length - index - 1);
                }
                // Names over 30 characters are cut to their first 27 plus three dots, so the
                // result is exactly 30 characters long.
                if( str.Length > 30 )
                {
                    str = str.Substring(0, 27) + "...";
                }
                // An asterisk marks unsaved changes, e.g. report.txt*; it is appended after
                // truncation, so a dirty title can reach 31 characters.
                if( _doc.IsDirty )
                {
                    return str + "*";
                }
                else
                {
                    return str;
                }
            }
        }

        /// <summary>
        /// Backing delegate for PropertyChanged; each add or remove replaces it as a whole rather
        /// than mutating it.
        /// </summary>
        private PropertyChangedEventHandler _propertyChanged;

        public event PropertyChangedEventHandler PropertyChanged
        {
            // Lock-free subscribe: builds the combined delegate from the value last read and swaps
            // it in only if no other thread replaced the field meanwhile, otherwise retrying with
            // the fresh value.
            add
            {
                PropertyChangedEventHandler original = _propertyChanged;
                PropertyChangedEventHandler priorHandler;
                PropertyChangedEventHandler newHandler;

                do
                {
                    priorHandler = original;
                    newHandler = System.Delegate.Combine(priorHandler, value) as PropertyChangedEventHandler;
                    original = System.Threading.Interlocked.CompareExchange<PropertyChangedEventHandler>(ref _propertyChanged, newHandler, priorHandler);
                    
                } while (original != priorHandler);
            }
            // Same compare-and-swap retry as add, removing the handler instead.
            remove
            {
                PropertyChangedEventHandler original = _propertyChanged;
                PropertyChangedEventHandler priorHandler;
                PropertyChangedEventHandler newHandler;

                do
                {
                    priorHandler = original; 
                    newHandler = System.Delegate.Remove(priorHandler, value) as PropertyChangedEventHandler;
                    original = System.Threading.Interlocked.CompareExchange<PropertyChangedEventHandler>(ref _propertyChanged, newHandler, priorHandler);

                } while (original != priorHandler);
            }
        }

        private bool disposed = false;

        public virtual void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Calls after the first do nothing. Clearing _doc makes Title return an empty string.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if(disposing)
                {
                    _doc = null;
                }
                disposed = true;
            }
        }
    }
}
