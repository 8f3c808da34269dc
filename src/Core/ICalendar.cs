/*
 * A calendar's weekly day rules and its dated exception days.
 */
namespace Talneren.Calendar.Core
{
	using System.Collections.Generic;

	public interface ICalendar
	{
		IList<IDayInCalendar> Days { get; }
		IList<IOffDay> OffDays { get; }
	}
}
