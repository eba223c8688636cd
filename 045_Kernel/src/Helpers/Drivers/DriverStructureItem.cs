/*
 * Holds one member of a driver data structure (name, type, PLC type, array size, per-element
 * length and offset) and raises PropertyChanged only when a setter actually changes a value.
 * Setting PlcType looks the type up in DriverHelper.PlcTypes and, on a hit, also sets Length, so
 * one assignment can raise two notifications. The event uses a compare-and-swap accessor, and
 * RegisterOnPropertyChanged removes a matching handler before adding it so the handler ends up
 * subscribed once. Dispose clears the string fields but leaves numbers and subscribers in place.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

namespace Kernel.Helpers.Drivers
{
    public class DriverStructureItem : INotifyPropertyChanged
    {
        #region Data
        private string m_member;
        private string m_type;
        private string m_plcType;
        private int m_arraySize;
        private int m_length;
        private int m_offset;

        private PropertyChangedEventHandler m_propertyChanged;
        private bool m_isDisposed;
        #endregion

        public string Member
        {
            get { return m_member; }
            set
            {
                if (m_member != value)
                {
                    m_member = value;
                    SetChanged("Member");
                }
            }
        }

        public string Type
        {
            get { return m_type; }
            set
            {
                if (m_type != value)
                {
                    m_type = value;
                    SetChanged("Type");
                }
            }
        }

        public string PlcType
        {
            get { return m_plcType; }
            set
            {
                if (m_plcType != value)
                {
                    m_plcType = value;

                    // Length is assigned before the PlcType notification, so listeners see a
                    // Length change first; when the type is not in the table, Length keeps its
                    // previous value.
                    if (DriverHelper.PlcTypes.TryGetValue(value, out int length))
                        Length = length;

                    SetChanged("PlcType");
                }
            }
        }

        [SuppressMessage("Style", "IDE0017:Simplify object initialization")]
        public DriverStructureItem()
        {
            // Starts at 1 so a non-array member has GetItemLength equal to Length; the other
            // numeric fields start at 0.
            m_arraySize = 1;
        }

        public int ArraySize
        {
            get { return m_arraySize; }
            set
            {
                if (m_arraySize == value) return;
                m_arraySize = value;
                SetChanged("ArraySize");
            }
        }

        public int Length
        {
            get { return m_length; }
            set
            {
                if (m_length == value) return;
                m_length = value;
                SetChanged("Length");
            }
        }

        public int Offset
        {
            get { return m_offset; }
            set
            {
                if (m_offset == value) return;
                m_offset = value;
                SetChanged("Offset");
            }
        }

        public int GetItemLength()
        {
            // A negative size or length yields 0 instead of a negative total; otherwise, for
            // example, ArraySize 4 and Length 2 give 8.
            if (ArraySize < 0 || Length < 0) return 0;
            return ArraySize * Length;
        }

        public string GetLabelInfo()
        {
            return $"{m_member} - {m_plcType} (array size: {m_arraySize}, length: {m_length}, offset: {m_offset})";
        }

        public DriverStructureItem Clone()
        {
            // Copies through the setters in this order, so any Length taken from the PlcType
            // lookup is then overwritten by the source's Length and the copy matches exactly;
            // subscribers are not copied.
            return new DriverStructureItem
            {
                Member = Member,
                Type = Type,
                PlcType = PlcType,
                ArraySize = ArraySize,
                Length = Length,
                Offset = Offset
            };
        }

        #region Property changed: INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                PropertyChangedEventHandler prev;
                PropertyChangedEventHandler current = m_propertyChanged;
                // Retries until no other thread replaced the delegate between the read and the
                // swap, so concurrent adds are not lost.
                do
                {
                    prev = current;
                    PropertyChangedEventHandler next = (PropertyChangedEventHandler)Delegate.Combine(prev, value);
                    current = System.Threading.Interlocked.CompareExchange(ref m_propertyChanged, next, prev);
                } while (current != prev);
            }

            remove
            {
                PropertyChangedEventHandler prev;
                PropertyChangedEventHandler current = m_propertyChanged;
                // Same retry loop as add, so a concurrent add or remove cannot undo this removal.
                do
                {
                    prev = current;
                    PropertyChangedEventHandler next = (PropertyChangedEventHandler)Delegate.Remove(prev, value);
                    current = System.Threading.Interlocked.CompareExchange(ref m_propertyChanged, next, prev);
                } while (current != prev);
            }
        }

        protected void SetChanged(string prop)
        {
            // Returns early when nothing is subscribed, so no event args are created.
            if (m_propertyChanged == null)
                return;

            m_propertyChanged(this, new PropertyChangedEventArgs(prop));
        }

        public void RegisterOnPropertyChanged(PropertyChangedEventHandler handler)
        {
            // With no subscribers there is nothing to deduplicate, so the handler is added
            // directly.
            if (m_propertyChanged == null)
            {
                PropertyChanged += handler;
                return;
            }

            //Unregister first otherwise the handler could have been registered multiple times
            UnregisterOnPropertyChanged(handler);
            PropertyChanged += handler;
        }

        public void UnregisterOnPropertyChanged(PropertyChangedEventHandler handler)
        {
            if (m_propertyChanged == null)
                return;

            // Loops over a snapshot of the invocation list, so removing entries inside the loop
            // does not disturb the iteration, and every duplicate of the handler is removed.
            Delegate[] delegates = m_propertyChanged.GetInvocationList();
            for (int i = 0; i < delegates.Length; ++i)
            {
                var existingDelegate = delegates[i];
                // Matches on both the target method and the target object, so only handlers
                // bound to the same instance and method as the given one are removed.
                if (existingDelegate.Method == handler.Method && ReferenceEquals(existingDelegate.Target, handler.Target))
                    PropertyChanged -= (PropertyChangedEventHandler)existingDelegate;
            }
        }
        #endregion

        #region Clean-up
        public void Dispose()
        {
            Dispose(true);
            // The class declares no finalizer, so this call has no effect here beyond a subclass
            // that adds one.
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // The flag makes repeated Dispose calls no-ops; only the disposing path clears the
            // strings.
            if (!m_isDisposed)
            {
                if (disposing)
                {
                    m_member = null;
                    m_type = null;
                    m_plcType = null;
                }

                m_isDisposed = true;
            }
        }
        #endregion
    }
}
