/*
 * Implements a one-dimensional tag vector that can grow and shrink. Its element count is kept in
 * Size1 and reset to the backing list's length after each direct Add or Remove. Some changes edit
 * the list here and then rename every element by its position. Others are handed to TagManager
 * with this vector, its full name or an element index. A tab-separated communication string is
 * parsed into a CommURI object, and changes to it can raise PropertyChanged.
 */
namespace Kernel.Tag
{
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using System.ComponentModel;
    using System.Runtime.Serialization;
    using ConfigSuite.Internationalization;
    using Kernel.Helpers;
    using Kernel.ProjectInfo;

    [DataContract(Namespace = "Kernel.Tag", Name = "DynamicVector")]
    public class DynamicVector : Vector1Dim, INotifyPropertyChanged
    {
        # region Attributes
        public Mutex mutex;

        /// <summary>
        /// Set true by Remove(tag), and by Clear for its first removal only; Remove(tag) never sets
        /// it back to false.
        /// </summary>
        public bool isCleaning = false;
        # endregion

        # region Working attributes
            /// <summary>
            /// Parsed form of _comm; it is not serialized and is rebuilt by Deserialized, the Comm
            /// setter or the CommUri getter.
            /// </summary>
            private ICommURI m_oComm;
        # endregion

        # region Serializable attributes

            /// <summary>
            /// Raw communication string, read by the Comm setter as server, group and item
            /// separated by tabs; this is the only communication state written out.
            /// </summary>
            [DataMember(Name = "Comm", Order = 38)]
            private string _comm;
        # endregion

        public event PropertyChangedEventHandler PropertyChanged;
        private bool _disposed = false;

        #region Constructor
        
        /// <summary>
        /// Makes Size1 point back at this vector as its owner; Clone creates its copy through this
        /// constructor.
        /// </summary>
        public DynamicVector()
            :base()
        {
            Size1.Tag = this;
        }

        public DynamicVector(string sType, int nSize1, Vector1Dim oldTag)
            :base(sType, nSize1)
        {
            // The new vector takes the old tag's parent and atomic name.
            SetName(oldTag.GetParent(), oldTag.AtomicName);

            // Each slot gets its own new tag, apart from the sample that added elements are
            // cloned from.
            for (int index = 0; index < nSize1; index++)
            {
                // The "as" cast stores null in the slot if the factory returns a tag that is not
                // an AbstractTypeString.
                this[index] = TagFactory.CreateTag(sType) as AbstractTypeString;
            }
        }

        /// <summary>
        /// Builds an empty dynamic vector from an existing one, keeping its type, size property and
        /// name; a null argument throws ArgumentException.
        /// </summary>
        public DynamicVector(Vector1Dim oldTag)
            :base()
        {
            if (oldTag != null)
            {
                _type = oldTag.StringType;

                Size1 = oldTag.Size1;
                // The count is zeroed before buildVector, so the list starts with no slots.
                Size1.ValueInt = 0;

                Size1.Tag = this;

                buildVector();

                SetName(oldTag.GetParent(), oldTag.AtomicName);

                m_oSample = getSample();
                if (m_oSample != null)
                {
                    // The sample is named as if it were element 0, for example V[0] for a vector
                    // named V.
                    m_oSample.SetName(_parent, string.Format("{0}[0]", this.AtomicName));
                }
            }
            else
            {
                throw new ArgumentException();
            }
        }
        #endregion

        public override TagProperty Size1
        {
            get
            {
                return base.Size1;
            }

            protected set
            {
                base.Size1 = value;
            }
        }

        /// <summary>
        /// Activator creates an object of the runtime type, so a derived class clones to its own
        /// type and needs a public parameterless constructor. Size1 is cloned with the copy as its
        /// owner and buildVector adds that many null slots, which are then filled with clones.
        /// Every slot of the source must hold a tag, since each one is cast to ICloneable.
        /// </summary>
        public override object Clone()
        {
            DynamicVector retour = System.Activator.CreateInstance(this.GetType()) as DynamicVector;

            retour._type = this.StringType;
            retour.Size1 = Size1.Clone(retour) as TagProperty;
            retour.buildVector();
            
            for (int index = 0; index < retour.Size1.ValueInt; index++)
            {
                retour[index] = (AbstractTypeString)((ICloneable)this[index]).Clone();
            }

            retour.SetName(_parent, AtomicName);

            retour.m_oSample = retour.getSample();

            if (retour.m_oSample != null)
            {
                retour.m_oSample.SetName(_parent, string.Format("{0}[0]", this.AtomicName));
            }

            retour.Comm = this.Comm;
            // Reading CommUri here can first create this vector's own CommURI from _comm.
            retour.CommUri = this.CommUri.Clone() as ICommURI;

            return retour;
        }

