-- Stand-in for the host platform's tables: only the columns the package reads or writes.
CREATE TABLE IF NOT EXISTS "Calendar" ("Id" uuid PRIMARY KEY, "UserId" uuid);
CREATE TABLE IF NOT EXISTS "DayInCalendar" ("Id" uuid PRIMARY KEY, "CalendarId" uuid, "DayOfWeekId" uuid, "DayTypeId" uuid);
CREATE TABLE IF NOT EXISTS "DayOff" ("Id" uuid PRIMARY KEY, "CalendarId" uuid, "Date" date, "DayTypeId" uuid);
CREATE TABLE IF NOT EXISTS "WorkingTimeInterval" (
	"Id" uuid PRIMARY KEY DEFAULT gen_random_uuid(), "DayInCalendarId" uuid, "DayOffId" uuid, "From" time, "To" time);
CREATE TABLE IF NOT EXISTS "Contact" ("Id" uuid PRIMARY KEY, "CalendarId" uuid);
CREATE TABLE IF NOT EXISTS "SysAdminUnit" ("Id" uuid PRIMARY KEY, "Name" text, "ParentRoleId" uuid,
	"ContactId" uuid, "SysAdminUnitTypeValue" integer);
CREATE TABLE IF NOT EXISTS "SysUserInRole" ("Id" uuid PRIMARY KEY, "SysUserId" uuid, "SysRoleId" uuid);
