using System;
using System.Collections;
using System.Collections.Generic;

namespace DRAREREX.BusinessLayer.Contracts
{
    /// <summary>
    /// The configuration critical sections of all roots, taken together. Callers either dispose the whole
    /// (a using block) or walk it and dispose each section.
    /// </summary>
    public sealed class ConfigCriticalSections : IEnumerable<IDisposable>, IDisposable
    {
        private readonly List<IDisposable> _sections;

        public ConfigCriticalSections(IEnumerable<IDisposable> sections)
        {
            _sections = new List<IDisposable>(sections);
        }

        public void Dispose()
        {
            foreach (var section in _sections)
                section.Dispose();
        }

        public IEnumerator<IDisposable> GetEnumerator() => _sections.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
