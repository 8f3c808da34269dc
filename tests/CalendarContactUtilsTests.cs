/*
 * Runs CalendarContactUtils against the live database through Db. Each test inserts its own units,
 * contacts and calendars under fresh Guids, then fetches the saved row as the host would. It then
 * checks which contacts' CalendarId changed. The cases cover a calendar tied to a user, to a role
 * with child roles, and to no one. They also cover a user joining a role, a membership row without
 * a role, and the child-unit list.
 */
namespace Talneren.Calendar.BpmOnline.Tests
{
	using System;
	using Xunit;

	public class CalendarContactUtilsTests
	{
		/// <summary>
		/// These are SysAdminUnitTypeValue values as stored in the SysAdminUnit rows that the tests
		/// create.
		/// </summary>
		private const int Department = 1, Team = 3, FunctionalRole = 6, User = 4;

		[Fact]
		public void UsersCalendarReplacesTheOneItsContactHad()
		{
			var contactId = Db.NewUserWithContact(out var userId, calendarId: Db.NewCalendar());
			// The calendar's UserId is the user's unit id. The contact already holds another
			// calendar, so this checks replacement rather than filling an empty value.
			var calendarId = Db.NewCalendar(userId);

			CalendarContactUtils.SetCalendarForContacts(Db.Fetch("Calendar", calendarId));

			Assert.Equal(calendarId, Db.CalendarOf(contactId));
		}

		[Fact]
		public void RolesCalendarReachesContactsInChildRolesAndSkipsThoseWithACalendarOrNoContact()
		{
			var roleId = Db.NewUnit(Department);
			var childRoleId = Db.NewUnit(Team, roleId);
			var ownCalendarId = Db.NewCalendar();
			var inRole = Db.NewUserWithContact(out _, roleId);
			var inChild = Db.NewUserWithContact(out _, childRoleId);
			// This contact already has its own calendar and must keep it, even though its role is
			// reached.
			var withCalendar = Db.NewUserWithContact(out _, childRoleId, ownCalendarId);
			// This contact belongs to an unrelated department, outside the role's hierarchy.
			var outside = Db.NewUserWithContact(out _, Db.NewUnit(Department));
			// A user unit without a contact sits in the child role, and the handler must pass over
			// it without failing.
			Db.NewUserInRole(Db.NewUnit(User), childRoleId);
			var calendarId = Db.NewCalendar(roleId);

			CalendarContactUtils.SetCalendarForContacts(Db.Fetch("Calendar", calendarId));

			Assert.Equal(calendarId, Db.CalendarOf(inRole));
			Assert.Equal(calendarId, Db.CalendarOf(inChild));
			Assert.Equal(ownCalendarId, Db.CalendarOf(withCalendar));
			Assert.Null(Db.CalendarOf(outside));
		}

		[Fact]
		public void CalendarWithoutUserChangesNothing()
		{
			var contactId = Db.NewUserWithContact(out _, Db.NewUnit(Department));

			// This calendar's UserId is NULL.
			CalendarContactUtils.SetCalendarForContacts(Db.Fetch("Calendar", Db.NewCalendar()));

			Assert.Null(Db.CalendarOf(contactId));
		}

		[Fact]
		public void UserAddedToARoleGetsTheRolesCalendar()
		{
			var roleId = Db.NewUnit(Department);
			var calendarId = Db.NewCalendar(roleId);
			var contactId = Db.NewUserWithContact(out var userId);
			var rowId = Db.NewUserInRole(userId, roleId);

			CalendarContactUtils.SetCalendarForUserInGroup(Db.Fetch("SysUserInRole", rowId));

			Assert.Equal(calendarId, Db.CalendarOf(contactId));
		}

		/// <summary>
		/// Without the check, the empty role id would find a calendar pointing at the empty Guid.
		/// </summary>
		[Fact]
		public void IncompleteUserInRoleRowChangesNothing()
		{
			Db.NewCalendar(Guid.Empty);
			var contactId = Db.NewUserWithContact(out var userId);
			var rowId = Guid.NewGuid();
			// The membership row leaves SysRoleId NULL.
			Db.Scalar("INSERT INTO \"SysUserInRole\" (\"Id\", \"SysUserId\") VALUES (@p0, @p1)", rowId, userId);

			CalendarContactUtils.SetCalendarForUserInGroup(Db.Fetch("SysUserInRole", rowId));

			Assert.Null(Db.CalendarOf(contactId));
		}

		[Fact]
		public void ChildAdminUnitsStartWithTheRoleAndLeaveOutUsers()
		{
			var roleId = Db.NewUnit(Department);
			var teamId = Db.NewUnit(Team, roleId);
			var functionalRoleId = Db.NewUnit(FunctionalRole, teamId);
			Db.NewUnit(User, roleId);
			// A team under another department must not appear.
			Db.NewUnit(Team, Db.NewUnit(Department));

			var units = CalendarContactUtils.GetChildAdminUnits(roleId.ToString(), Db.UserConnection);

			// Assert.Equal on arrays also compares order. The role comes first, then its team,
			// then the functional role under that team, one level after another.
			Assert.Equal(new[] { roleId, teamId, functionalRoleId }, units.ToArray());
		}
	}
}
