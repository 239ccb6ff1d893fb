/*
 * Wrappers that each carry an array of localized criteria, one for sorting requests and one for
 * filtering them.
 */
#region Usings


#endregion

namespace DRAREREX.Reporting.FacePlugin.Models.Api
	{
	public class RequestSortCriteriaList
		{
		public LocalizedConstParam[] Criteria { get; set; }
		}

	public class RequestFilterCriteriaList
		{
		public LocalizedConstParam[] Criteria { get; set; }
		}
	}
