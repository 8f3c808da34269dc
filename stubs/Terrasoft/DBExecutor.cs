// Stand-in for the host platform's Terrasoft.* API, written from the callers in src/; runs real SQL on PostgreSQL.
namespace Terrasoft.Core.DB
{
	using System;
	using System.Data;
	using Npgsql;

	/// <summary>
	/// One open connection; readers it returns must be closed before it is disposed.
	/// </summary>
	public class DBExecutor : IDisposable
	{
		private readonly NpgsqlConnection _connection;

		internal DBExecutor(string connectionString)
		{
			_connection = new NpgsqlConnection(connectionString);
			_connection.Open();
		}

		public IDataReader ExecuteReader(string sqlText, QueryParameterCollection parameters)
		{
			var command = new NpgsqlCommand(sqlText, _connection);
			foreach (var parameter in parameters)
			{
				command.Parameters.AddWithValue(parameter.Name, parameter.GetSentValue());
			}
			return command.ExecuteReader();
		}

		public void Dispose()
		{
			_connection.Dispose();
		}
	}
}
