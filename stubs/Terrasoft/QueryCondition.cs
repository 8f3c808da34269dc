// Stand-in for the host platform's Terrasoft.* API, written from the callers in src/; runs real SQL on PostgreSQL.
namespace Terrasoft.Core.DB
{
	using System.Collections.Generic;
	using System.Linq;

	/// <summary>
	/// LeftExpression compared with parameters or with another column; the comparison returns the
	/// query the condition belongs to.
	/// </summary>
	public class QueryCondition
	{
		private readonly Query _query;
		private string _operator;
		private QueryColumnExpression _rightExpression;

		internal QueryCondition(Query query, QueryColumnExpression leftExpression)
		{
			_query = query;
			LeftExpression = leftExpression;
		}

		public QueryColumnExpression LeftExpression { get; set; }

		internal List<QueryParameter> Parameters { get; } = new List<QueryParameter>();

		public Query IsEqual(QueryParameter parameter)
		{
			return Compare(" = ", parameter);
		}

		public Query IsEqual(string tableName, string columnName)
		{
			_operator = " = ";
			_rightExpression = new QueryColumnExpression(tableName, columnName);
			return _query;
		}

		public Query In(params QueryParameter[] parameters)
		{
			return Compare(" IN ", parameters);
		}

		private Query Compare(string comparison, params QueryParameter[] parameters)
		{
			_operator = comparison;
			foreach (var parameter in parameters)
			{
				Parameters.Add(parameter);
				_query?.AddParameter(parameter);
			}
			return _query;
		}

		internal string ToSql()
		{
			var names = Parameters.Select(parameter => "@" + parameter.Name);
			var right = _rightExpression != null ? _rightExpression.ToSql()
				: _operator == " IN " ? "(" + string.Join(", ", names) + ")"
				: names.Single();
			return LeftExpression.ToSql() + _operator + right;
		}
	}
}
