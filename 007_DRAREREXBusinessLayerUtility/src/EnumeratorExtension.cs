using DRAREREX.Framework.BaseUtils;
using System.Collections.Generic;

namespace DRAREREX.BusinessLayer.Utility
{
    public static class EnumeratorExtension
    {
        /// <summary>
        /// Если можем получить следующий элемент, тогда возвращаем этот элемент.
        /// Иначе получаем обратно первый элемент перечисления.
        /// </summary>
        public static T GetNextByCycle<T>(this IEnumerator<T> enumerator)
        {
            // Called for its exception only; a null enumerator fails before MoveNext.
            Guard.ArgumentNotNull(enumerator, nameof(enumerator));

            if (enumerator.MoveNext())
            {
                return enumerator.Current;
            }

            // Wraps to the start. Enumerators that do not support Reset throw here, such as
            // iterator blocks. An empty sequence yields default(T).
            enumerator.Reset();

            return enumerator.MoveNext() ? enumerator.Current : default(T);
        }
    }
}
