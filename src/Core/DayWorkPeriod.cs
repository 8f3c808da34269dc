namespace Talneren.Calendar.Core
{
	using System;

	/// <summary>
	/// One working-time interval of a day, from Start to End.
	/// </summary>
	public class DayWorkPeriod
	{
		public DayWorkPeriod(TimeSpan start, TimeSpan end)
		{
			Start = start;
			End = end;
		}

		public TimeSpan Start { get; }
		public TimeSpan End { get; }
	}
}
