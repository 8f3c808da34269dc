// Stand-in for the host platform's Terrasoft.* API, written from the callers in src/; runs real SQL on PostgreSQL.
namespace Terrasoft.Core.DB
{
	using System.Collections;
	using System.Linq;

	public static class Column
	{
		public static QueryParameter Parameter(object value)
		{
			return new QueryParameter(null, value);
		}

		public static QueryParameter Parameter(object value, string name)
		{
			return new QueryParameter(name, value);
		}

		public static QueryParameter[] Parameters(IEnumerable values)
		{
			return values.Cast<object>().Select(value => Parameter(value)).ToArray();
		}
	}
}
