/*
 * Undo and redo records for edits to DBQuery items held in an ArrayList. Each memento keeps a
 * record index and the value or values it will put back. Its Restore reads the DBQuery at that
 * index, builds a memento of the same kind holding the current values, writes the saved values
 * back and returns the new memento, so that applying the returned memento reverses the restore.
 * The index must still point at the same DBQuery when Restore runs. ListItemRemovalMemento is the
 * exception: its Restore takes the item out of the list and returns an insert memento instead.
 */
using System.Collections;

using Memento;
using Undo;

using DatabaseEditor;

namespace DatabaseEditor.ZaltetiaWpfUserControls {
    /// <summary>
    /// Swaps ConfigColumn1 of one DBQuery. Config2Memento to Config4Memento, SqlQueryMemento and
    /// SqlUpdateMemento differ from it only in the property they swap.
    /// </summary>
    class Config1Memento : UndoableChange
    {
        /// <summary>
        /// Stored as object but always set from a string parameter, so the string cast in Restore
        /// cannot fail.
        /// </summary>
        object oldInfo;
        int myRecord;

        public Config1Memento(int record, string oldInfo)
        {
            myRecord = record;
            this.oldInfo = oldInfo;
        }

        /// <summary>
        /// An index outside the list throws ArgumentOutOfRangeException, and an item that is not a
        /// DBQuery throws InvalidCastException, before any property changes.
        /// </summary>
        public override IMemento<ArrayList> Restore(ArrayList states)
        {
            DBQuery dBQuery = (DBQuery)states[myRecord];
            // The current value is captured before it is overwritten. Reversing these two steps
            // would store the restored value, and the returned redo memento would change nothing.
            Config1Memento redoable = new Config1Memento(myRecord, dBQuery.ConfigColumn1);
            dBQuery.ConfigColumn1 = (string)oldInfo;
            return redoable;
        }
    }

    class Config2Memento : UndoableChange
    {
        object oldInfo;
        int myRecord;

        public Config2Memento(int record, string oldInfo)
        {
            myRecord = record;
            this.oldInfo = oldInfo;
        }

        public override IMemento<ArrayList> Restore(ArrayList states)
        {
            DBQuery dBQuery = (DBQuery)states[myRecord];
            Config2Memento redoable = new Config2Memento(myRecord, dBQuery.ConfigColumn2);
            dBQuery.ConfigColumn2 = (string)oldInfo;
            return redoable;
        }
    }

    class Config3Memento : UndoableChange
    {
        object oldInfo;
        int myRecord;

        public Config3Memento(int record, string oldInfo)
        {
            myRecord = record;
            this.oldInfo = oldInfo;
        }

        public override IMemento<ArrayList> Restore(ArrayList states)
        {
            DBQuery dBQuery = (DBQuery)states[myRecord];
            Config3Memento redoable = new Config3Memento(myRecord, dBQuery.ConfigColumn3);
            dBQuery.ConfigColumn3 = (string)oldInfo;
            return redoable;
        }
    }

    class Config4Memento : UndoableChange
    {
        object oldInfo;
        int myRecord;

        public Config4Memento(int record, string oldInfo)
        {
            myRecord = record;
            this.oldInfo = oldInfo;
        }

        public override IMemento<ArrayList> Restore(ArrayList states)
        {
            DBQuery dBQuery = (DBQuery)states[myRecord];
            Config4Memento redoable = new Config4Memento(myRecord, dBQuery.ConfigColumn4);
            dBQuery.ConfigColumn4 = (string)oldInfo;
            return redoable;
        }
    }

    class SqlQueryMemento : UndoableChange
    {
        object oldInfo;
        int myRecord;

        public SqlQueryMemento(int record, string oldInfo)
        {
            myRecord = record;
            this.oldInfo = oldInfo;
        }

        public override IMemento<ArrayList> Restore(ArrayList states)
        {
            DBQuery dBQuery = (DBQuery)states[myRecord];
            SqlQueryMemento redoable = new SqlQueryMemento(myRecord, dBQuery.SQLQuery);
            dBQuery.SQLQuery = (string)oldInfo;
            return redoable;
        }
    }

    class SqlUpdateMemento : UndoableChange
    {
        object oldInfo;
        int myRecord;

        public SqlUpdateMemento(int record, string oldInfo)
        {
            myRecord = record;
            this.oldInfo = oldInfo;
        }

