// Stand-in for the host platform's Terrasoft.* API, written from the callers in src/; runs real SQL on PostgreSQL.
namespace Terrasoft.Core.DB
{
	using System;

	public class DBEngine
	{
		/// <summary>
		/// One recursive query: the rows meeting the select's conditions and the starting condition,
		/// then level by level those meeting the select's conditions whose parent column holds a
		/// found row's primary column. Parameters are referenced by name; no depth limit is supported.
		/// </summary>
		public string GetQuerySqlText(Select select, HierarchicalSelectOptions options)
		{
			if (options.MaxDepthParameter?.Value != null)
			{
				throw new NotSupportedException("The stand-in has no depth limit.");
			}
			var start = options.StartingPrimaryColumnCondition;
			start.Parameters.ForEach(select.AddParameter);
			var table = Query.Quote(select.TableName);
			return "WITH RECURSIVE \"Hierarchy\" AS ("
				+ "SELECT " + select.ColumnsSql() + " FROM " + table + select.WhereSql(start)
				+ " UNION SELECT " + select.ColumnsSql() + " FROM " + table + " INNER JOIN \"Hierarchy\" ON "
				+ table + "." + Query.Quote(options.ParentColumnName) + " = \"Hierarchy\"." + Query.Quote(options.PrimaryColumnName)
				+ select.WhereSql() + ") SELECT * FROM \"Hierarchy\"";
		}
	}
}
