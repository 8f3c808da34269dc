// Stand-in for the host platform's Terrasoft.* API, written from the callers in src/; runs real SQL on PostgreSQL.
namespace Terrasoft.Core.DB
{
	using System.Collections.Generic;
	using System.Linq;
	using Terrasoft.Core;

	public class Insert : Query
	{
		private readonly List<KeyValuePair<string, QueryParameter>> _values = new List<KeyValuePair<string, QueryParameter>>();
		private string _tableName;

		public Insert(UserConnection userConnection)
			: base(userConnection)
		{
		}

		public Insert Into(string tableName)
		{
			_tableName = tableName;
			return this;
		}

		public Insert Set(string columnName, QueryParameter value)
		{
			AddParameter(value);
			_values.Add(new KeyValuePair<string, QueryParameter>(columnName, value));
			return this;
		}

		internal override string GetSqlText()
		{
			return "INSERT INTO " + Quote(_tableName) + " (" + string.Join(", ", _values.Select(value => Quote(value.Key)))
				+ ") VALUES (" + string.Join(", ", _values.Select(value => "@" + value.Value.Name)) + ")";
		}
	}
}
