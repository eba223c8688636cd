/*
 * A data-contract message that carries a reload flag, an array of changed items and an integer
 * action code under fixed contract names. Disposing it disposes each non-null item in the array
 * and then drops the references. The _disposed flag makes sure that work runs only once, even if
 * Dispose is called again.
 */
using System;
using System.Runtime.Serialization;

namespace ServiceCommonTypes.Tags
{
    /// <summary>
    /// Name and Namespace fix the contract identity on the wire, so renaming the class or its
    /// namespace in code leaves the serialized form unchanged.
    /// </summary>
    [DataContract(Name = "StateInfoWithType", Namespace = "ServiceCommonTypes.Tags")]
    public class StateInfoWithType : IDisposable
    {
        [DataMember(Name = "NeedsReload")]
        public bool NeedsReload
        {
            get => _needsReload;
            set => _needsReload = value;
        }

        [DataMember(Name = "TagsData")]
        public ChangedItemWithType[] TagsData
        {
            get => _tagsData;
            set => _tagsData = value;
        }

        /// <summary>
        /// Action is carried as a plain int and its value is not checked here.
        /// </summary>
        [DataMember(Name = "Action")]
        public int Action
        {
            get => _action;
            set
            {
                _action = value;
            }
        }


        private bool _needsReload;
        private ChangedItemWithType[] _tagsData;
        private int _action;

        #region Dispose

        /// <summary>
        /// Because the lock is static, it serializes Dispose calls across every instance of the
        /// class, not just calls on the same object.
        /// </summary>
        private static object disposeLock = new object();
        private bool _disposed = false;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public void Dispose(bool disposing)
        {
            lock (disposeLock)
            {
                if (!_disposed)
                {
                    // When disposing is false, the item loop is skipped and only the disposed flag
                    // is set.
                    if (disposing)
                    {
                        // Dispose child objects
                        if (_tagsData != null)
                        {
                            for (int i = 0; i < _tagsData.Length; i++)
                            {
                                if (_tagsData[i] != null)
                                {
                                    _tagsData[i].Dispose();
                                    // Each slot is nulled after its item is disposed, and the
                                    // whole array reference is dropped afterwards, so nothing is
                                    // left for a later call to reach.
                                    _tagsData[i] = null;
                                }
                            }

                            _tagsData = null;
                        }
                    }

                    // Indicate that the instance has been disposed.  
                    _disposed = true;
                }
            }
        }


        #endregion


        public StateInfoWithType()
            : base()
        {

        }


    }

}
