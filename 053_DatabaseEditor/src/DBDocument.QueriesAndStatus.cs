/*
 * Keeps the connection string's Data Source in step with the database file path, manages the
 * document's named queries, exposes status text and feeds the Enable text into a logic expression.
 * UpdateConnectionString rewrites the Data Source segment for Access and SQL Server file sources,
 * and ConnectionStringIsCorrect checks the same path match without changing anything. Queries live
 * in a dictionary keyed by name. Adding, renaming and removing a query raise change notifications
 * for both Queries and QueriesForCombo, and after deserialization each query is linked back to
 * this document. ApplyEnableLogic creates its expression once and then only refreshes its source
 * code.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using Editors;
using Kernel;
using Kernel.Logic;
using Kernel.Helpers;
using Kernel.Tag;

namespace DatabaseEditor
{
    public partial class DBDocument :
        AbstractDocument, IReferencedObject, IDriverAsDeviceDocument
    {
        #region Propriedades de instância

        /// <summary>
        /// Returns true when the Data Source segment already matches or was rewritten. Returns
        /// false for other sources, an empty path, a string with no Data Source segment, or a
        /// rewrite that leaves the string unchanged. Example: "Provider=X;Data Source=old.mdb" with
        /// path C:\p\new.mdb becomes "Provider=X;Data Source="C:\p\new.mdb"".
        /// </summary>
        public bool UpdateConnectionString()
        {
            if( SelectedSource == DBSource.Access || SelectedSource == DBSource.SqlServerFile )
            {
                var dataSource = DBFilePath;

                if( IsRelativePath )
                {
                    // The path is made absolute against Folder so it can be compared with the
                    // absolute path stored in the connection string.
                    dataSource = Paths.GetPathAbsolutFromProjectPath( dataSource, Folder );
                }

                if( !string.IsNullOrEmpty( dataSource ) )
                {
                    var cs = ConnectionString!.Split( ';' );
                    Boolean needUpdate = false;

                    for( int i = 0; i < cs.Length; i++ )
                    {
                        // The prefix and quotes are stripped and the value trimmed, so Data
                        // Source="C:\a.mdb" matches C:\a.mdb. The comparison is case-sensitive,
                        // and only the first Data Source segment is examined because the loop
                        // breaks or returns there.
                        if( cs[ i ].StartsWith( "Data Source=" )
                            && !( cs[ i ].Replace( "Data Source=", string.Empty ).Replace( "\"", string.Empty ).Trim().Equals( dataSource ) ) )
                        {
                            needUpdate = true;

                            cs[ i ] = "Data Source=\"" + dataSource + "\"";
                            break;
                        }

                        if( cs[ i ].StartsWith( "Data Source=" ) )
                        {
                            // The segment already names the right file, so nothing is rebuilt.
                            return true;
                        }
                    }

                    if( needUpdate )
                    {
                        string result = string.Empty;

                        for( int j = 0; j < cs.Length; j++ )
                        {
                            // Segments are rejoined with ';' and no separator after the last one.
                            // Empty segments from a trailing ';' survive because Split keeps them.
                            result = result + cs[ j ] + ( j == cs.Length - 1 ? string.Empty : ";" );
                        }

                        if( ConnectionString != result )
                        {
                            ConnectionString = result;

                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Unlike UpdateConnectionString, this ignores the source type and an empty path and checks
        /// every Data Source segment. A string without any Data Source segment counts as correct.
        /// </summary>
        public bool ConnectionStringIsCorrect
        {
            get
            {
                string dataSource = DBFilePath!;

                if( IsRelativePath )
                {
                    dataSource = Paths.GetPathAbsolutFromProjectPath( dataSource, Folder );
                }

                var cs = ConnectionString!.Split( ';' );

                for( int i = 0; i < cs.Length; i++ )
                {
                    if( cs[ i ].StartsWith( "Data Source=" )
                        && !( cs[ i ].Replace( "Data Source=", string.Empty ).Replace( "\"", string.Empty ).Trim().Equals( dataSource ) ) )
                    {
                        return false;
                    }
                }

                return true;
            }
        }

        public bool IsRelativePath
        {
            get
            {
                return relativePath;
            }
            set
            {
                if( relativePath != value )
                {
                    // During undo or redo the pre-change notification is skipped, but the
                    // post-change one still fires.
                    if( !_isUndoRedo )
                    {
                        SetChanging( "RelativePath" );
                    }

                    relativePath = value;
                    // After the flag flips, the stored path is converted to the matching form
                    // relative to Folder, so DBFilePath always agrees with IsRelativePath.
                    DBFilePath = Paths.ChangePathMode( DBFilePath!, Folder, relativePath );

                    SetChanged( "IsRelativePath" );
                }
            }
        }

        public Dictionary<string, DBQuery> Queries
        {
            get
            {
                return queries;
            }
        }

        public DBQuery[] QueriesForCombo
        {
            get
            {
                // Builds a new array on every read, in the dictionary's enumeration order.
                return queries.Values.ToArray();
            }
        }

        #endregion Propriedades de instância

        #region Métodos de instância

        /// <summary>
        /// Replaces the current queries with clones of the given ones and leaves them untouched
        /// when the argument is null. It neither registers change handlers nor raises
        /// notifications.
        /// </summary>
        public void CopyQueries( Dictionary<string, DBQuery> queries )
        {
            if( queries == null )
            {
                return;
            }

            if( this.queries == null )
            {
                this.queries = new Dictionary<string, DBQuery>();
            }
            else
            {
                this.queries.Clear();
            }

            foreach( var iq in queries )
            {
                var name = iq.Key;
                var q = iq.Value.Clone();
                this.queries.Add( name, q );
            }
        }

        public void AddQuery( DBQuery q )
        {
            // A query whose name is already taken is silently ignored. Only an added query gets
            // the dirty-marking handler.
            if( !queries.ContainsKey( q.Name! ) )
            {
                queries.Add( q.Name!, q );
                q.RegisterOnPropertyChanged( OnQueryPropertyChanged );
                SetChanged( "Queries" );
                SetChanged( "QueriesForCombo" );
            }
        }

        public void RenameQuery( DBQuery q, string nome )
        {
            // The new name must be free; the entry under the old name is replaced by one under
            // the new name.
            if( !queries.ContainsKey( nome ) )
            {
                queries.Remove( q.Name! );
                queries.Add( nome, q );
                q.RegisterOnPropertyChanged( OnQueryPropertyChanged );
                // The name is assigned after re-keying so the dictionary key and q.Name agree.
                // Renaming to the current name does nothing, because that key already exists.
                q.Name = nome;
                SetChanged( "Queries" );
                SetChanged( "QueriesForCombo" );
            }
        }

        /// <summary>
        /// Triggered when any query is changed, marks chanched the edited query "enclosing" document.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnQueryPropertyChanged( object? sender, PropertyChangedEventArgs e )
        {
            IsDirty = true;
        }

        public void RemoveQuery( DBQuery q )
        {
            if( q == null )
            {
                return;
            }
            // Notifications below are raised even when no query with that name was present.
            if( queries.ContainsKey( q.Name! ) )
            {
                queries.Remove( q.Name! );
            }

            SetChanged( "Queries" );
            SetChanged( "QueriesForCombo" );
        }

        /// <summary>
        /// Runs after deserialization and links every stored query back to this document through
        /// SetDoc.
        /// </summary>
        [OnDeserialized]
        private void AttachQueryDocuments( StreamingContext context )
        {
            if( queries == null )
            {
                return;
            }
            foreach( var q in queries.Values )
            {
                q.SetDoc( this );
            }
        }

        public string? Status
        {
            get
            {
                // The getter maps null to "", but the setter compares the raw field, so assigning
                // "" while the field is null still counts as a change.
                return status ?? "";
            }
            set
            {
                if( status != value )
                {
                    SetChanging( "Status" );
                    status = value;
                    SetChanged( "Status" );
                }
            }
        }

        public string? StatusRead
        {
            get
            {
                return statusRead ?? "";
            }
            set
            {
                if( statusRead != value )
                {
                    SetChanging( "StatusRead" );
                    statusRead = value;
                    SetChanged( "StatusRead" );
                }
            }
        }

        public string? StatusWrite
        {
            get
            {
                return statusWrite ?? "";
            }
            set
            {
                if( statusWrite != value )
                {
                    SetChanging( "StatusWrite" );
                    statusWrite = value;
                    SetChanged( "StatusWrite" );
                }
            }
        }

        /// <summary>
        /// Does nothing once the document is disposed. The expression is created only on the first
        /// call, named from the compiled group name plus "_Enable".
        /// </summary>
        private void ApplyEnableLogic()
        {
            if( isDisposed )
            {
                return;
            }

            if( enableLogic == null )
            {
                enableLogic = logicalFactory.CreateExpr( Paths.ReturnCompiledGroupName( FullName, Editor?.DocDirectory ) + "_Enable", false );
            }

            if( bool.TryParse( Enable, out var b ) )
            {
                // Boolean text is lowercased, for example "True" becomes "true". Any other text is
                // passed through unchanged.
                enableLogic!.SourceCode = Enable!.ToLower();
            }
            else
            {
                enableLogic!.SourceCode = Enable;
            }
        }

        public ILogicalExpr? EnableLogic
        {
            get
            {
                return enableLogic;
            }
        }

        #endregion Métodos de instância
    }
}
