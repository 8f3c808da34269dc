/*
 * Writes a calendar id into Contact.CalendarId for the contacts that a calendar or a role
 * membership concerns. SetCalendarForContacts starts from a calendar entity whose User column
 * holds a SysAdminUnit id. If that unit has a contact, it overwrites that contact's calendar.
 * Otherwise it treats the unit as a role and fills in the calendar for each contact of the role
 * and the units below it that has none yet. SetCalendarForUserInGroup starts from a SysUserInRole
 * entity and gives the added user's contact the role's calendar, again only when the contact has
 * none.
 */
namespace Talneren.Calendar.BpmOnline
{
    using System;
    using System.Collections.Generic;
    using Terrasoft.Common;
    using Terrasoft.Core;
    using Terrasoft.Core.DB;
    using Terrasoft.Core.Entities;

    public class CalendarContactUtils
    {
        /// <summary>
        /// ColumnValueName is taken from the schema so the stored Guid of the User lookup is read,
        /// not its display value.
        /// </summary>
        public static void SetCalendarForContacts(Entity calendar)
        {
            var userColumnName = calendar.Schema.Columns.FindByName("User").ColumnValueName;
            var sysAdminUnitId = calendar.GetTypedColumnValue<Guid>(userColumnName);
            var contactId = GetContactId(calendar.UserConnection, sysAdminUnitId);
            // A non-empty contact means the unit is a single user, whose calendar is replaced even
            // if already set (forceSet true); an empty one sends the unit down the group path,
            // where existing calendars are kept.
            if (contactId != Guid.Empty)
            {
                SetCalendarForContact(calendar.PrimaryColumnValue, contactId, calendar.UserConnection, true);
            }
            else
            {
                SetCalendarForGroup(calendar.PrimaryColumnValue, sysAdminUnitId, calendar.UserConnection);
            }
        }

        /// <summary>
        /// Does nothing when the role or user is empty, when no calendar has a UserId equal to the
        /// role, or when the user's unit has no contact.
        /// </summary>
        public static void SetCalendarForUserInGroup(Entity sysUserInRole)
        {
            var sysRoleColumnName = sysUserInRole.Schema.Columns.FindByName("SysRole").ColumnValueName;
            var sysUserColumnName = sysUserInRole.Schema.Columns.FindByName("SysUser").ColumnValueName;
            var groupId = sysUserInRole.GetTypedColumnValue<Guid>(sysRoleColumnName);
            var sysAdminUnitId = sysUserInRole.GetTypedColumnValue<Guid>(sysUserColumnName);
            if (groupId != Guid.Empty && sysAdminUnitId != Guid.Empty)
            {
                // Because GetCalendarIdForUser uses Top(1) with no ordering, if several calendars
                // name this role one of them is taken.
                var calendarId = GetCalendarIdForUser(sysUserInRole.UserConnection, groupId);
                if (calendarId != Guid.Empty)
                {
                    var contactId = GetContactId(sysUserInRole.UserConnection, sysAdminUnitId);
                    if (contactId != Guid.Empty)
                    {
                        SetCalendarForContact(calendarId, contactId, sysUserInRole.UserConnection);
                    }
                }
            }
        }

        /// <summary>
        /// Applies the calendar without forcing, so contacts that already have a calendar keep it.
        /// </summary>
        private static void SetCalendarForGroup(Guid calendarId, Guid sysAdminUnitId, UserConnection userConnection)
        {
            var contacts = GetContactsInGroup(userConnection, sysAdminUnitId);
            foreach (var contactId in contacts)
            {
                SetCalendarForContact(calendarId, contactId, userConnection);
            }
        }

        /// <summary>
        /// Collects contact ids of users who are members of the role or of any unit returned by
        /// GetChildAdminUnits. The HashSet drops duplicates when a user sits in several of those
        /// units, and null ContactId values are skipped.
        /// </summary>
        private static ISet<Guid> GetContactsInGroup(UserConnection userConnection, Guid sysAdminUnitId)
        {
            var childAdminUnits = GetChildAdminUnits(sysAdminUnitId.ToString(), userConnection);
            var contactIds = new HashSet<Guid>();
            // Joins each user unit to its role memberships and filters on role id, with one
            // parameter per unit id in the list.
            var contactsSelect = (Select)new Select(userConnection)
                .Column("ContactId").From("SysAdminUnit")
                .InnerJoin("SysUserInRole").On("SysUserInRole", "SysUserId").IsEqual("SysAdminUnit", "Id")
                .Where("SysRoleId").In(Column.Parameters(childAdminUnits));

            using (var dbExecutor = userConnection.EnsureDBConnection())
            {
                using (var dataReader = contactsSelect.ExecuteReader(dbExecutor))
                {
                    while (dataReader.Read())
                    {
                        var contactId = dataReader.IsDBNull(0) ? Guid.Empty : dataReader.GetGuid(0);
                        if (contactId != Guid.Empty)
                        {
                            contactIds.Add(contactId);
                        }
                    }

                    dataReader.Close();
                }
            }

            return contactIds;
        }
        
