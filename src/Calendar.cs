/*
 * In-memory calendar identified by a Guid, holding weekday rules and dated off days that
 * CalendarStorage fills and copies.
 */
namespace Talneren.Calendar.BpmOnline
{
	using System;
	using System.Collections.Generic;
	using Talneren.Calendar.Core;

	public class Calendar : ICalendar
	{
		public IList<IDayInCalendar> Days { get; } = new List<IDayInCalendar>();
		public IList<IOffDay> OffDays { get; } = new List<IOffDay>();

		public Calendar(Guid id)
		{
			Id = id;
		}

		public Guid Id { get; }
	}
}
