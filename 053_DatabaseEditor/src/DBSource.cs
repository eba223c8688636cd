namespace DatabaseEditor
{
    /// <summary>
    /// Database source place
    /// </summary>
    public enum DBSource
    {
        /// <summary>
        /// SQL Server database
        /// </summary>
        SqlServer,

        /// <summary>
        /// Microsoft SQL Server database file - uses LocalDB server, must have SQL Server installed
        /// </summary>
        SqlServerFile,

        /// <summary>
        /// Oracle database
        /// </summary>
        Oracle,

        /// <summary>
        /// Microsoft Access database - uses OLEDB client to read the database file
        /// </summary>
        Access,

        /// <summary>
        /// via ODBC, for other databases
        /// </summary>
        Odbc,

        /// <summary>
        /// PostgresSQL database
        /// </summary>
        PostgresSQL,

        /// <summary>
        /// Leaves it up to the user to select a DBSource to use
        /// </summary>
        Unspecified
    }
}
