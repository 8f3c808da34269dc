/*
 * Command-line host for the calendar package. Main builds one UserConnection from the CALENDAR_DB
 * environment variable, or from a local PostgreSQL default, and picks a job by the first argument.
 * Load and copy go through CalendarStorage. The two saved jobs fetch a row with Saved and pass it
 * to a CalendarContactUtils handler, as the host does after a save. Exit codes are 0 on success, 1
 * for usage and 2 for a missing row.
 */
namespace Talneren.Calendar.BpmOnline.Example
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using Talneren.Calendar.Core;
	using Terrasoft.Core;
	using Terrasoft.Core.Entities;

	/// <summary>
	/// Does the host's part: creates the UserConnection and calls the package's jobs from the command line.
	/// </summary>
	public static class Program
	{
		public static int Main(string[] args)
		{
			var userConnection = new UserConnection(Environment.GetEnvironmentVariable("CALENDAR_DB")
				?? "Host=localhost;Username=postgres;Password=postgres;Database=calendar");
			var storage = new CalendarStorage(userConnection);
			// With no arguments the switch value is null and falls to the usage text. A known
			// command with the wrong argument count falls there too, because each case demands an
			// exact length.
			switch (args.Length > 0 ? args[0] : null)
			{
				case "load" when args.Length == 2:
					var calendar = storage.Load(Guid.Parse(args[1]));
					foreach (var day in calendar.Days)
					{
						Console.WriteLine($"{day.DayOfWeek} {day.Type}{Periods(day.WorkPeriods)}");
					}
					foreach (var dayOff in calendar.OffDays)
					{
						Console.WriteLine($"{dayOff.Date:yyyy-MM-dd} {dayOff.Type}{Periods(dayOff.WorkPeriods)}");
					}
					return 0;
				case "copy" when args.Length == 3:
					// The target is a fresh Calendar holding only the given id; the source is
					// loaded first so that its days exist to copy.
					storage.CopyCalendar(storage.Load(Guid.Parse(args[1])), new Calendar(Guid.Parse(args[2])));
					return 0;
				case "calendar-saved" when args.Length == 2:
					return Saved(userConnection, "Calendar", args[1], CalendarContactUtils.SetCalendarForContacts);
				case "user-in-role-saved" when args.Length == 2:
					return Saved(userConnection, "SysUserInRole", args[1], CalendarContactUtils.SetCalendarForUserInGroup);
				case "child-units" when args.Length == 2:
					foreach (var id in CalendarContactUtils.GetChildAdminUnits(args[1], userConnection))
					{
						Console.WriteLine(id);
					}
					return 0;
				default:
					Console.WriteLine("usage: load <calendarId> | copy <sourceCalendarId> <targetCalendarId> | calendar-saved <calendarId>"
						+ " | user-in-role-saved <sysUserInRoleId> | child-units <roleId>");
					return 1;
			}
		}

		private static string Periods(IEnumerable<DayWorkPeriod> periods)
		{
			// Each period adds a space and start-end in hours and minutes, so 9–13 and 14–18 give
			// " 09:00-13:00 14:00-18:00". An empty list adds nothing, so the line ends at the
			// type.
			return string.Concat(periods.Select(period => $" {period.Start:hh\\:mm}-{period.End:hh\\:mm}"));
		}

		/// <summary>
		/// Fetches the saved row as the host does and hands it to the handler that runs after saving.
		/// </summary>
		private static int Saved(UserConnection userConnection, string schemaName, string id, Action<Entity> handler)
		{
			var entity = new Entity(userConnection, schemaName);
			// A missing row gives false, so the handler is not called and the exit code is 2.
			if (!entity.FetchFromDB(Guid.Parse(id)))
			{
				Console.Error.WriteLine($"No {schemaName} row {id}.");
				return 2;
			}
			handler(entity);
			return 0;
		}
	}
}
