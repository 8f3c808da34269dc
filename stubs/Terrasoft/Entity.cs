// Stand-in for the host platform's Terrasoft.* API, written from the callers in src/; runs real SQL on PostgreSQL.
namespace Terrasoft.Core.Entities
{
	using System;
	using System.Collections.Generic;
	using Terrasoft.Core;
	using Terrasoft.Core.DB;

	/// <summary>
	/// One row of the table named by the schema, keyed by its Id column.
	/// </summary>
	public class Entity
	{
		private readonly Dictionary<string, object> _values = new Dictionary<string, object>();
		private readonly string _schemaName;

		public Entity(UserConnection userConnection, string schemaName)
		{
			UserConnection = userConnection;
			_schemaName = schemaName;
		}

		public UserConnection UserConnection { get; }

		public EntitySchema Schema { get; } = new EntitySchema();

		public Guid PrimaryColumnValue => GetTypedColumnValue<Guid>("Id");

		/// <summary>
		/// Reads the row and its columns; a lookup column such as "User" keeps its value in "UserId".
		/// </summary>
		public bool FetchFromDB(Guid id)
		{
			var sqlText = "SELECT * FROM " + Query.Quote(_schemaName) + " WHERE \"Id\" = @Id";
			using (var dbExecutor = UserConnection.EnsureDBConnection())
			using (var dataReader = dbExecutor.ExecuteReader(sqlText, new QueryParameterCollection { new QueryParameter("Id", id) }))
			{
				if (!dataReader.Read())
				{
					return false;
				}
				for (var i = 0; i < dataReader.FieldCount; i++)
				{
					var name = dataReader.GetName(i);
					_values[name] = dataReader.GetValue(i);
					var isLookup = name != "Id" && name.EndsWith("Id");
					Schema.Columns.Add(new EntitySchemaColumn(isLookup ? name.Substring(0, name.Length - 2) : name, name));
				}
				return true;
			}
		}

		public T GetTypedColumnValue<T>(string columnValueName)
		{
			return _values.TryGetValue(columnValueName, out var value) && value != DBNull.Value ? (T)value : default(T);
		}
	}
}
