namespace Kernel.DataBaseHelper
{
    /// <summary>
    /// The data sources a project's database connection names.
    /// </summary>
    public enum DataBaseType
    {
        MicrosoftAccess,
        SqlServer,
        MySQL,
        PostgresSQL,
        Oracle,
        Odbc,
        OdbcDsn
    }
}
