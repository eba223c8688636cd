/*
 * Holds a From/To pair of strings that can be serialized by data contract and that raises a
 * property-change event whenever either value is set. The setters write the backing field and then
 * notify subscribers. The event accessors update the shared handler list with an atomic
 * compare-and-swap loop.
 */
namespace TunnelingEditor
{
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Runtime.Serialization;

    /// <summary>
    /// Only the two fields marked DataMember are serialized, under the names From and To; the
    /// handler field is not.
    /// </summary>
    [DataContract(Namespace = "TunnelingEditor", Name = "Item")]
    public class Item : INotifyPropertyChanged
    {
        /// <summary>
        /// 序列化成员变量
        /// </summary>
        [DataMember(Name = "From")]
        private string from;

        /// <summary>
        /// 序列化成员变量
        /// </summary>
        [DataMember(Name = "To")]
        private string to;
        private System.ComponentModel.PropertyChangedEventHandler propertyChanged;

        public string From
        {
            get { return from; }
            set
            {
                from = value;
                // Subscribers are notified on every assignment, even when the new value equals the
                // old one.
                NotifyPropertyChanged("From");
            }
        }

        public string To
        {
            get { return to; }
            set
            {
                to = value;
                NotifyPropertyChanged("To");
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                System.ComponentModel.PropertyChangedEventHandler e;
                e = propertyChanged;
                System.ComponentModel.PropertyChangedEventHandler o, w;
                // Combines the handler into a snapshot and publishes it only if the field still
                // holds that snapshot; otherwise it retries with the newer list, so concurrent
                // subscriptions are not lost.
                do
                {
                    o = e;
                    w = (System.ComponentModel.PropertyChangedEventHandler)System.Delegate.Combine(o, value);
                    e = System.Threading.Interlocked.CompareExchange(ref propertyChanged, w, o);
                }
                while ((object)e != (object)o);
            }
            remove
            {
                System.ComponentModel.PropertyChangedEventHandler e;
                e = propertyChanged;
                System.ComponentModel.PropertyChangedEventHandler o, w;
                // Same retry loop as add; removing the last handler leaves the field null.
                do
                {
                    o = e;
                    w = (System.ComponentModel.PropertyChangedEventHandler)System.Delegate.Remove(o, value);
                    e = System.Threading.Interlocked.CompareExchange(ref propertyChanged, w, o);
                }
                while ((object)e != (object)o);
            }
        }

        private void NotifyPropertyChanged(string e)
        {
            // With no subscribers the field is null and no event is raised.
            if (propertyChanged != null)
            {
                propertyChanged.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(e));
            }
        }

        /// <summary>
        /// Both strings start empty rather than null.
        /// </summary>
        public Item()
        {
            from = "";
            to = "";
        }
    }
}
