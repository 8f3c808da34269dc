// Stand-in for the host platform's Terrasoft.* API, written from the callers in src/; runs real SQL on PostgreSQL.
namespace Terrasoft.Core
{
	using Terrasoft.Core.DB;

	public class UserConnection
	{
		private readonly string _connectionString;

		public UserConnection(string connectionString)
		{
			_connectionString = connectionString;
		}

		public DBEngine DBEngine { get; } = new DBEngine();

		public DBExecutor EnsureDBConnection()
		{
			return new DBExecutor(_connectionString);
		}
	}
}
