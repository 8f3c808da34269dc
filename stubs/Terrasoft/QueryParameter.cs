// Stand-in for the host platform's Terrasoft.* API, written from the callers in src/; runs real SQL on PostgreSQL.
namespace Terrasoft.Core.DB
{
	using System;

	/// <summary>
	/// A value sent with a query and referenced in its text as @Name.
	/// </summary>
	public class QueryParameter
	{
		public QueryParameter()
		{
		}

		public QueryParameter(string name, object value)
		{
			Name = name;
			Value = value;
		}

		public string Name { get; set; }
		public object Value { get; set; }
		/// <summary>
		/// "Integer" and "Guid" convert Value to that type when it is sent.
		/// </summary>
		public string ValueTypeName { get; set; }

		internal object GetSentValue()
		{
			if (Value == null)
			{
				return DBNull.Value;
			}
			switch (ValueTypeName)
			{
				case "Integer":
					return Convert.ToInt32(Value);
				case "Guid":
					return new Guid(Value.ToString());
				default:
					return Value;
			}
		}
	}
}
