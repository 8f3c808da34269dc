// Stand-in for the host platform's Terrasoft.* API, written from the callers in src/; runs real SQL on PostgreSQL.
namespace Terrasoft.Core.Entities
{
	using System.Collections.Generic;

	public class EntitySchemaColumnCollection : List<EntitySchemaColumn>
	{
		public EntitySchemaColumn FindByName(string name)
		{
			return Find(column => column.Name == name);
		}
	}
}