        /// <summary>
        /// Fills in state the deserializer leaves empty: a null string becomes empty and the
        /// CommURI is rebuilt from it before the base class runs. The list is created last if the
        /// base did not create one.
        /// </summary>
        protected override void Deserialized(StreamingContext context)
        {
            if (_comm == null)
            {
                _comm = "";
            }
            
            if (m_oComm == null)
            {
                m_oComm = new CommURI("");
                m_oComm.Uri = _comm;
            }
            
            base.Deserialized(context);
            
            if (m_oTagVector == null)
            {
                m_oTagVector = new List<AbstractTypeString>();
            }
        }

        protected override void Serializing(StreamingContext context)
        {
            base.Serializing(context);
        }

        /// <summary>
        /// Renames each element to name[index] using _name, while the sample uses AtomicName. For
        /// example, with V[0], V[1] and V[2], removing V[0] renames the other two to V[0] and V[1].
        /// </summary>
        protected override void SetElementsName()
        {
            AbstractTypeString sample = null;

            for (int index = 0; index < Count; index++)
            {
                sample = this[index];

                if (sample != null)
                {
                    sample.SetName(_parent, string.Format("{0}[{1}]", this._name, index));
                }
            }

            if (m_oSample != null)
            {
                m_oSample.SetName(_parent, string.Format("{0}[0]", this.AtomicName));
            }
        }

        /// <summary>
        /// Makes Size1.ValueInt null slots, which callers then fill by index; a negative size
        /// raises ArgumentOutOfRangeException.
        /// </summary>
        protected override void buildVector()
        {
            m_oTagVector = new List<AbstractTypeString>(this.Size1.ValueInt);

            if (Size1.ValueInt >= 0)
            {
                for (int i = 0; i < Size1.ValueInt; i++)
                {
                    m_oTagVector.Add(null);
                }
            }
            else
            {
                throw new ArgumentOutOfRangeException("Size1");
            }
        }

        /// <summary>
        /// A null tag is ignored. For a vector with 2 elements, the new tag is appended and named
        /// V[2], and Size1 becomes 3.
        /// </summary>
        public void Add(AbstractTypeString tag)
        {
            if (tag != null)
            {
                m_oTagVector.Add(tag);

                SetElementsName();

                Size1.ValueInt = m_oTagVector.Count;
            }
        }

        /// <summary>
        /// List.Remove drops only the first match. If the tag is not in the list, the names and
        /// count are still reset.
        /// </summary>
        public void Remove(AbstractTypeString tag)
        {
            if (tag != null)
            {
                isCleaning = true;

                m_oTagVector.Remove(tag);

                if (LicenseInfo.NumberOfViewersConnected() > 0)
                {
                    // Waits 10 ms before renaming when at least one viewer is connected.
                    Thread.Sleep(10);
                }

                SetElementsName();

                Size1.ValueInt = m_oTagVector.Count;
            }
        }

        /// <summary>
        /// Does not edit the list itself: it finds the tag's index and asks TagManager to remove it
        /// by vector name and index. If the tag is not found, an error is logged.
        /// </summary>
        public void Remove(ITypeString tag, bool isRemovingTun, bool canPauseUnpause = true, bool canSaveManager = true)
        {
            if (tag != null)
            {
                int index = m_oTagVector.IndexOf((AbstractTypeString)tag);

                if (index >= 0)
                {
                    TagManager.RemoveTagFromDynamicVector(TagManager.GetVectorFullName(this), index, isRemovingTun, canPauseUnpause, canSaveManager, true);
                }
                else
                {
                    Logger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, StringTable.DynamicVectorRemoveError);
                }
            }
        }

        /// <summary>
        /// Forwards with isUDT false; a single bool argument binds to this overload as isImport.
        /// </summary>
        public ITypeString Add(bool isImport = false, bool canPauseUnpause = true)
        {
            return Add(false, isImport, canPauseUnpause);
        }

        public ITypeString Add(bool isUDT, bool isImport, bool canPauseUnpause = true)
        {
            return TagManager.AddTagToDynamicVector(this, isUDT, isImport, canPauseUnpause);
        }

        public ITypeString AddFromRecipe()
        {
            return TagManager.AddTagToDynamicVectorFromRecipe(this);
        }

