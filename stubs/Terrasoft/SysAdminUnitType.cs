// Stand-in for the host platform's Terrasoft.* API, written from the callers in src/; runs real SQL on PostgreSQL.
namespace Terrasoft.Core
{
	/// <summary>
	/// Values of SysAdminUnit.SysAdminUnitTypeValue; a user unit is 4 and a functional role 6.
	/// </summary>
	public enum SysAdminUnitType
	{
		Organisation = 0,
		Department = 1,
		Manager = 2,
		Team = 3
	}
}
