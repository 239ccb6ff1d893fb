/*
 * Turns names like "DarkRed" into "Dark Red" by putting a space before each uppercase letter.
 */
namespace DRAREREX.Framework.UI.WinFormControls.Pickers
{
	public static class Formatter
	{
		public static string InsertSpaces(string s)
		{
			var res = "";
			for (var i = 0; i <= s.Length - 1; i++)
				res += System.Char.IsUpper(s[i]) ? " " + s[i] : s[i].ToString();
			// Removes the space added before a leading capital.
			res = res.Trim();
			return res;
		}
	}
}