        /// <summary>
        /// Repeatedly takes the first element and removes it through TagManager. The loop ends only
        /// if each removal lowers Count. Only the final removal, when Count is 1, passes
        /// canSaveManager as true. Any exception stops the loop and is logged, and Size1 is then
        /// not updated.
        /// </summary>
        public void Clear()
        {
            ITypeString tag = null;

            try
            {
                bool isFirstRemoval = true;

                while (Count > 0)
                {
                    Reset();

                    if (MoveNext())
                    {
                        tag = this.Current;

                        isCleaning = isFirstRemoval;
                        isFirstRemoval = false;

                        Remove(tag, false, false, Count == 1);

                        if (isCleaning && (LicenseInfo.NumberOfViewersConnected() > 0))
                        {
                            isCleaning = false;
                        }

                        // The tag is disposed only after TagManager has removed it.
                        tag.Dispose();
                        tag = null;
                    }
                }

                Size1.ValueInt = m_oTagVector.Count;
            }
            catch
            {
                Logger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, string.Format(StringTable.RemoveDynamicTagInvalidIndex, this.AtomicName, "Clear"));
            }
        }

        public string Comm
        {
            get
            {
                return _comm;
            }

            // PropertyChanged fires before _comm is assigned, so a handler that reads Comm sees
            // the old value. No event is raised when ChangedTypeName returns empty, IsRead or
            // IsEnabled.
            set
            {
                if (_comm != value)
                {
                    string hdaTypeName = HdaURI.ChangedTypeName(_comm, value);

                    if (!string.IsNullOrEmpty(hdaTypeName)
                        && !hdaTypeName.Equals("IsRead")
                        && !hdaTypeName.Equals("IsEnabled"))
                    {
                        SetChanged("Communication");
                    }

                    _comm = value;
                        
                    if (_comm != null)
                    {
                        string[] commValues = _comm.Split('\t');

                        // With fewer than three fields the CommURI is left unchanged. "x\tG1\tI1"
                        // sets Group to G1 and Item to I1, while x must name a ServerType, matched
                        // ignoring case, or Enum.Parse throws.
                        if (commValues.Length > 2)
                        {
                            if (m_oComm == null)
                            {
                                m_oComm = new CommURI("");
                            }

                            m_oComm.Server = ((ServerType)Enum.Parse(typeof(ServerType), commValues[0], true)).ToString();

                            m_oComm.Group = commValues[1];

                            m_oComm.Item = commValues[2];
                        }
                    }
                }
            }
        }

        public ICommURI CommUri
        {
            // Created from _comm on first read. After that, Uri is re-synced with _comm only when
            // running at runtime; otherwise the stored object is returned as it is.
            get
            {
                if (m_oComm == null)
                {
                    m_oComm = new CommURI(_comm);
                }
                else if ((m_oComm.Uri != _comm) && (ConfigSuite.RuntimeConfiguration.Program.IsRuntime))
                {
                    m_oComm.Uri = _comm;
                }

                return m_oComm;
            }

            set
            {
                m_oComm = value;
            }
        }

        protected void SetChanged(string prop)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(prop));
            }
        }

        /// <summary>
        /// Removes any handler with the same method before adding this one, so repeated
        /// registration does not stack calls.
        /// </summary>
        public void RegisterOnPropertyChanged(PropertyChangedEventHandler handler)
        {
            if (PropertyChanged != null)
            {
                this.UnregisterOnPropertyChanged(handler);
            }

            this.PropertyChanged += handler;
        }

        public void UnregisterOnPropertyChanged(PropertyChangedEventHandler handler)
        {
            if (PropertyChanged != null)
            {
                Delegate[] delegateList = this.PropertyChanged.GetInvocationList();

                for (int currentIndex = 0; currentIndex < delegateList.Length; currentIndex++)
                {
                    Delegate delegateToMatch = delegateList[currentIndex];

                    // Matches on the method alone, not the target, so handlers with that method on
                    // other objects are removed too.
                    if (delegateToMatch.Method == handler.Method)
                    {
                        this.PropertyChanged -= (PropertyChangedEventHandler) delegateToMatch;
                    }
                }
            }
        }

        /// <summary>
        /// _disposed makes a second call do nothing; the CommURI is disposed only when disposing is
        /// true.
        /// </summary>
        public override void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    // Dispose of any managed resources here.
                    if (m_oComm != null)
                    {
                        m_oComm.Dispose();
                        m_oComm = null;
                    }

                    _comm = null;
                }

                base.Dispose(disposing);
                _disposed = true;
            }
        }
    }
}
