/*
 * Mutable weekday rule of a calendar, holding its day of week, its type and the work periods
 * CalendarStorage attaches.
 */
namespace Talneren.Calendar.BpmOnline
{
	using System;
	using System.Collections.Generic;
	using Talneren.Calendar.Core;

	public class DayInCalendar : IDayInCalendar
	{
		public Guid Id { get; set; }
		public DayOfWeek DayOfWeek { get; set; }
		public TypeOfDay Type { get; set; }
		public IList<DayWorkPeriod> WorkPeriods { get; } = new List<DayWorkPeriod>();
	}
}
