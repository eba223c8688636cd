// Stand-in for Microsoft.Data.ConnectionUI (the Data Connection Dialog and its configuration
// sample; outside library, not served by NuGet here): only the members this product calls.
// The data sources, providers and the chosen connection string are kept for real; the dialog is
// a plain form with one box for the connection string.
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace Microsoft.Data.ConnectionUI
{
    public class DataProvider
    {
        public static readonly DataProvider SqlDataProvider = new DataProvider("System.Data.SqlClient", "SqlClient");
        public static readonly DataProvider OracleDataProvider = new DataProvider("Oracle.ManagedDataAccess.Client", "OracleClient");
        public static readonly DataProvider OleDBDataProvider = new DataProvider("System.Data.OleDb", "OleDB");
        public static readonly DataProvider OdbcDataProvider = new DataProvider("System.Data.Odbc", "Odbc");
        public static readonly DataProvider PostgresSQLDataProvider = new DataProvider("PostgresSQL", "PostgresSQL");

        public DataProvider(string name, string displayName)
        {
            Name = name;
            DisplayName = displayName;
        }

        public string Name { get; }
        public string DisplayName { get; }

        public override string ToString() => DisplayName;
    }

    public class DataSource
    {
        public static readonly DataSource SqlDataSource = new DataSource("MicrosoftSqlServer", "Microsoft SQL Server", DataProvider.SqlDataProvider, DataProvider.OleDBDataProvider, DataProvider.OdbcDataProvider);
        public static readonly DataSource SqlFileDataSource = new DataSource("MicrosoftSqlServerFile", "Microsoft SQL Server Database File", DataProvider.SqlDataProvider);
        public static readonly DataSource OracleDataSource = new DataSource("Oracle", "Oracle Database", DataProvider.OracleDataProvider, DataProvider.OleDBDataProvider);
        public static readonly DataSource AccessDataSource = new DataSource("MicrosoftAccess", "Microsoft Access Database File", DataProvider.OleDBDataProvider);
        public static readonly DataSource OdbcDataSource = new DataSource("OdbcDsn", "Microsoft ODBC Data Source", DataProvider.OdbcDataProvider);
        public static readonly DataSource PostgresDataSourceSQL = new DataSource("PostgresSQL", "PostgreSQL", DataProvider.PostgresSQLDataProvider);

        public DataSource(string name, string displayName, params DataProvider[] providers)
        {
            Name = name;
            DisplayName = displayName;
            Providers = new List<DataProvider>(providers);
        }

        /// <summary>The source of no given kind: any provider may be used with it.</summary>
        public static DataSource CreateUnspecified()
        {
            return new DataSource(null, "<other>", DataProvider.SqlDataProvider, DataProvider.OracleDataProvider, DataProvider.OleDBDataProvider, DataProvider.OdbcDataProvider, DataProvider.PostgresSQLDataProvider);
        }

        public string Name { get; }
        public string DisplayName { get; }
        public ICollection<DataProvider> Providers { get; }
        public DataProvider DefaultProvider => Providers.Count > 0 ? ((List<DataProvider>)Providers)[0] : null;

        public override string ToString() => DisplayName;
    }

    public class DataConnectionDialog : Form
    {
        private readonly TextBox _connectionString = new TextBox { Dock = DockStyle.Top };
        private DataSource _selectedDataSource;

        public DataConnectionDialog()
        {
            Text = "Connection Properties";
            Width = 480;
            Height = 130;
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Bottom };
            Controls.Add(_connectionString);
            Controls.Add(cancel);
            Controls.Add(ok);
            AcceptButton = ok;
            CancelButton = cancel;
        }

        public ICollection<DataSource> DataSources { get; } = new List<DataSource>();

        public DataSource UnspecifiedDataSource { get; } = DataSource.CreateUnspecified();

        /// <summary>Choosing a source also chooses its default provider.</summary>
        public DataSource SelectedDataSource
        {
            get { return _selectedDataSource; }
            set
            {
                _selectedDataSource = value;
                SelectedDataProvider = value?.DefaultProvider;
            }
        }

        public DataProvider SelectedDataProvider { get; set; }

        public string ConnectionString
        {
            get { return _connectionString.Text; }
            set { _connectionString.Text = value ?? ""; }
        }

        public static DialogResult Show(DataConnectionDialog dialog)
        {
            return Show(dialog, null);
        }

        public static DialogResult Show(DataConnectionDialog dialog, IWin32Window owner)
        {
            if (dialog.SelectedDataSource == null)
                dialog.SelectedDataSource = dialog.UnspecifiedDataSource;
            return dialog.ShowDialog(owner);
        }
    }

    /// <summary>Fills a dialog with the data sources this product offers.</summary>
    public class DataConnectionConfiguration
    {
        private const string ConfigFileName = "DataConnection.xml";

        public DataConnectionConfiguration(string path)
        {
            FullFilePath = string.IsNullOrEmpty(path) ? ConfigFileName : Path.GetFullPath(Path.Combine(path, ConfigFileName));
        }

        public string FullFilePath { get; }

        public void LoadConfiguration(DataConnectionDialog dialog)
        {
            dialog.DataSources.Add(DataSource.SqlDataSource);
            dialog.DataSources.Add(DataSource.SqlFileDataSource);
            dialog.DataSources.Add(DataSource.OracleDataSource);
            dialog.DataSources.Add(DataSource.AccessDataSource);
            dialog.DataSources.Add(DataSource.OdbcDataSource);
            dialog.DataSources.Add(DataSource.PostgresDataSourceSQL);
        }
    }
}
