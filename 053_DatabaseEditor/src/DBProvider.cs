namespace DatabaseEditor
{
    /// <summary>
    /// Which ADO API provider library to use
    /// </summary>
    public enum DBProvider
    {
        /// <summary>
        /// SqlClient - for SQL Server databases
        /// </summary>
        SqlClient,

        /// <summary>
        /// OracleClient - for Oracle databases (needs Oracle drivers installed)
        /// </summary>
        OracleClient,

        /// <summary>
        /// OleDB - for Microsoft Access (.mdb) databases, or others generically
        /// </summary>
        OleDB,

        /// <summary>
        /// Odbc - for various databases through ODBC drivers
        /// </summary>
        Odbc,

        /// <summary>
        /// PostgresSQL - for PostgreSQL databases
        /// </summary>
        PostgresSQL,

        /// <summary>
        /// MySQL - for MySQL databases
        /// </summary>
        MySQL
    }
}
