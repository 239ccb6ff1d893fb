/*
 * Picks one of three word forms for a number based on its last two digits.
 */
namespace DRAREREX.Framework.UI.Utility
{
    public static class WordFormSelector
    {
        public static string Select(int number, string one, string two, string five)
        {
            if (number < 0)
            {
                number *= -1;
            }


            // Numbers ending in 10 to 19 are reduced modulo 20 and take the five form; all others
            // are reduced to the last digit: 21 gives one, 112 gives five, 3 gives two.
            number %= number % 100 < 20 ? 20 : 10;
            if (number == 1)
            {
                return one;
            }

            if (number > 1 && number < 5)
            {
                return two;
            }

            return five;
        }
    }
}
