using Kernel.DataBaseHelper;
using Kernel.Engine;

namespace HistoryEngine
{
    public partial class HistoryEngine : AbstractEngine
    {
        /// <summary>
        /// Hands the stored history of a document (its files) to the engine's remover, which
        /// deletes them once they are older than the document's days to keep.
        /// </summary>
        private sealed class ExpiryContext
        {
            public HistoryEngine Engine;

            /// <summary>Days to keep.</summary>
            public int FileType;

            public void AddFile(string path)
            {
                Engine.m_remover?.AddProprietaryFile(path, FileType);
            }

            public void RemoveFile(string path)
            {
                Engine.m_remover?.RemoveProprietaryFile(path);
            }

            public void RemoveTableItem(string table)
            {
                Engine.m_remover?.RemoveDatabaseItem(table);
            }
        }

        /// <summary>The same for the database tables of a document.</summary>
        private sealed class TableCleanupContext
        {
            public ExpiryContext FileOps;

            public DatabaseManager DatabaseManager;

            public void AddTableItem(string table)
            {
                FileOps.Engine.m_remover?.AddDatabaseItem(table, FileOps.FileType, DatabaseManager);
            }
        }
    }
}
