// Stand-in for the host platform's Terrasoft.* API, written from the callers in src/; runs real SQL on PostgreSQL.
namespace Terrasoft.Common
{
	using System;
	using System.Data;

	public static class DataReaderExtensions
	{
		public static T GetColumnValue<T>(this IDataReader dataReader, string columnName)
		{
			var value = dataReader[columnName];
			return value == DBNull.Value ? default(T) : (T)value;
		}
	}
}
