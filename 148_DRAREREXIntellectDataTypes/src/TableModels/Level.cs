using System;
using System.Collections.Generic;
using System.Linq;

namespace DRAREREX.Intellect.DataTypes.TableModels
{
    /// <summary>
    /// уровень ограничения
    /// </summary>
    public class Level
    {
        /// <summary>
        /// Имя
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// Номер
        /// </summary>
        public string Number { get; set; }
        public DateTime? Start { get; set; }
        public DateTime? End { get; set; }

    }
    /// <summary>
    /// Коллекция уровней ограничений
    /// </summary>
    public class Levels : List<Level>
    {
        /// <summary>
        /// Поиск уровня по номеру
        /// </summary>
        public Level this[string Id]
        {
            get
            {
                var find = this.FirstOrDefault(s => s.Number.Equals(Id, StringComparison.CurrentCultureIgnoreCase));
                if (find != null)
                    return find;
                return null;
            }
        }

        /// <summary>
        /// Проверка наличия уровня по Id
        /// </summary>
        public bool IsContains(string Id)
        {
            return this.Any(q => q.Number == Id);
        }
        
        /// <summary>
        /// Возвращает активные на данную дату уровни
        /// </summary>
        /// <param name="date"></param>
        /// <returns></returns>
        public List<Level> GetActive(DateTime date)
        {
            List<Level> levels = this.Where(q => 
                ((q.End == null) || (q.End > date)) 
                && 
               ((q.Start == null) || (q.Start <= date))).ToList();
            return levels;
            
        }
    }
}
