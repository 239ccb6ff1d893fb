/*
 * Names six user-right levels as integer codes from 0 to 5.
 */
namespace DRAREREX.Reporting.Security.Intellect
{
	enum IntellectUserRights
	{
		NoView = 0,
		NoControl = 1,
		ViewAndControl = 2,
		ViewOrControl = 3,
		Not = 4,
		Configure = 5
	}
}
