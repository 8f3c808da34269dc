// Stand-in for the host platform's Terrasoft.* API, written from the callers in src/; runs real SQL on PostgreSQL.
namespace Terrasoft.Core.DB
{
	public class QueryColumnExpression
	{
		private readonly string _tableName;
		private readonly string _columnName;

		public QueryColumnExpression(string columnName)
			: this(null, columnName)
		{
		}

		internal QueryColumnExpression(string tableName, string columnName)
		{
			_tableName = tableName;
			_columnName = columnName;
		}

		internal string ToSql()
		{
			return (_tableName == null ? "" : Query.Quote(_tableName) + ".") + Query.Quote(_columnName);
		}
	}
}
