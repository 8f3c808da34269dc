/*
 * One dated exception day with its own type and intervals.
 */
namespace Talneren.Calendar.Core
{
	using System;
	using System.Collections.Generic;

	public interface IOffDay
	{
		DateTime Date { get; }
		TypeOfDay Type { get; }
		IList<DayWorkPeriod> WorkPeriods { get; }
	}
}
