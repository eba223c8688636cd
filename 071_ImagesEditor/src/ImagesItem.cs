/*
 * Binds one image to the UI: it holds the file path, the loaded ImageSource, the pixel dimensions,
 * a title and a size string, and derives caption texts from them. Every setter raises at least one
 * PropertyChanged notification through SetChanged, and setters that feed a derived text also raise
 * that text's name. Subscribing and unsubscribing use a compare-and-swap loop, so concurrent add
 * and remove calls do not lose each other's handlers.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Windows.Media;
using System.ComponentModel;
using Kernel.Helpers;

namespace ImagesEditor
{
    public class ImagesItem : INotifyPropertyChanged
    {
        #region Private data members
        private string path;
        private ImageSource source;
        private string size;
        private string title;
        private int height;
        private int width;
        //----------------------------------------------------------------------------------------------
        PropertyChangedEventHandler m_PropertyChanged;
        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                PropertyChangedEventHandler m_PropertyChangedHandler, a, b;

                m_PropertyChangedHandler = m_PropertyChanged;

                // Lock-free add: combine the new handler with a snapshot of the list, and store
                // the result only if the field still holds that snapshot. If another thread
                // changed the field in between, CompareExchange returns the newer list and the
                // loop retries with it.
                do
                {
                    a = m_PropertyChangedHandler;
                    b = (PropertyChangedEventHandler)Delegate.Combine(a, value);

                    m_PropertyChangedHandler = System.Threading.Interlocked.CompareExchange<PropertyChangedEventHandler>(ref m_PropertyChanged, b, a);
                }
                while(m_PropertyChangedHandler != a);
            }
            remove
            {
                PropertyChangedEventHandler m_PropertyChangedHandler, a, b;

                m_PropertyChangedHandler = m_PropertyChanged;

                // Same retry loop as add, using Delegate.Remove; removing a handler that is not
                // subscribed leaves the list unchanged.
                do
                {
                    a = m_PropertyChangedHandler;
                    b = (PropertyChangedEventHandler)Delegate.Remove(a, value);

                    m_PropertyChangedHandler = System.Threading.Interlocked.CompareExchange<PropertyChangedEventHandler>(ref m_PropertyChanged, b, a);
                }
                while(m_PropertyChangedHandler != a);
            }
        }
        protected void SetChanged(String p)
        {
            // With no subscribers, no event is raised.
            if(m_PropertyChanged != null)
                m_PropertyChanged(this, new PropertyChangedEventArgs(p));
        }
        #endregion
        //----------------------------------------------------------------------------------------------
        public ImagesItem() {
            // Empty strings make Title read as empty rather than null until it is set.
            title="";
            size="";
        }
        //----------------------------------------------------------------------------------------------
        public string Path
        {
            get{return path;}
            set{ path=value;SetChanged("Path");}
        }
        //----------------------------------------------------------------------------------------------
        public ImageSource SourceImage
        {
            get { return source; }
            set { source = value; SetChanged("SourceImage"); }
        }
        //----------------------------------------------------------------------------------------------
        public string Text
        {
            // The caption is built as height, then width, then the size line, for example "480 x
            // 640\n20480B". Height and Width also raise "Text" and "Details", so a caption
            // bound to either refreshes when the dimensions change.
            get { return Height.ToString()+" x "+Width.ToString()+"\n"+Length; }
        }
        //----------------------------------------------------------------------------------------------
        public string Length
        {
            get {
                // Stores the raw size text and appends the unit when read: setting "20480" reads
                // back as "20480B".
                return size+"B";
            }
            set {
                size=value;
                // Only "Text" is signalled, not "Length" or "Details", although both include this
                // value.
                SetChanged("Text");
            }
        }
        public string Title
        {
            get { return title; }
            // The setter signals "Text", but Text does not include the title; Details does, and
            // this setter does not signal it.
            set {
                title=value;
                SetChanged("Text");
            }
        }
        public string Details
        {
            // Puts the title on its own line above Text, giving "cat", then "480 x 640", then
            // "20480B" on three lines.
            get { return title+"\n"+Text; }
        }
        //----------------------------------------------------------------------------------------------
        public int Height
        {
            get { return height; }
            set { height = value; SetChanged("Height"); SetChanged("Text"); SetChanged("Details"); }
        }
        public int Width
        {
            get { return width; }
            set { width = value; SetChanged("Width"); SetChanged("Text"); SetChanged("Details"); }
        }
    }
    //--------------------------------------------------------------------------------------------------
}
