/*
 * Groups two nested shapes that share Id and Name: Count pairs them with one integer, Values with
 * a sequence of Sample objects.
 */
using System.Collections.Generic;
using DRAREREX.Intellect.Analytics.Contract;

namespace DRAREREX.Reporting.QueueLengthPlugin.ViewModels
{
    public class SourceSamplesViewModel
    {
        public class Count
        {
            public string Id { get; set; }
            public string Name { get; set; }
            public int Value { get; set; }
        }

        public class Values
        {
            public string Id { get; set; }
            public string Name { get; set; }
            public IEnumerable<Sample> Samples { get; set; }
        }

    }
}
