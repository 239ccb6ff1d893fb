using System;

namespace DRAREREX.Intellect.Auto.Models
{
    /// <summary>
    /// Список и идентфикатор расширелей
    /// </summary>
    public class Ext_DB
    {
        #region Public properties
        /// <summary>
        /// Идентификатор расширения
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// Название расширения
        /// </summary>
        public string Name { get; set; }
        #endregion
      
        #region Public indexers

        /// <summary>
        /// Индексатор по строковому идентификатору
        /// </summary>
        /// <param name="property">Идентификатор в виде строки</param>
        /// <returns>Название расширения или null</returns>
        public string this[string property]
        {
            // Returns Name only when the argument matches this record's own Id, so a list of these
            // is searched by asking each item.
            get
            {
                // Compares against Id formatted by Guid.ToString(), lowercase with hyphens; an
                // uppercase or brace-wrapped string returns null.
                if (property == Id.ToString())
                    return Name;
                else
                    return null;
            }
        }

        /// <summary>
        /// Индексатор по идентфикатору
        /// </summary>
        /// <param name="property">Идентфикатор</param>
        /// <returns>Название расширения или null</returns>
        public string this[Guid property]
        {
            get
            {
                // A Guid that does not match, including Guid.Empty when Id is set, yields null
                // rather than an empty string.
                if (property == Id)
                    return Name;
                else
                    return null;
            }
        }
        #endregion

    }
}
