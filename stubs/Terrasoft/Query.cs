// Stand-in for the host platform's Terrasoft.* API, written from the callers in src/; runs real SQL on PostgreSQL.
namespace Terrasoft.Core.DB
{
	using System.Collections.Generic;
	using System.Linq;
	using Terrasoft.Core;

	/// <summary>
	/// Base of Select, Insert and Update: their conditions, joined with AND, and their parameters,
	/// named P0, P1, ... where the caller gave no name.
	/// </summary>
	public abstract class Query
	{
		private readonly List<QueryCondition> _conditions = new List<QueryCondition>();

		protected Query(UserConnection userConnection)
		{
			UserConnection = userConnection;
		}

		protected UserConnection UserConnection { get; }

		public QueryParameterCollection Parameters { get; } = new QueryParameterCollection();

		public QueryCondition Where(string columnName)
		{
			var condition = new QueryCondition(this, new QueryColumnExpression(columnName));
			_conditions.Add(condition);
			return condition;
		}

		/// <summary>
		/// Parameters are collected as they are attached, so nothing is left to do here.
		/// </summary>
		public void InitializeParameters()
		{
		}

		public int Execute()
		{
			using (var dbExecutor = UserConnection.EnsureDBConnection())
			using (var dataReader = dbExecutor.ExecuteReader(GetSqlText(), Parameters))
			{
				return dataReader.RecordsAffected;
			}
		}

		internal static string Quote(string name)
		{
			return "\"" + name + "\"";
		}

		internal abstract string GetSqlText();

		internal void AddParameter(QueryParameter parameter)
		{
			if (parameter.Name == null)
			{
				parameter.Name = "P" + Parameters.Count;
			}
			if (!Parameters.Contains(parameter))
			{
				Parameters.Add(parameter);
			}
		}

		internal string WhereSql(params QueryCondition[] extraConditions)
		{
			var conditions = _conditions.Concat(extraConditions).Select(condition => condition.ToSql()).ToList();
			return conditions.Count == 0 ? "" : " WHERE " + string.Join(" AND ", conditions);
		}
	}
}
