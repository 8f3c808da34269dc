// Stand-in for the host platform's Terrasoft.* API, written from the callers in src/; runs real SQL on PostgreSQL.
namespace Terrasoft.Core.Entities
{
	public class EntitySchemaColumn
	{
		public EntitySchemaColumn(string name, string columnValueName)
		{
			Name = name;
			ColumnValueName = columnValueName;
		}

		public string Name { get; }
		public string ColumnValueName { get; }
	}
}