        /// <summary>
        /// Returns parentRoleId followed by the ids of the SysAdminUnit rows of the listed types
        /// below it. The Select only serves to generate hierarchical SQL text through the DB
        /// engine. That text is then run directly, so the parameter values are supplied again in a
        /// separate collection. parentRoleId must be a Guid string, since new Guid throws
        /// FormatException otherwise.
        /// </summary>
        public static List<Guid> GetChildAdminUnits(string parentRoleId, UserConnection userConnection)
        {
            var rootSelect = (Select)new Select(userConnection)
                .Column("Id").As("Id")
                .Column("Name").As("Name")
                .Column("ParentRoleId").As("ParentRoleId")
                .From("SysAdminUnit")
                .Where("SysAdminUnitTypeValue")
                .In(Column.Parameter(SysAdminUnitType.Organisation,
                        "AdminUnitType_Organisation"),
                    Column.Parameter(SysAdminUnitType.Department,
                        "AdminUnitType_Department"),
                    Column.Parameter(SysAdminUnitType.Manager,
                        "AdminUnitType_Manager"),
                    Column.Parameter(SysAdminUnitType.Team,
                        "AdminUnitType_Team"),
                    Column.Parameter(6,
                        "AdminUnitType_FunctionalRole")
                );

            rootSelect.Parameters.Add(new QueryParameter("StartingUnitId", null));
            rootSelect.Parameters.Add(new QueryParameter("MaxDepth", null));
            rootSelect.InitializeParameters();
            // A Children selection walks down from the start rows by matching each row's
            // ParentRoleId to a parent's Id.
            var options = new HierarchicalSelectOptions() {
                PrimaryColumnName = "Id",
                ParentColumnName = "ParentRoleId",
                SelectType = HierarchicalSelectType.Children,
                MaxDepthParameter = rootSelect.Parameters.GetByName("MaxDepth")
            };

            // The start condition picks the rows whose ParentRoleId is the given unit, that is,
            // its direct children; deeper levels come from the hierarchy walk.
            var folderCondition = options.StartingPrimaryColumnCondition;
            folderCondition.LeftExpression = new QueryColumnExpression("ParentRoleId");
            folderCondition.IsEqual(Column.Parameter(parentRoleId, "FolderId"));

            var sqlText = userConnection.DBEngine.GetQuerySqlText(rootSelect, options);
            // These names must match the ones given to Column.Parameter above, since only this
            // collection reaches the executed SQL text.
            var parameters = new QueryParameterCollection
            {
                new QueryParameter()
                {
                    Name = "AdminUnitType_Organisation",
                    Value = SysAdminUnitType.Organisation,
                    ValueTypeName = "Integer"
                },
                new QueryParameter
                {
                    Name = "AdminUnitType_Department",
                    Value = SysAdminUnitType.Department,
                    ValueTypeName = "Integer"
                },
                new QueryParameter
                {
                    Name = "AdminUnitType_Manager",
                    Value = SysAdminUnitType.Manager,
                    ValueTypeName = "Integer"
                },
                new QueryParameter
                {
                    Name = "AdminUnitType_Team",
                    Value = SysAdminUnitType.Team,
                    ValueTypeName = "Integer"
                },
                new QueryParameter
                {
                    Name = "AdminUnitType_FunctionalRole",
                    Value = 6,
                    ValueTypeName = "Integer"
                },
                new QueryParameter
                {
                    Name = "FolderId",
                    Value = parentRoleId,
                    ValueTypeName = "Guid"
                }
            };

            // The starting unit itself comes first so that its own direct members are found by
            // GetContactsInGroup; for example, a role with two child teams yields three ids.
            var adminUnitIds = new List<Guid> { new Guid(parentRoleId) };

            using (var dbExecutor = userConnection.EnsureDBConnection()) {
                using (var dataReader = dbExecutor.ExecuteReader(sqlText, parameters))
                {
                    while (dataReader.Read())
                    {
                        var adminUnitId = dataReader.GetColumnValue<Guid>("Id");
                        adminUnitIds.Add(adminUnitId);
                    }
                }
            }

            return adminUnitIds;
        }

        /// <summary>
        /// With forceSet the contact's CalendarId is overwritten. Otherwise it is read first and
        /// written only when that read gives Guid.Empty, so a calendar already set on the contact
        /// is kept.
        /// </summary>
        private static void SetCalendarForContact(Guid calendarId, Guid contactId, UserConnection userConnection,
            bool forceSet = false)
        {
            if (forceSet)
            {
                new Update(userConnection, "Contact")
                    .Set("CalendarId", Column.Parameter(calendarId))
                    .Where("Id").IsEqual(Column.Parameter(contactId))
                    .Execute();
            }
            else
            {
                var currentCalendar = GetCalendarIdForContact(userConnection, contactId);
                if (currentCalendar == Guid.Empty)
                {
                    new Update(userConnection, "Contact")
                        .Set("CalendarId", Column.Parameter(calendarId))
                        .Where("Id")
                        .IsEqual(Column.Parameter(contactId))
                        .Execute();
                }
            }
        }

        private static Guid GetCalendarIdForContact(UserConnection userConnection, Guid contactId)
        {
            var select = (Select)new Select(userConnection).From("Contact").Column("CalendarId")
                .Where("Id").IsEqual(Column.Parameter(contactId));

            return select.ExecuteScalar<Guid>();
        }

        /// <summary>
        /// Looks up a calendar by its UserId column; the only caller passes a role id.
        /// </summary>
        private static Guid GetCalendarIdForUser(UserConnection userConnection, Guid userId)
        {
            var select = (Select)new Select(userConnection).Top(1).From("Calendar").Column("Id")
                .Where("UserId").IsEqual(Column.Parameter(userId));

            return select.ExecuteScalar<Guid>();
        }

        /// <summary>
        /// Returns the ContactId of a SysAdminUnit row; callers treat Guid.Empty as a unit that is
        /// not a user with a contact.
        /// </summary>
        private static Guid GetContactId(UserConnection userConnection, Guid userId)
        {
            var select = (Select)new Select(userConnection).From("SysAdminUnit").Column("ContactId")
                .Where("Id").IsEqual(Column.Parameter(userId));

            return select.ExecuteScalar<Guid>();
        }
    }
}
