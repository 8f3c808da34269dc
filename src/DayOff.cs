/*
 * Mutable dated exception of a calendar, holding its type and the work periods CalendarStorage
 * loads for it.
 */
namespace Talneren.Calendar.BpmOnline
{
	using System;
	using System.Collections.Generic;
	using Talneren.Calendar.Core;

	public class DayOff : IOffDay
	{
		public Guid Id { get; set; }
		public DateTime Date { get; set; }
		public TypeOfDay Type { get; set; }
		public IList<DayWorkPeriod> WorkPeriods { get; } = new List<DayWorkPeriod>();
	}
}
