// Stand-in for Mono's old SQLite client (Mono.Data.SqliteClient), which no registry serves:
// a SqliteConnection that takes the game's "URI=file:PATH" string and hands on to Microsoft.Data.Sqlite.
namespace Mono.Data.SqliteClient {
	public class SqliteConnection : Microsoft.Data.Sqlite.SqliteConnection {
		public SqliteConnection (string uri) : base ("Data Source=" + uri.Substring ("URI=file:".Length)) {
		}
	}
}
