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

    /// <summary>
    /// Two parts of one data source (the chart picture and its data table).
    /// </summary>
    public class TupleDataHolder<T1, T2>
    {
        public TupleDataHolder(T1 item1, T2 item2)
        {
            Item1 = item1;
            Item2 = item2;
        }

        public T1 Item1 { get; private set; }

        public T2 Item2 { get; private set; }
    }

    /// <summary>
    /// A condition and the text the template shows when it holds (no data).
    /// </summary>
    public class ConditionalDataHolder<TCondition, TValue>
    {
        public ConditionalDataHolder(TCondition condition, TValue value)
        {
            Condition = condition;
            Value = value;
        }

        public TCondition Condition { get; private set; }

        public TValue Value { get; private set; }
    }

    /// <summary>
    /// One value (the product's version).
    /// </summary>
    public class SimpleDataHolder<T>
    {
        public SimpleDataHolder(T value)
        {
            Value = value;
        }

        public T Value { get; private set; }
    }
}
