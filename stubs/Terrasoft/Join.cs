// Stand-in for the host platform's Terrasoft.* API, written from the callers in src/; runs real SQL on PostgreSQL.
namespace Terrasoft.Core.DB
{
	public class Join
	{
		private readonly Select _select;
		private readonly string _tableName;

		internal Join(Select select, string tableName)
		{
			_select = select;
			_tableName = tableName;
		}

		public QueryCondition On(string tableName, string columnName)
		{
			return _select.AddJoin(_tableName, new QueryColumnExpression(tableName, columnName));
		}
	}
}
