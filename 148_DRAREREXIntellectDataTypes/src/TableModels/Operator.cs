/*
 * A plain record: two strings and a Readers string array that stays null until assigned.
 */
namespace DRAREREX.Intellect.DataTypes.TableModels
{
    /// <summary>
    /// Оператор
    /// </summary>
    public class Operator
    {
        public string Login { get; set; }

        public string PersonId { get; set; }

        public string[] Readers { get; set; }
    }
}
