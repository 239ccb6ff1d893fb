using System;
using System.Collections.Generic;

namespace DRAREREX.Framework.UI.Layouts
{
    /// <summary>
    /// Класс для работы с двумерной таблицей
    /// </summary>
    public class Array2d<T> : IEnumerable<T>
    {
        /// <summary>
        /// The array is indexed [column, row], and its lengths always equal _columns and _rows.
        /// </summary>
        T[,] _data = new T[0, 0];
        int _columns;
        int _rows;

        /// <summary>
        /// Количество столбцов в таблице
        /// </summary>
        public int Columns
        {
            get
            {
                return _columns;
            }
            set
            {
                SetSize(value, _rows);
            }
        }

        /// <summary>
        /// Количество строк в таблице
        /// </summary>
        public int Rows
        {
            get
            {
                return _rows;
            }
            set
            {
                SetSize(_columns, value);
            }
        }

        /// <summary>
        /// Количество элементов в таблице
        /// </summary>
        public int Elements
        {
            get
            {
                return _rows * _columns;
            }
        }

        /// <summary>
        /// Получить или установить признак необходимости автоматически увеличивать размер таблицы при записи выходящих за его границы элементов
        /// </summary>
        public bool AutoSize { get; set; }

        /// <summary>
        /// Получить или установить значение таблицы по индексу
        /// </summary>
        /// <param name="column">Столбец</param>
        /// <param name="row">Строка</param>
        public T this[int column, int row]
        {
            get
            {
                // Reads never grow the table, even with AutoSize set, so reading outside the
                // bounds throws.
                return _data[column, row];
            }
            set
            {
                // Growth happens before the write, so a write to (4, 1) on a 2x3 table first
                // resizes it to 5x3. Negative indices are not grown and still throw.
                if (AutoSize)
                    SetSize(Math.Max(Columns, column + 1), Math.Max(Rows, row + 1));
                _data[column, row] = value;
            }
        }


        /// <summary>
        /// Удалить все элементы и установить нулувой размер таблицы
        /// </summary>
        public void Clear()
        {
            _data = new T[0, 0];
            _columns = 0;
            _rows = 0;
        }

        /// <summary>
        /// Изменить размер таблицы с сохранением данных
        /// </summary>
        /// <param name="columns">Будущее количество столбцов</param>
        /// <param name="rows">Будущее количество строк</param>
        public void SetSize(int columns, int rows)
        {
            // A call with the current size leaves the existing array untouched, so repeated
            // AutoSize writes inside the bounds do not reallocate.
            if (columns != _columns || rows != _rows)
            {
                T[,] old = _data;
                // Only the overlap of the old and new sizes is copied. Shrinking discards cells
                // outside the new bounds, and growing leaves new cells at default(T). For example,
                // going from 3x2 to 2x4 copies 2 columns by 2 rows.
                int c = Math.Min(columns, _columns);
                int r = Math.Min(rows, _rows);
                _data = new T[columns, rows];
                _columns = columns;
                _rows = rows;
                for (int j = 0; j < r; j++)
                    for (int i = 0; i < c; i++)
                        _data[i, j] = old[i, j];
            }
        }

        /// <summary>
        /// Заполнить часть таблицы
        /// </summary>
        /// <param name="column">Начальный столбец</param>
        /// <param name="row">Начальная строка</param>
        /// <param name="columns">Количество столбцов</param>
        /// <param name="rows">Количество строк</param>
        /// <param name="value">Значение</param>
        public void Fill(int column, int row, int columns, int rows, T value)
        {
            ForEach(column, row, columns, rows, (c, r) => _data[c, r] = value);
        }

        /// <summary>
        /// Выполнить действие со всеми ячейками часть таблицы
        /// </summary>
        /// <param name="column">Начальный столбец</param>
        /// <param name="row">Начальная строка</param>
        /// <param name="columns">Количество столбцов</param>
        /// <param name="rows">Количество строк</param>
        /// <param name="action">Действие со столбцом и строкой</param>
        public void ForEach(int column, int row, int columns, int rows, Action<int, int> action)
        {
            // These are exclusive end bounds. For example, column 1 with 3 columns visits columns
            // 1, 2 and 3.
            int ec = column + columns;
            int er = row + rows;
            // With AutoSize the table grows to cover the whole region before any action runs.
            // Without it, a region past the bounds throws only when Fill touches a cell there.
            if (AutoSize)
                SetSize(Math.Max(Columns, ec), Math.Max(Rows, er));
            // Cells are visited row by row, and within a row by column, the same order the
            // enumerator uses.
            for (int j = row; j < er; j++)
                for (int i = column; i < ec; i++)
                    action(i, j);
        }

        /// <summary>
        /// Выполнить действие со всеми ячейками таблицы
        /// </summary>
        /// <param name="action">Действие со столбцом и строкой</param>
        public void ForEach(Action<int, int> action)
        {
            ForEach(0, 0, _columns, _rows, action);
        }


        public IEnumerator<T> GetEnumerator()
        {
            // Yields the elements row by row. Each row lists its columns from left to right.
            for (int j = 0; j < _rows; j++)
                for (int i = 0; i < _columns; i++)
                    yield return _data[i, j];
        }

        global::System.Collections.IEnumerator global::System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