        public override IMemento<ArrayList> Restore(ArrayList states)
        {
            DBQuery dBQuery = (DBQuery)states[myRecord];
            SqlUpdateMemento redoable = new SqlUpdateMemento(myRecord, dBQuery.SQLUpdate);
            dBQuery.SQLUpdate = (string)oldInfo;
            return redoable;
        }
    }

    /// <summary>
    /// Restores the table and all four config columns as one step, so a single undo reverts a whole
    /// table selection.
    /// </summary>
    class DbQueryMemento : UndoableChange
    {
        object oldTableName;
        object oldPK;
        object oldColumn;
        object oldFK;
        object oldLabel;
        int myRecord;

        public DbQueryMemento(int record, string oldTableName, string oldPK, string oldColumn, string oldFK, string oldLabel)
        {
            myRecord = record;
            this.oldTableName = oldTableName;
            this.oldPK = oldPK;
            this.oldColumn = oldColumn;
            this.oldFK = oldFK;
            this.oldLabel = oldLabel;
        }

        public override IMemento<ArrayList> Restore(ArrayList states)
        {
            DBQuery dBQuery = (DBQuery)states[myRecord];
            // Argument order must match the constructor: Table, then ConfigColumn1 to
            // ConfigColumn4 become oldTableName, oldPK, oldColumn, oldFK and oldLabel. Passing the
            // columns in another order would scatter values across columns on redo.
            DbQueryMemento redoable = new DbQueryMemento(myRecord, dBQuery.Table, dBQuery.ConfigColumn1, dBQuery.ConfigColumn2, dBQuery.ConfigColumn3, dBQuery.ConfigColumn4);
            dBQuery.Table = (string)oldTableName;
            dBQuery.ConfigColumn1 = (string)oldPK;
            dBQuery.ConfigColumn2 = (string)oldColumn;
            dBQuery.ConfigColumn3 = (string)oldFK;
            dBQuery.ConfigColumn4 = (string)oldLabel;
            return redoable;
        }
    }

    /// <summary>
    /// Holds an int, so Restore needs no cast; PoolingRate is read and written as int.
    /// </summary>
    class PoolingRateMemento : UndoableChange
    {
        int oldInfo;
        int myRecord;

        public PoolingRateMemento(int record, int oldInfo)
        {
            myRecord = record;
            this.oldInfo = oldInfo;
        }

        public override IMemento<ArrayList> Restore(ArrayList states)
        {
            DBQuery dBQuery = (DBQuery)states[myRecord];
            PoolingRateMemento redoable = new PoolingRateMemento(myRecord, dBQuery.PoolingRate);
            dBQuery.PoolingRate = oldInfo;
            return redoable;
        }
    }

    class SimultaneousUpdatesMemento : UndoableChange
    {
        int oldInfo;
        int myRecord;

        public SimultaneousUpdatesMemento(int record, int oldInfo)
        {
            myRecord = record;
            this.oldInfo = oldInfo;
        }

        public override IMemento<ArrayList> Restore(ArrayList states)
        {
            DBQuery dBQuery = (DBQuery)states[myRecord];
            SimultaneousUpdatesMemento redoable = new SimultaneousUpdatesMemento(myRecord, dBQuery.SimultaneousUpdates);
            dBQuery.SimultaneousUpdates = oldInfo;
            return redoable;
        }
    }
}

namespace UndoRemoveCommands {
    /// <summary>
    /// Undoes an insertion by removing the item at the stored index.
    /// </summary>
    class ListItemRemovalMemento : UndoableChange
    {
        object oldDescription;
        int myRecord;

        public ListItemRemovalMemento(int record, object oldDescription)
        {
            myRecord = record;
            this.oldDescription = oldDescription;
        }

        public override IMemento<ArrayList> Restore(ArrayList states)
        {
            // The item is read before RemoveAt because the removal shifts later items down. For
            // example, with states [a, b, c] and myRecord 1, o is b, the list becomes [a, c], and
            // the returned memento holds index 1 and b.
            object o = states[myRecord];
            UndoInsertCommands.InsertItemMemento redoable = new UndoInsertCommands.InsertItemMemento(myRecord, o);
            states.RemoveAt(myRecord);
            return redoable;
        }

        /// <summary>
        /// Returns the description given at construction, not the item removed from the list;
        /// Restore never reads this field.
        /// </summary>
        public object GetItem()
        {
            return oldDescription;
        }
    }
}
