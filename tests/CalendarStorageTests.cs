/*
 * Checks CalendarStorage against the database. The helpers insert DayInCalendar, DayOff and
 * WorkingTimeInterval rows directly. Load must then read them back with their types and periods.
 * CopyCalendar must give a target that loads back with the same content under new day ids, and the
 * source must stay unchanged.
 */
namespace Talneren.Calendar.BpmOnline.Tests
{
	using System;
	using System.Linq;
	using Talneren.Calendar.Core;
	using Xunit;

	public class CalendarStorageTests
	{
		/// <summary>
		/// These are interval bounds at nine, thirteen, fourteen and eighteen hours, forming a
		/// morning and an afternoon period.
		/// </summary>
		private static readonly TimeSpan _nine = TimeSpan.FromHours(9), _one = TimeSpan.FromHours(13),
			_two = TimeSpan.FromHours(14), _six = TimeSpan.FromHours(18);

		private static void AddDay(Guid calendarId, DayOfWeek dayOfWeek, TypeOfDay type, params TimeSpan[] times)
		{
			var dayId = Guid.NewGuid();
			// Weekday and day type are stored as ids, translated from the enums through the
			// reverse tables in Constants.
			Db.Scalar("INSERT INTO \"DayInCalendar\" (\"Id\", \"CalendarId\", \"DayOfWeekId\", \"DayTypeId\") VALUES (@p0, @p1, @p2, @p3)",
				dayId, calendarId, Constants.DayOfWeekReverse[dayOfWeek], Constants.DayTypeReverse[type]);
			AddIntervals("DayInCalendarId", dayId, times);
		}

		private static void AddOffDay(Guid calendarId, DateTime date, TypeOfDay type, params TimeSpan[] times)
		{
			var dayOffId = Guid.NewGuid();
			Db.Scalar("INSERT INTO \"DayOff\" (\"Id\", \"CalendarId\", \"Date\", \"DayTypeId\") VALUES (@p0, @p1, @p2, @p3)",
				dayOffId, calendarId, date, Constants.DayTypeReverse[type]);
			AddIntervals("DayOffId", dayOffId, times);
		}

		private static void AddIntervals(string dayColumn, Guid dayId, TimeSpan[] times)
		{
			// The times are read in From/To pairs: nine, thirteen, fourteen and eighteen give the
			// intervals 9–13 and 14–18. No times add no interval, and an odd count throws
			// IndexOutOfRangeException on the last pair.
			for (var i = 0; i < times.Length; i += 2)
			{
				Db.Scalar("INSERT INTO \"WorkingTimeInterval\" (\"" + dayColumn + "\", \"From\", \"To\") VALUES (@p0, @p1, @p2)",
					dayId, times[i], times[i + 1]);
			}
		}

		private static string Periods(System.Collections.Generic.IList<DayWorkPeriod> periods)
		{
			// Sorting by Start keeps the assertions independent of the order in which Load returns
			// intervals. TimeSpan's default text gives "09:00:00-13:00:00".
			return string.Join(" ", periods.OrderBy(p => p.Start).Select(p => p.Start + "-" + p.End));
		}

		[Fact]
		public void LoadGivesDaysOffDaysAndTheirPeriods()
		{
			var calendarId = Db.NewCalendar();
			AddDay(calendarId, DayOfWeek.Monday, TypeOfDay.Work, _nine, _one);
			AddDay(calendarId, DayOfWeek.Saturday, TypeOfDay.Weekend);
			AddOffDay(calendarId, new DateTime(2026, 12, 25), TypeOfDay.Work, _nine, _one, _two, _six);

			var calendar = new CalendarStorage(Db.UserConnection).Load(calendarId);

			var monday = calendar.Days.Single(d => d.DayOfWeek == DayOfWeek.Monday);
			Assert.Equal(TypeOfDay.Work, monday.Type);
			Assert.Equal("09:00:00-13:00:00", Periods(monday.WorkPeriods));
			var saturday = calendar.Days.Single(d => d.DayOfWeek == DayOfWeek.Saturday);
			Assert.Equal(TypeOfDay.Weekend, saturday.Type);
			// A day with no inserted intervals loads with an empty list, not null; Assert.Empty
			// would throw on null.
			Assert.Empty(saturday.WorkPeriods);
			// Assert.Single fails unless exactly one off day loads, and returns that day.
			var offDay = Assert.Single(calendar.OffDays);
			Assert.Equal(new DateTime(2026, 12, 25), offDay.Date);
			Assert.Equal(TypeOfDay.Work, offDay.Type);
			Assert.Equal("09:00:00-13:00:00 14:00:00-18:00:00", Periods(offDay.WorkPeriods));
		}

		[Fact]
		public void CopyLoadsBackWithTheSourcesDaysTypesAndIntervalsUnderNewIds()
		{
			var sourceId = Db.NewCalendar();
			AddDay(sourceId, DayOfWeek.Friday, TypeOfDay.Work, _nine, _one, _two, _six);
			AddDay(sourceId, DayOfWeek.Sunday, TypeOfDay.Weekend);
			AddOffDay(sourceId, new DateTime(2027, 1, 1), TypeOfDay.Weekend, _two, _six);
			var targetId = Db.NewCalendar();
			var storage = new CalendarStorage(Db.UserConnection);
			var source = storage.Load(sourceId);

			storage.CopyCalendar(source, new Calendar(targetId));

			var target = storage.Load(targetId);
			// Days are ordered by the DayOfWeek enum, where Sunday is 0 and Friday is 5, so Sunday
			// comes first.
			string Days(ICalendar c) => string.Join("; ", c.Days.OrderBy(d => d.DayOfWeek).Select(d => d.DayOfWeek + " " + d.Type + " " + Periods(d.WorkPeriods)));
			// Off days are not sorted, since the source has only one.
			string OffDays(ICalendar c) => string.Join("; ", c.OffDays.Select(d => d.Date.ToString("yyyy-MM-dd") + " " + d.Type + " " + Periods(d.WorkPeriods)));
			// A day with no periods leaves a trailing space after its type, hence "Weekend ;"
			// before the join separator.
			Assert.Equal("Sunday Weekend ; Friday Work 09:00:00-13:00:00 14:00:00-18:00:00", Days(target));
			// The weekend off day keeps its 14–18 interval, so intervals are copied whatever the
			// day type.
			Assert.Equal("2027-01-01 Weekend 14:00:00-18:00:00", OffDays(target));
			// Reloading the source shows that copying left its days unchanged.
			Assert.Equal(Days(source), Days(storage.Load(sourceId)));
			// The cast to DayInCalendar reaches the row ids. An empty overlap means the copy
			// inserted new day rows rather than reusing the source's.
			Assert.Empty(target.Days.Cast<DayInCalendar>().Select(d => d.Id).Intersect(source.Days.Cast<DayInCalendar>().Select(d => d.Id)));
		}
	}
}
