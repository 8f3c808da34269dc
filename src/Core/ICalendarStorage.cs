/*
 * Loads a calendar by id, and copies one calendar's days into another.
 */
namespace Talneren.Calendar.Core
{
	using System;

	public interface ICalendarStorage
	{
		ICalendar Load(Guid id);
		void CopyCalendar(ICalendar sourceCalendar, ICalendar targetCalendar);
	}
}
