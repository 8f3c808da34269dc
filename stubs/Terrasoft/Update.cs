// Stand-in for the host platform's Terrasoft.* API, written from the callers in src/; runs real SQL on PostgreSQL.
namespace Terrasoft.Core.DB
{
	using System.Collections.Generic;
	using System.Linq;
	using Terrasoft.Core;

	public class Update : Query
	{
		private readonly List<KeyValuePair<string, QueryParameter>> _values = new List<KeyValuePair<string, QueryParameter>>();
		private readonly string _tableName;

		public Update(UserConnection userConnection, string tableName)
			: base(userConnection)
		{
			_tableName = tableName;
		}

		public Update Set(string columnName, QueryParameter value)
		{
			AddParameter(value);
			_values.Add(new KeyValuePair<string, QueryParameter>(columnName, value));
			return this;
		}

		internal override string GetSqlText()
		{
			return "UPDATE " + Quote(_tableName) + " SET "
				+ string.Join(", ", _values.Select(value => Quote(value.Key) + " = @" + value.Value.Name)) + WhereSql();
		}
	}
}
