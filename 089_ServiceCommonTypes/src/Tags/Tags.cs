/*
 * Defines serializable data-contract types for a matrix grid configuration, a multi-tag viewer
 * configuration and a state message of changed items. A viewer configuration holds an array of row
 * configurations, and each row holds one tag path string per column. Disposing the viewer
 * configuration disposes each row and then drops its own array; StateInfo disposes its changed
 * items the same way, but under a lock. Each Dispose sets a flag, so later calls do nothing.
 */
using System;
using System.Runtime.Serialization;
using System.Timers;
using System.Runtime.Serialization.Formatters.Binary;
using ProtoBuf;


namespace ServiceCommonTypes.Tags
{
    [DataContract(Name = "MatrixGridConfig", Namespace = "ServiceCommonTypes.Tags")]
    public class MatrixGridConfig
    {
        /// <summary>
        /// The Order values fix the serialized member order, from Dimension at 0 to Size3 at 3.
        /// </summary>
        [DataMember(Name ="Dimension", Order = 0)]
        public int Dimension;
        [DataMember(Name = "Size1", Order = 1)]
        public int Size1;
        [DataMember(Name = "Size2", Order = 2)]
        public int Size2;
       [DataMember(Name = "Size3", Order = 3)]
        public int Size3;

        /// <summary>
        /// Starts every member at zero.
        /// </summary>
        public MatrixGridConfig()
        {
            Dimension = 0;
            Size1 = 0;
            Size2 = 0;
            Size3 = 0;
        }
        /// <summary>
        /// Copies the four arguments as given, with no range checks, so negative or zero values are
        /// stored unchanged.
        /// </summary>
        public MatrixGridConfig(int _dimension ,int _size1,int _size2,int _size3)
        {
            Dimension = _dimension;
            Size1 = _size1;
            Size2 = _size2;
            Size3 = _size3;

        }
    }

    [Serializable]
    [DataContract(Name = "MultiTagViewerRowConfig", Namespace = "ServiceCommonTypes.Tags")]
    public class MultiTagViewerRowConfig : IDisposable
    { 
        /// <summary>
        /// Contract orders start at 1 here, unlike MatrixGridConfig, which starts at 0.
        /// </summary>
        [DataMember(Name = "Index", Order = 1)]
        public int Index;
        [DataMember(Name = "ColumnsTagPath", Order = 2)]
        public string[] ColumnsTagPath;

        #region IDisposable Implementation
        // Flag: Has Dispose already been called?
        private Boolean disposed = false;

        /// <summary>
        /// Allocates one null slot per column, so columnsCount 3 gives three null paths to fill
        /// later; a negative count throws OverflowException.
        /// </summary>
        public MultiTagViewerRowConfig(int index,int columnsCount)
        {
            Index = index;
            ColumnsTagPath = new string[columnsCount];

        }

        public void Dispose()
        {
            Dispose(true);

            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// With disposing true, the method nulls each path and then the array itself, so callers
        /// must expect ColumnsTagPath to be null afterwards.
        /// </summary>
        public void Dispose(Boolean disposing)
        {
            // Check to see if Dispose has already been called.
            if (!disposed)
            {
               
                // With disposing false, no reference is touched and only the flag is set.
                if (disposing)
                {

                    if (ColumnsTagPath != null)
                    {
                        for (int i = 0; i < ColumnsTagPath.Length; i++)
                        {
                            if (ColumnsTagPath[i] != null)
                            {
                                ColumnsTagPath[i] = null;
                            }
                        }
                        ColumnsTagPath = null;
                    }
                    
                }
               
                // Note disposing has been done.
                disposed = true;

            }
        }
         #endregion
    
    }

    [Serializable]
    [DataContract(Name = "MultiTagViewerConfig", Namespace = "ServiceCommonTypes.Tags")]
    public class MultiTagViewerConfig
    {
        [DataMember(Name = "TotalRows", Order = 0)]
        public int TotalRows;
        [DataMember(Name = "LastIndex", Order = 1)]
        public int LastIndex;

        /// <summary>
        /// The contract name is ColumnsTagPath even though the field is RowsConfig, so serialized
        /// data carries that name.
        /// </summary>
        [DataMember(Name = "ColumnsTagPath", Order = 2)]
        public MultiTagViewerRowConfig[] RowsConfig;

        #region Dispose Implementation
        // Flag: Has Dispose already been called?
        private Boolean disposed = false;

        /// <summary>
        /// LastIndex stays 0, and totalRows is stored apart from the array length; new
        /// MultiTagViewerConfig(10, 4) gives TotalRows 10 with four null rows.
        /// </summary>
        public MultiTagViewerConfig(int totalRows, int rowCount)
        {
            TotalRows = totalRows;
            RowsConfig = new MultiTagViewerRowConfig[rowCount];
        }
        public void Dispose()
        {
            Dispose(true);

            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Each non-null row is disposed before its slot is cleared, so the row's own path array is
        /// released too; null slots are skipped.
        /// </summary>
        public void Dispose(Boolean disposing)
        {
            // Check to see if Dispose has already been called.
            if (!disposed)
            {
                if (disposing)
                {
                    
                    if (RowsConfig != null)
                    {
                        for (int i = 0; i < RowsConfig.Length; i++)
                        {
                            if (RowsConfig[i] != null)
                            {
                                RowsConfig[i].Dispose();
                                RowsConfig[i] = null;
                            }
                        }
                        RowsConfig = null;
                    }
                }

                // Note disposing has been done.
                disposed = true;

            }
        }
        #endregion
    }

    /// <summary>
    /// The members have no Order values, so their serialized order is left to the serializer's
    /// default.
    /// </summary>
    [DataContract(Name = "StateInfo", Namespace = "ServiceCommonTypes.Tags")]
    public class StateInfo : IDisposable
    {
        private bool _needsReload;
        private ChangedItem[] _tagsData;
        private int _action;

        [DataMember(Name = "NeedsReload")]
        public bool NeedsReload
        {
            get { return _needsReload; }
            set { _needsReload = value; }
        }
        [DataMember(Name = "TagsData")]
        public ChangedItem[] TagsData
        {
            get { return _tagsData; }
            set { _tagsData = value; }
        }

        [DataMember(Name = "Action")]
        public int Action
        {
            get { return _action; }
            set { _action = value; }
        }


        #region IDisposable Members
        /// <summary>
        /// This lock is static, so disposals of all StateInfo instances run one at a time; the flag
        /// check inside it means only the first call does the work.
        /// </summary>
        static Object disposeLock = new Object();
        private Boolean _disposed;

        public void Dispose()
        {
            this.Dispose(true);

            GC.SuppressFinalize(this);
        }

        public void Dispose(Boolean disposing)
        {

            lock (disposeLock)
            {
                if (_disposed)
                    return;

                if (disposing)
                {
                    if (_tagsData!=null)
                    { 
                        // Each non-null changed item is disposed and then its slot is cleared,
                        // before the whole array is dropped.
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
                }

                // The flag is set even when disposing is false, so a later Dispose(true) will not
                // release the items.
                _disposed = true;
            }

        }
        #endregion

    }

}
