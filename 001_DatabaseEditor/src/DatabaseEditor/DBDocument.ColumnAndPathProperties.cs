/*
 * Exposes document settings as properties that raise SetChanging before and SetChanged after a
 * write, skipping both when the new value equals the current one. The database file path setter
 * first checks that a connection string can be built from the new path, and commits the change
 * only if it can.
 */
using Kernel.Tag;
using Kernel.Helpers;
using Editors;

namespace DatabaseEditor
{
    public partial class DBDocument : AbstractDocument, IReferencedObject, IDriverAsDeviceDocument
    {
        #region Interfaces communes

        public bool VarIncrement 
        { 
            get => varIncrement; 
            set 
            { 
                if (varIncrement == value) return;
                SetChanging("VarIncrement"); varIncrement = value; 
                SetChanged("VarIncrement");
            } 
        }
        public string ColumnPrefix 
        { 
            get => columnPrefix; 
            set 
            { 
                if (columnPrefix == value) return;
                SetChanging("ColumnPrefix"); columnPrefix = value; 
                SetChanged("ColumnPrefix");
            } 
        }
        public string ColumnSuffix 
        { 
            get => columnSuffix; 
            set 
            { 
                if (columnSuffix == value) return;
                SetChanging("ColumnSuffix"); columnSuffix = value; 
                SetChanged("ColumnSuffix");
            }
        }
        public bool SupportMS 
        {          
            get => supportMs;
            set
            {
                if (supportMs == value) return;
                SetChanging("SupportMS"); supportMs = value; 
                SetChanged("SupportMS"); 
            }
        }

        public string DBFilePath
        {
            // A null path reads as an empty string.
            get { if (dbFilePath is null) return ""; return dbFilePath; }
            set
            {
                if (dbFilePath != value)
                {
                    // The new path is applied temporarily so UpdateConnectionString can use it; if
                    // that fails, the old path is restored and no notification fires.
                    var oldValue = dbFilePath;
                    dbFilePath = value;

                    if (!UpdateConnectionString())
                    {
                        dbFilePath = oldValue;
                        return;
                    }

                    // The old path is put back so SetChanging still sees the old state. It is
                    // skipped during undo/redo, but SetChanged still fires then.
                    dbFilePath = oldValue;

                    if (!_isUndoRedo)
                        SetChanging("DBFilePath");

                    dbFilePath = value;
                    SetChanged("DBFilePath");
                }
            }
        }

        public bool FirstUpdate => firstUpdate;
        #endregion
    }

}
