// Stand-in for the host platform's Terrasoft.* API, written from the callers in src/; runs real SQL on PostgreSQL.
namespace Terrasoft.Core.DB
{
	using System.Collections.Generic;

	public class QueryParameterCollection : List<QueryParameter>
	{
		public QueryParameter GetByName(string name)
		{
			return Find(parameter => parameter.Name == name);
		}
	}
}
