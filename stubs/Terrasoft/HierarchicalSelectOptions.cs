// Stand-in for the host platform's Terrasoft.* API, written from the callers in src/; runs real SQL on PostgreSQL.
namespace Terrasoft.Core.DB
{
	public class HierarchicalSelectOptions
	{
		public string PrimaryColumnName { get; set; }
		public string ParentColumnName { get; set; }
		public HierarchicalSelectType SelectType { get; set; }
		public QueryParameter MaxDepthParameter { get; set; }
		/// <summary>
		/// Which rows the hierarchy starts from; the caller sets its LeftExpression and compares it.
		/// </summary>
		public QueryCondition StartingPrimaryColumnCondition { get; } = new QueryCondition(null, null);
	}
}
