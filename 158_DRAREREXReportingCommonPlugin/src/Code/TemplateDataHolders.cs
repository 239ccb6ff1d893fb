using System;

namespace DRAREREX.Reporting.CommonPlugin.Code
{
    // The data sources the reports hand to their templates, each one object the template reads by its properties.

    /// <summary>
    /// The report's data (the person changes' data set).
    /// </summary>
    public class Intersect<T>
    {
        public Intersect(T data)
        {
            Data = data;
        }

        public T Data { get; private set; }
    }

    /// <summary>
    /// The data and its count (the column headers and how many there are).
    /// </summary>
    public class Intersect<T, TCount>
    {
        public Intersect(T data, TCount count)
        {
            Data = data;
            Count = count;
        }

        public T Data { get; private set; }

        public TCount Count { get; private set; }
    }

    /// <summary>
    /// The names of the columns that the rows carry, comma-separated.
    /// </summary>
    public class ColumnsRowsData<T>
    {
        public ColumnsRowsData(T columns)
        {
            Columns = columns;
        }

        public T Columns { get; private set; }
    }

    /// <summary>
    /// Whether there are no rows, and the text the template shows then.
    /// </summary>
    public class NoDataInfo<THasNoData, TMessage>
    {
        public NoDataInfo(THasNoData hasNoData, TMessage message)
        {
            HasNoData = hasNoData;
            Message = message;
        }

        public THasNoData HasNoData { get; private set; }

        public TMessage Message { get; private set; }
    }
}
