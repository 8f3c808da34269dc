namespace Talneren.Calendar.BpmOnline.Tests
{
	using System;
	using Npgsql;
	using Terrasoft.Core;
	using Terrasoft.Core.Entities;

	/// <summary>
	/// Inserts and reads the tests' own rows on the database that stubs/db made.
	/// </summary>
	internal static class Db
	{
		private static readonly string _connectionString = Environment.GetEnvironmentVariable("CALENDAR_DB")
			?? "Host=localhost;Username=postgres;Password=postgres;Database=calendar";

		public static UserConnection UserConnection { get; } = new UserConnection(_connectionString);

		/// <summary>
		/// Runs sql with values as @p0, @p1, ...; null values are sent as NULL.
		/// </summary>
		public static object Scalar(string sql, params object[] values)
		{
			using (var connection = new NpgsqlConnection(_connectionString))
			{
				connection.Open();
				using (var command = new NpgsqlCommand(sql, connection))
				{
					for (var i = 0; i < values.Length; i++)
					{
						command.Parameters.AddWithValue("p" + i, values[i] ?? DBNull.Value);
					}
					return command.ExecuteScalar();
				}
			}
		}

		public static Guid NewCalendar(Guid? userId = null)
		{
			var id = Guid.NewGuid();
			Scalar("INSERT INTO \"Calendar\" (\"Id\", \"UserId\") VALUES (@p0, @p1::uuid)", id, userId);
			return id;
		}

		public static Guid NewUnit(int type, Guid? parentRoleId = null)
		{
			var id = Guid.NewGuid();
			Scalar("INSERT INTO \"SysAdminUnit\" (\"Id\", \"Name\", \"ParentRoleId\", \"SysAdminUnitTypeValue\") VALUES (@p0, 'unit', @p1::uuid, @p2)",
				id, parentRoleId, type);
			return id;
		}

		/// <summary>
		/// A user unit with a contact holding calendarId, in the role when one is given; returns the contact.
		/// </summary>
		public static Guid NewUserWithContact(out Guid userId, Guid? roleId = null, Guid? calendarId = null)
		{
			var contactId = Guid.NewGuid();
			userId = Guid.NewGuid();
			Scalar("INSERT INTO \"Contact\" (\"Id\", \"CalendarId\") VALUES (@p0, @p1::uuid)", contactId, calendarId);
			Scalar("INSERT INTO \"SysAdminUnit\" (\"Id\", \"Name\", \"ContactId\", \"SysAdminUnitTypeValue\") VALUES (@p0, 'user', @p1, 4)",
				userId, contactId);
			if (roleId != null)
			{
				NewUserInRole(userId, roleId.Value);
			}
			return contactId;
		}

		/// <summary>
		/// A SysUserInRole row putting the user in the role; returns the row's id.
		/// </summary>
		public static Guid NewUserInRole(Guid userId, Guid roleId)
		{
			var id = Guid.NewGuid();
			Scalar("INSERT INTO \"SysUserInRole\" (\"Id\", \"SysUserId\", \"SysRoleId\") VALUES (@p0, @p1, @p2)", id, userId, roleId);
			return id;
		}

		public static Guid? CalendarOf(Guid contactId)
		{
			var value = Scalar("SELECT \"CalendarId\" FROM \"Contact\" WHERE \"Id\" = @p0", contactId);
			return value == DBNull.Value ? (Guid?)null : (Guid)value;
		}

		/// <summary>
		/// The saved row as the host hands it to the package.
		/// </summary>
		public static Entity Fetch(string schemaName, Guid id)
		{
			var entity = new Entity(UserConnection, schemaName);
			entity.FetchFromDB(id);
			return entity;
		}
	}
}
