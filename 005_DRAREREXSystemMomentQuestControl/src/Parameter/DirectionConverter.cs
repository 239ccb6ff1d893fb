using System;
using System.Collections.Generic;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Direction;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.BaseUtils;
using System.Linq;

namespace DRAREREX.System.MomentQuest.Controllers.Parameter
{
    /// <summary>
    /// Класс, преобразующий углы в кнопки.
    /// </summary>
    public class DirectionConverter
    {
        /// <summary>
        /// Точность для сравнения кнопок и углов
        /// </summary>
        const float PRECISION = 0.01f;

        /// <summary>
        /// Ширина
        /// </summary>
        float _width;
        /// <summary>
        /// Начало координат
        /// </summary>
        float _origin;

        /// <summary>
        /// Коллекция кнопок
        /// </summary>
        IDictionary<int, Orientation> _orientations;

        /// <summary>
        /// Конструктор
        /// </summary>
        public DirectionConverter()
        {
            createOrientation();
            // With eight buttons each sector is 45 degrees wide.
            _width = 360f / _orientations.Count;
            // The origin is moved back half a sector, so button 0 covers -22.5 to 22.5 degrees and
            // is centred on 0.
            _origin = _width / 2f * -1f;
        }

        /// <summary>
        /// Конвертирование угла в кнопки, имеющих данный угол.
        /// </summary>
        /// <param name="angles">Углы.</param>
        /// <returns>Кнопки.</returns>
        public Orientation ConvertAnglesToOrientation(IEnumerable<Pair<float, float>> angles)
        {
            angles.ArgumentNotNull("angles");
            // The flags start empty and each matching button is ORed in; an empty sector list
            // gives no buttons.
            Orientation orientations = 0;
            foreach (var orientation in _orientations)
            {
                orientations |= getOrientation(angles, orientation.Key, orientation.Value);
            }
            return orientations;
        }

        /// <summary>
        /// Конвертирование кнопки в соответствующие углы
        /// </summary>
        /// <param name="orientations">Кнопки.</param>
        /// <returns>Углы.</returns>
        public IEnumerable<Pair<float, float>> ConvertOrientationToAngle(Orientation orientations)
        {
            IList<Pair<float, float>> anglesCollection = new List<Pair<float, float>>();
            foreach (var orientation in _orientations)
            {
                // getAngles returns null for buttons that are not set, and those are skipped, so
                // the order of the result follows the button numbers.
                var angles = getAngles(orientations, orientation.Key, orientation.Value);
                if (angles != null)
                {
                    anglesCollection.Add(angles);
                }
            }
            return anglesCollection;
        }

        /// <summary>
        /// Получение кнопки по углам
        /// </summary>
        /// <param name="angles">Коллекция углов</param>
        /// <param name="number">Номер кнопки</param>
        /// <param name="orientation">Кнопка.</param>
        /// <returns>Кнопку.</returns>
        Orientation getOrientation(IEnumerable<Pair<float, float>> angles, int number, Orientation orientation)
        {
            var first = getFirstAngleFor(number);
            var second = getSecondAngleFor(number);

            //Пара не нулевая если перебор найдет угол, удовлетворяющий условию разницы между первыми и вторыми элементами пары угла и элемента
            var anglePair = angles.FirstOrDefault(p => Math.Abs(p.First - first) <= PRECISION && Math.Abs(p.Second - second) <= PRECISION);

            if (anglePair != null)
            {
                return orientation;
            }
            return Orientation.None;
        }

        /// <summary>
        /// Получить углы для заданной кнопки
        /// </summary>
        /// <param name="orientations">Все кнопки</param>
        /// <param name="number">Номер кнопки</param>
        /// <param name="orientation">Нужная кнопка</param>
        /// <returns>Пара углов</returns>
        Pair<float, float> getAngles(Orientation orientations, int number, Orientation orientation)
        {
            //Проверка правильности, получение кнопки с заданныи номером из заданной коллекции кнопок
            if (((Orientation)orientations & orientation) == orientation)
            {
                return new Pair<float, float>(getFirstAngleFor(number), getSecondAngleFor(number));
            }
            return null;
        }

        /// <summary>
        /// Начальный угол
        /// </summary>
        /// <param name="number">Номер угла</param>
        /// <returns>Угол</returns>
        float getFirstAngleFor(int number)
        {
            // For example button 2 starts at -22.5 + 2 * 45 = 67.5 degrees.
            return _origin + number * _width;
        }
        /// <summary>
        /// Конечный угол
        /// </summary>
        /// <param name="number">Номер угла</param>
        /// <returns>Угол</returns>
        float getSecondAngleFor(int number)
        {
            // The end is the start of the next button: button 7 ends at -22.5 + 8 * 45 = 337.5
            // degrees, so bounds are never wrapped back into 0 to 360.
            return _origin + (number + 1) * _width;
        }

        /// <summary>
        /// Создание словаря кнопок
        /// </summary>
        void createOrientation()
        {
            // The key is the button's position in 45-degree steps from the start of the angle
            // range; the width is computed from the count of these entries, so adding or removing
            // one changes every sector's bounds.
            _orientations = new Dictionary<int, Orientation>();
            _orientations.Add(0, Orientation.West);
            _orientations.Add(1, Orientation.SouthWest);
            _orientations.Add(2, Orientation.South);
            _orientations.Add(3, Orientation.SouthEast);
            _orientations.Add(4, Orientation.East);
            _orientations.Add(5, Orientation.NorthEast);
            _orientations.Add(6, Orientation.North);
            _orientations.Add(7, Orientation.NorthWest);
        }
    }
}
