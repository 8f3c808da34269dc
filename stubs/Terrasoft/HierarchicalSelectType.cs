// Stand-in for the host platform's Terrasoft.* API, written from the callers in src/; runs real SQL on PostgreSQL.
namespace Terrasoft.Core.DB
{
	public enum HierarchicalSelectType
	{
		Children
	}
}
