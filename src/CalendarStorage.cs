/*
 * Reads a calendar and its working-time data from the DayInCalendar, DayOff and
 * WorkingTimeInterval tables into Calendar, DayInCalendar and DayOff objects, and copies one
 * calendar's rules into another. Load runs four queries in order. Weekday rules and off days come
 * first, then the work intervals for each, because the interval loaders take their parent ids from
 * the collections already filled. Lookup Guids are translated through Constants on read and back
 * on write. CopyCalendar only inserts rows and removes nothing the target already has.
 */
namespace Talneren.Calendar.BpmOnline
{
        using System.Linq;
        using Terrasoft.Common;
        using Terrasoft.Core;
        using Terrasoft.Core.DB;
        using Talneren.Calendar.Core;
        using TimeSpan = System.TimeSpan;

        public class CalendarStorage : ICalendarStorage
        {
                /// <summary>
                /// Every query and insert goes through this connection; each load step opens its
                /// own DB executor.
                /// </summary>
                private readonly UserConnection _userConnection;

                public CalendarStorage(UserConnection userConnection)
                {
                        _userConnection = userConnection;
                }

                /// <summary>
                /// Appends one DayInCalendar per row for the calendar's Id; the Constants lookups
                /// throw KeyNotFoundException on a weekday or type Guid they do not list.
                /// </summary>
                private void LoadDays(Calendar calendar)
                {
                        var select = (Select)new Select(_userConnection)
                                .From("DayInCalendar")
                                .Column("Id").Column("DayOfWeekId").Column("DayTypeId")
                                .Where("CalendarId").IsEqual(Column.Parameter(calendar.Id));
                        // No-lock hints let the read proceed without waiting on locks held by
                        // concurrent writers.
                        select.SpecifyNoLockHints(true);

                        using (var dbExecutor = _userConnection.EnsureDBConnection())
                        {
                                using (var dataReader = select.ExecuteReader(dbExecutor))
                                {
                                        while (dataReader.Read())
                                        {
                                                var id = dataReader.GetGuid(0);
                                                var dayOfWeekId = dataReader.GetGuid(1);
                                                var typeId = dataReader.GetGuid(2);

                                                var dayInCalendar = new DayInCalendar
                                                {
                                                        Id = id,
                                                        DayOfWeek = Constants.DayOfWeek[dayOfWeekId],
                                                        Type = Constants.DayType[typeId]
                                                };

                                                calendar.Days.Add(dayInCalendar);
                                        }
                                }
                        }
                }

                /// <summary>
                /// Same pattern as LoadDays, for the calendar's dated exceptions.
                /// </summary>
                private void LoadOffDays(Calendar calendar)
                {
                        var select = (Select)new Select(_userConnection)
                                .From("DayOff")
                                .Column("Id").Column("Date").Column("DayTypeId")
                                .Where("CalendarId").IsEqual(Column.Parameter(calendar.Id));
                        select.SpecifyNoLockHints(true);

                        using (var dbExecutor = _userConnection.EnsureDBConnection())
                        {
                                using (var dataReader = select.ExecuteReader(dbExecutor))
                                {
                                        while (dataReader.Read())
                                        {
                                                var id = dataReader.GetGuid(0);
                                                var date = dataReader.GetDateTime(1);
                                                var typeId = dataReader.GetGuid(2);

                                                // Taking .Date keeps only the calendar date,
                                                // dropping any time part stored in the column.
                                                var dayOff = new DayOff
                                                {
                                                        Id = id,
                                                        Date = date.Date,
                                                        Type = Constants.DayType[typeId]
                                                };

                                                calendar.OffDays.Add(dayOff);
                                        }
                                }
                        }
                }
                /// <summary>
                /// Days and off days must be loaded before the period loaders run, since those
                /// query only intervals whose parent ids are already in the collections; in the
                /// other order no periods would be attached.
                /// </summary>
                public ICalendar Load(System.Guid id)
                {
                        var calendar = new Calendar(id);
                        LoadDays(calendar);
                        LoadOffDays(calendar);
                        LoadDayPeriods(calendar);
                        LoadDayOffPeriods(calendar);


                        return calendar;
                }

                /// <summary>
                /// The target is cast to Calendar, so another ICalendar implementation throws
                /// InvalidCastException; only its Id is used. Source row ids are not reused: each
                /// copied day gets a new Guid, and its periods are linked to that new id.
                /// </summary>
                public void CopyCalendar(ICalendar sourceCalendar, ICalendar targetCalendar)
                {
                        SaveWorkDays(sourceCalendar.Days, (Calendar) targetCalendar);
                        SaveOffDays(sourceCalendar.OffDays, (Calendar)targetCalendar);
                }

