/*
 * Lists integer ids for the standard layouts and, for each one, a Guid computed from that id by
 * GlobalConsts.ToGuid, so a standard layout can be named either way. Ids run from 1 to 22 with -1
 * for the empty layout, and XKRATOR_SIXTYFOUR, XKRATOR_THIRTYSIX and XKRATOR_FORTYNINE take 16 to
 * 18 after FAVORITE, so the numbers do not follow the order of the names.
 */
using DRAREREX.Framework.BaseUtils;
using System;

namespace DRAREREX.BusinessLayer.Contracts
{
	public static class StandardLayoutId
	{
		//static helper class
		public const int XKRATOR_EMPTY = -1;
		/// <summary>
		/// Each constant has a Guid counterpart below built from the same number, so adding a
		/// layout id means adding its Guid field as well.
		/// </summary>
		public const int XKRATOR_ONE = 1;
		public const int XKRATOR_FOUR = 2;
		public const int XKRATOR_SIXOFNINE = 3;
		public const int XKRATOR_NINE = 4;
		public const int XKRATOR_EIGHTOFSIXTEEN = 5;
		public const int XKRATOR_SIXTEEN = 6;
		public const int XKRATOR_TWENTYFIVE = 7;
		public const int WIDE_XKRATOR_FOUR_OF_TWELVE = 8;
		public const int WIDE_XKRATOR_SIX = 9;
		public const int WIDE_XKRATOR_SIX_OF_TWELVE = 10;
		public const int WIDE_XKRATOR_NINE_OF_TWELVE = 11;
		public const int WIDE_XKRATOR_TWELVE = 12;
		public const int WIDE_XKRATOR_TWENTY = 13;
		public const int ALARM = 14;
		public const int FAVORITE = 15;
		public const int XKRATOR_SIXTYFOUR = 16;
		public const int XKRATOR_THIRTYSIX = 17;
		public const int XKRATOR_FORTYNINE = 18;
		public const int ALARM_TEMPLATE = 19;
		public const int DYNAMIC = 20;
		public const int SEARCH = 21;
		public const int ALARM_REVIEW = 22;




		/// <summary>
		/// Computed once when the class is first initialised, each by passing its own constant to
		/// GlobalConsts.ToGuid; the empty layout passes -1 just like any other id.
		/// </summary>
		public static Guid XKRATOR_EMPTY_GUID = GlobalConsts.ToGuid(XKRATOR_EMPTY);
		public static Guid XKRATOR_ONE_GUID = GlobalConsts.ToGuid(XKRATOR_ONE);
		public static Guid XKRATOR_FOUR_GUID = GlobalConsts.ToGuid(XKRATOR_FOUR);
		public static Guid XKRATOR_SIXOFNINE_GUID = GlobalConsts.ToGuid(XKRATOR_SIXOFNINE);
		public static Guid XKRATOR_NINE_GUID = GlobalConsts.ToGuid(XKRATOR_NINE);
		public static Guid XKRATOR_EIGHTOFSIXTEEN_GUID = GlobalConsts.ToGuid(XKRATOR_EIGHTOFSIXTEEN);
		public static Guid XKRATOR_SIXTEEN_GUID = GlobalConsts.ToGuid(XKRATOR_SIXTEEN);
		public static Guid XKRATOR_TWENTYFIVE_GUID = GlobalConsts.ToGuid(XKRATOR_TWENTYFIVE);
		public static Guid WIDE_XKRATOR_FOUR_OF_TWELVE_GUID = GlobalConsts.ToGuid(WIDE_XKRATOR_FOUR_OF_TWELVE);
		public static Guid WIDE_XKRATOR_SIX_GUID = GlobalConsts.ToGuid(WIDE_XKRATOR_SIX);
		public static Guid WIDE_XKRATOR_SIX_OF_TWELVE_GUID = GlobalConsts.ToGuid(WIDE_XKRATOR_SIX_OF_TWELVE);
		public static Guid WIDE_XKRATOR_NINE_OF_TWELVE_GUID = GlobalConsts.ToGuid(WIDE_XKRATOR_NINE_OF_TWELVE);
		public static Guid WIDE_XKRATOR_TWELVE_GUID = GlobalConsts.ToGuid(WIDE_XKRATOR_TWELVE);
		public static Guid WIDE_XKRATOR_TWENTY_GUID = GlobalConsts.ToGuid(WIDE_XKRATOR_TWENTY);
		public static Guid ALARM_GUID = GlobalConsts.ToGuid(ALARM);
		public static Guid FAVORITE_GUID = GlobalConsts.ToGuid(FAVORITE);
		public static Guid DYNAMIC_GUID = GlobalConsts.ToGuid(DYNAMIC);
		public static Guid SEARCH_GUID = GlobalConsts.ToGuid(SEARCH);
		public static Guid ALARM_REVIEW_GUID = GlobalConsts.ToGuid(ALARM_REVIEW);

		/// <summary>
		/// These four follow the same pattern; their ids fall between FAVORITE and DYNAMIC even
		/// though they are listed last here.
		/// </summary>
		public static Guid XKRATOR_SIXTYFOUR_GUID = GlobalConsts.ToGuid(XKRATOR_SIXTYFOUR);
		public static Guid XKRATOR_THIRTYSIX_GUID = GlobalConsts.ToGuid(XKRATOR_THIRTYSIX);
		public static Guid XKRATOR_FORTYNINE_GUID = GlobalConsts.ToGuid(XKRATOR_FORTYNINE);
		public static Guid ALARM_TEMPLATE_GUID = GlobalConsts.ToGuid(ALARM_TEMPLATE);
	}
}
