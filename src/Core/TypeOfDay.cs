/*
 * The day kind shared by weekly days and dated off days.
 */
namespace Talneren.Calendar.Core
{
	public enum TypeOfDay
	{
		Weekend,
		Work
	}
}
