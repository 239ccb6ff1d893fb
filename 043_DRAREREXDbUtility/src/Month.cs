/*
 * Calendar months numbered 1 through 12, so values match DateTime.Month directly.
 */
namespace DRAREREX.DbUtility
{
  [System.Serializable]
  public enum Month
  {
    January = 1,
    February,
    March,
    April,
    May,
    June,
    July,
    August,
    September,
    October,
    November,
    December
  }
}
