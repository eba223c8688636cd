using DatabaseEditor;
using DatabaseEngine;
using Kernel.Engine;
using Kernel.Helpers;
using Kernel.Tag;
using Npgsql;
using Xunit;
using static Tests.TestProject;

namespace Tests
{
	/// <summary>
	/// The database engine as the runtime starts it, against the PostgreSQL server on 127.0.0.1
	/// (user postgres, no password; PGPORT overrides the port 5432): database documents saved in
	/// the project's "Driver/Database" folder, tags addressed to them as "Database", group
	/// "Database/&lt;document&gt;", item "&lt;query&gt;/&lt;key&gt;".
	/// </summary>
	public class DatabaseTests
	{
		private static readonly string Server = "Host=127.0.0.1;Port=" + (Environment.GetEnvironmentVariable("PGPORT") ?? "5432") + ";Username=postgres;Database=postgres";

		private static object Sql(string text, params (string Name, object Value)[] args)
		{
			using var connection = new NpgsqlConnection(Server);
			connection.Open();
			using var command = new NpgsqlCommand(text, connection);
			foreach (var a in args)
				command.Parameters.AddWithValue(a.Name, a.Value);
			return command.ExecuteScalar();
		}

		/// <summary>
		/// A document with one table query "q1" on the key and value columns of the table, saved as
		/// the editor saves it.
		/// </summary>
		private static void SaveDocument(string name, Actions action, string connectionString, string table, string statusTag = null)
		{
			var doc = new DBDocument();
			doc.Editor = new DBEditor();
			doc.Path = Path.Combine(Paths.DatabasePath, name + ".db");
			doc.IsDriverDevice = false;
			doc.SelectedSource = DBSource.PostgresSQL;
			doc.SelectedProvider = DBProvider.PostgresSQL;
			doc.ConnectionString = connectionString;
			doc.Action = action;
			doc.StatusRead = statusTag;
			var query = new DBQuery(doc);
			query.Name = "q1";
			query.Table = table;
			query.ConfigColumn1 = "TagKey";
			query.ConfigColumn2 = "TagValue";
			doc.AddQuery(query);
			doc.SaveForced();
		}

		private static ITag Tag(string name, string comm)
		{
			var tag = (ITag)TagManager.GetRuntimeTagFromTagName(name);
			tag.Comm.ValueString = comm;
			return tag;
		}

		/// <summary>
		/// A write document updates the row of its key with the tag's new value (the value goes as
		/// a parameter), a read document sets its tag from the row of its key, and a document with
		/// a wrong connection string reports the failure in its status tag and gives its tag the
		/// quality "not connected" (8).
		/// </summary>
		[Fact]
		public void EngineWritesATagToItsRowReadsARowIntoATagAndReportsAFailedConnection()
		{
			string table = "DbTest" + Guid.NewGuid().ToString("N").Substring(0, 8);
			var engine = new DBEngine();
			try
			{
				Sql("CREATE TABLE \"" + table + "\" (\"TagKey\" text PRIMARY KEY, \"TagValue\" integer)");
				Sql("INSERT INTO \"" + table + "\" VALUES (@k1, @v1), (@k2, @v2)", ("k1", "K1"), ("v1", 0), ("k2", "K2"), ("v2", 99));

				StartRuntime("Out", "In", "Lost", "Status");

				SaveDocument("W", Actions.Write, Server, table);
				SaveDocument("R", Actions.Read, Server, table);
				SaveDocument("E", Actions.Read, "Host=127.0.0.1;Port=1;Username=postgres;Database=postgres;Timeout=2", table, "Status");
				ITag output = Tag("Out", "Database\tDatabase/W\tq1/K1");
				ITag input = Tag("In", "Database\tDatabase/R\tq1/K2");
				ITag lost = Tag("Lost", "Database\tDatabase/E\tq1/K2");
				ITag status = (ITag)TagManager.GetRuntimeTagFromTagName("Status");

				engine.Run(EngType.Passive);
				engine.ProcessTasks();
				output.Value.Value = 42;
				engine.ProcessEvents();

				Assert.Equal(42, Convert.ToInt32(Sql("SELECT \"TagValue\" FROM \"" + table + "\" WHERE \"TagKey\" = @k", ("k", "K1"))));
				Assert.Equal(99, input.Value.ValueInt);
				Assert.Equal(192, input.Quality.ValueInt);
				Assert.Equal(8, lost.Quality.ValueInt);
				Assert.Equal(1, status.Value.ValueInt);

				// A tag renamed in a document's Enable is rewritten on the line that holds it.
				var renamed = new DBDocument { Editor = new DBEditor(), Enable = "1 == 1 &&\n@In > 0" };
				renamed.GetTagReferences("In", false, true, true, "Depth");
				Assert.Equal("1 == 1 &&\n@Depth > 0", renamed.Enable);
			}
			finally
			{
				engine.Stop();
				CloseRuntime();
				try { Sql("DROP TABLE IF EXISTS \"" + table + "\""); } catch (NpgsqlException) { }
			}
		}

		/// <summary>
		/// A read tag whose row goes missing gets quality 0; when the row comes back with the
		/// same value, the tag gets its good quality (192) back.
		/// </summary>
		[Fact]
		public void ReadTagGetsItsQualityBackWhenItsRowReturnsWithTheSameValue()
		{
			string table = "DbTest" + Guid.NewGuid().ToString("N").Substring(0, 8);
			var engine = new DBEngine();
			try
			{
				Sql("CREATE TABLE \"" + table + "\" (\"TagKey\" text PRIMARY KEY, \"TagValue\" integer)");
				Sql("INSERT INTO \"" + table + "\" VALUES (@k, @v)", ("k", "K2"), ("v", 99));

				StartRuntime("In");
				SaveDocument("R", Actions.Read, Server, table);
				ITag input = Tag("In", "Database\tDatabase/R\tq1/K2");

				engine.Run(EngType.Passive);
				engine.ProcessTasks();
				Assert.Equal(99, input.Value.ValueInt);
				Assert.Equal(192, input.Quality.ValueInt);

				// The query reads once per poll period (1 s), so each step polls.
				Sql("DELETE FROM \"" + table + "\" WHERE \"TagKey\" = @k", ("k", "K2"));
				Assert.True(Poll.WaitFor(() => { engine.ProcessTasks(); return input.Quality.ValueInt == 0; }, 10000));

				Sql("INSERT INTO \"" + table + "\" VALUES (@k, @v)", ("k", "K2"), ("v", 99));
				Assert.True(Poll.WaitFor(() => { engine.ProcessTasks(); return input.Quality.ValueInt == 192; }, 5000));
				Assert.Equal(99, input.Value.ValueInt);
			}
			finally
			{
				engine.Stop();
				CloseRuntime();
				try { Sql("DROP TABLE IF EXISTS \"" + table + "\""); } catch (NpgsqlException) { }
			}
		}

		/// <summary>
		/// A partial-match rename in a document's Enable replaces the matched text inside the tag
		/// and keeps the rest of the expression.
		/// </summary>
		[Fact]
		public void PartialMatchRenameReplacesOnlyTheMatchedTextInEnable()
		{
			var doc = new DBDocument { Editor = new DBEditor(), Enable = "@Tank1Level > 1" };
			doc.GetTagReferences("*Level", false, false, true, "Height");
			Assert.Equal("@Tank1Height > 1", doc.Enable);
		}
	}
}