                /// <summary>
                /// Each off day becomes one DayOff row plus one WorkingTimeInterval row per work
                /// period, linked by DayOffId.
                /// </summary>
                private void SaveOffDays(System.Collections.Generic.IList<IOffDay> sourceCalendarOffDays, Calendar targetCalendar)
                {
                        foreach (var dayOff in sourceCalendarOffDays)
                        {
                                // The id is generated here so that the interval rows inserted next
                                // can reference it.
                                var dayOffId = System.Guid.NewGuid();
                                new Insert(_userConnection)
                                        .Into("DayOff")
                                        .Set("Id", Column.Parameter(dayOffId))
                                        .Set("Date", Column.Parameter(dayOff.Date))
                                        .Set("DayTypeId", Column.Parameter(Constants.DayTypeReverse[dayOff.Type]))
                                        .Set("CalendarId", Column.Parameter(targetCalendar.Id))
                                        .Execute();

                                foreach (var dayOffPeriod in dayOff.WorkPeriods)
                                {
                                        new Insert(_userConnection)
                                                .Into("WorkingTimeInterval")
                                                .Set("DayOffId", Column.Parameter(dayOffId))
                                                .Set("From", Column.Parameter(dayOffPeriod.Start))
                                                .Set("To", Column.Parameter(dayOffPeriod.End))
                                                .Execute();
                                }
                        }
                }

                /// <summary>
                /// Same shape as SaveOffDays, but the intervals are linked through DayInCalendarId.
                /// </summary>
                private void SaveWorkDays(System.Collections.Generic.IList<IDayInCalendar> sourceCalendarDays, Calendar targetCalendar)
                {
                        foreach (var day in sourceCalendarDays)
                        {
                                var dayId = System.Guid.NewGuid();
                                new Insert(_userConnection)
                                        .Into("DayInCalendar")
                                        .Set("Id", Column.Parameter(dayId))
                                        .Set("DayOfWeekId", Column.Parameter(Constants.DayOfWeekReverse[day.DayOfWeek]))
                                        .Set("DayTypeId", Column.Parameter(Constants.DayTypeReverse[day.Type]))
                                        .Set("CalendarId", Column.Parameter(targetCalendar.Id))
                                        .Execute();

                                foreach (var dayPeriod in day.WorkPeriods)
                                {
                                        new Insert(_userConnection)
                                                .Into("WorkingTimeInterval")
                                                .Set("DayInCalendarId", Column.Parameter(dayId))
                                                .Set("From", Column.Parameter(dayPeriod.Start))
                                                .Set("To", Column.Parameter(dayPeriod.End))
                                                .Execute();
                                }
                        }
                }


                /// <summary>
                /// Attaches intervals to off days that are already loaded. The typed range variable
                /// casts every entry to DayOff, so any other IOffDay type throws
                /// InvalidCastException.
                /// </summary>
                private void LoadDayOffPeriods(ICalendar calendar)
                {
                        var dayIds = (from DayOff d in calendar.OffDays select d.Id).ToArray();
                        // With no off days no query is run, which also avoids building an IN
                        // clause with no values.
                        if (dayIds.Length == 0)
                        {
                                return;
                        }

                        // The IN list gets one parameter per loaded off day.
                        var select = (Select)new Select(_userConnection)
                                .From("WorkingTimeInterval")
                                .Column("DayOffId").Column("From").Column("To")
                                .Where("DayOffId").In(Column.Parameters(dayIds));
                        select.SpecifyNoLockHints(true);

                        using (var dbExecutor = _userConnection.EnsureDBConnection())
                        {
                                using (var dataReader = select.ExecuteReader(dbExecutor))
                                {
                                        while (dataReader.Read())
                                        {
                                                var dayId = dataReader.GetGuid(0);
                                                var from = (TimeSpan)dataReader.GetValue(1);
                                                var to = (TimeSpan)dataReader.GetValue(2);
                                                // Each row scans OffDays linearly for its parent; a
                                                // row whose parent is not found is ignored by the
                                                // null-conditional call.
                                                var dayOff = calendar.OffDays.FirstOrDefault(d => ((DayOff)d).Id == dayId);
                                                dayOff?.WorkPeriods.Add(new DayWorkPeriod(from, to));
                                        }
                                }
                        }
                }

                /// <summary>
                /// Counterpart of LoadDayOffPeriods for weekday rules, linked through
                /// DayInCalendarId.
                /// </summary>
                private void LoadDayPeriods(ICalendar calendar)
                {
                        var dayIds = (from DayInCalendar d in calendar.Days select d.Id).ToArray();
                        if (dayIds.Length == 0)
                        {
                                return;
                        }

                        var select = (Select)new Select(_userConnection)
                                .From("WorkingTimeInterval")
                                .Column("DayInCalendarId").Column("From").Column("To")
                                .Where("DayInCalendarId").In(Column.Parameters(dayIds));
                        select.SpecifyNoLockHints(true);

                        using (var dbExecutor = _userConnection.EnsureDBConnection())
                        {
                                using (var dataReader = select.ExecuteReader(dbExecutor))
                                {
                                        while (dataReader.Read())
                                        {
                                                var dayId = dataReader.GetGuid(0);
                                                // The time values are unboxed from GetValue, which
                                                // needs the provider to return TimeSpan.
                                                var from = (TimeSpan)dataReader.GetValue(1);
                                                var to = (TimeSpan)dataReader.GetValue(2);

                                                // For example, with days A and B loaded, a row for B
                                                // adds one DayWorkPeriod to B; periods are appended
                                                // in the order the reader returns them, since the
                                                // query sets no ordering.
                                                var day = calendar.Days.FirstOrDefault(d => ((DayInCalendar)d).Id == dayId);

                                                day?.WorkPeriods.Add(new DayWorkPeriod(from, to));
                                        }
                                }
                        }
                }
        }
}
