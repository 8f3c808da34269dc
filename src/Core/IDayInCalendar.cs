/*
 * One weekday's rule: its day type and working intervals.
 */
namespace Talneren.Calendar.Core
{
	using System;
	using System.Collections.Generic;

	public interface IDayInCalendar
	{
		DayOfWeek DayOfWeek { get; }
		TypeOfDay Type { get; }
		IList<DayWorkPeriod> WorkPeriods { get; }
	}
}
