// Stand-in for the host platform's Terrasoft.* API, written from the callers in src/; runs real SQL on PostgreSQL.
namespace Terrasoft.Core.DB
{
	using System.Collections.Generic;
	using System.Data;
	using System.Linq;
	using Terrasoft.Core;

	public class Select : Query
	{
		private readonly List<KeyValuePair<string, string>> _columns = new List<KeyValuePair<string, string>>();
		private readonly List<KeyValuePair<string, QueryCondition>> _joins = new List<KeyValuePair<string, QueryCondition>>();
		private int? _top;

		public Select(UserConnection userConnection)
			: base(userConnection)
		{
		}

		internal string TableName { get; private set; }

		public Select Column(string columnName)
		{
			_columns.Add(new KeyValuePair<string, string>(columnName, null));
			return this;
		}

		public Select As(string alias)
		{
			_columns[_columns.Count - 1] = new KeyValuePair<string, string>(_columns[_columns.Count - 1].Key, alias);
			return this;
		}

		public Select Top(int count)
		{
			_top = count;
			return this;
		}

		public Select From(string tableName)
		{
			TableName = tableName;
			return this;
		}

		public Join InnerJoin(string tableName)
		{
			return new Join(this, tableName);
		}

		/// <summary>
		/// PostgreSQL readers never wait for writers, so there is no hint to give.
		/// </summary>
		public void SpecifyNoLockHints(bool value)
		{
		}

		public IDataReader ExecuteReader(DBExecutor dbExecutor)
		{
			return dbExecutor.ExecuteReader(GetSqlText(), Parameters);
		}

		/// <summary>
		/// The first column of the first row, or default(T) for no row or NULL.
		/// </summary>
		public T ExecuteScalar<T>()
		{
			using (var dbExecutor = UserConnection.EnsureDBConnection())
			using (var dataReader = ExecuteReader(dbExecutor))
			{
				return dataReader.Read() && !dataReader.IsDBNull(0) ? (T)dataReader.GetValue(0) : default(T);
			}
		}

		internal QueryCondition AddJoin(string tableName, QueryColumnExpression leftExpression)
		{
			var condition = new QueryCondition(this, leftExpression);
			_joins.Add(new KeyValuePair<string, QueryCondition>(tableName, condition));
			return condition;
		}

		/// <summary>
		/// The select list, each column taken from the From table.
		/// </summary>
		internal string ColumnsSql()
		{
			return string.Join(", ", _columns.Select(column => Quote(TableName) + "." + Quote(column.Key)
				+ (column.Value == null ? "" : " AS " + Quote(column.Value))));
		}

		internal override string GetSqlText()
		{
			var joins = _joins.Select(join => " INNER JOIN " + Quote(join.Key) + " ON " + join.Value.ToSql());
			return "SELECT " + ColumnsSql() + " FROM " + Quote(TableName) + string.Concat(joins) + WhereSql()
				+ (_top == null ? "" : " LIMIT " + _top);
		}
	}
}
