/*
 * The server-side form of the state message, which adds a ViewerId Guid to the reload flag,
 * changed-item array and action code. Dispose runs under a class-wide lock, disposing and nulling
 * each item and resetting ViewerId to Guid.Empty. It swallows any exception from that work, so the
 * disposed flag is still set. Clone builds a new instance with a new array, filled with each
 * item's own Clone result instead of shared references.
 */
using System;
using System.Runtime.Serialization;

namespace ServiceCommonTypes.Tags
{
    [DataContract(Name = "StateInfoWithTypeServer", Namespace = "ServiceCommonTypes.Tags")]
    public class StateInfoWithTypeServer : IDisposable, ICloneable
    {
        [DataMember(Name = "NeedsReload")]
        public bool NeedsReload
        {
            get => _needsReload;
            set => _needsReload = value;
        }

        [DataMember(Name = "TagsData")]
        public ChangedItemWithTypeServer[] TagsData
        {
            get => _tagsData;
            set => _tagsData = value;
        }

        [DataMember(Name = "Action")]
        public int Action { get => _action; set => _action = value; }
        /// <summary>
        /// ViewerId is serialized with the other members, and Dispose resets it to Guid.Empty.
        /// </summary>
        [DataMember(Name = "ViewerId")]
        public Guid ViewerId { get => _viewerId; set => _viewerId = value; }

        private bool _needsReload;
        private ChangedItemWithTypeServer[] _tagsData;
        private int _action;
        Guid _viewerId;

        #region Dispose

        /// <summary>
        /// This lock is static and shared by all instances, so concurrent disposals of different
        /// objects wait on each other.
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
                    if (disposing)
                    {
                        // An exception from any item's Dispose is caught and ignored. The
                        // remaining items stay undisposed, but _disposed still becomes true below.
                        try
                        {
                            // Dispose child objects
                            if (_tagsData != null)
                            {
                                for (int i = 0; i < _tagsData.Length; i++)
                                {
                                    if (_tagsData[i] != null)
                                    {
                                        _tagsData[i].Dispose();
                                        _tagsData[i] = null;
                                    }
                                }

                                _tagsData = null;
                            }

                            _viewerId = Guid.Empty;
                        }
                        catch
                        {
                        }
                    }

                    // Indicate that the instance has been disposed.  
                    _disposed = true;
                }
            }
        }


        #endregion

        public StateInfoWithTypeServer()
            : base()
        {

        }


        #region ICloneable Members

        public object Clone()
        {
            StateInfoWithTypeServer result = new StateInfoWithTypeServer();

            result.NeedsReload = NeedsReload;
            // The copy gets its own array of the same length, so replacing a slot in one array
            // does not affect the other.
            result.TagsData = new ChangedItemWithTypeServer[TagsData.Length];
            for (int i = 0; i < TagsData.Length; i++)
            {
                ChangedItemWithTypeServer item = TagsData[i];
                // Each slot holds the item's Clone result cast to ChangedItemWithTypeServer, not
                // the source item itself.
                result.TagsData[i] = item.Clone() as ChangedItemWithTypeServer;
            }
            result.Action = Action;
            // Guid is a value type, so the copy holds its own ViewerId value.
            result.ViewerId = ViewerId;

            return result;
        }
        #endregion


    }

}
